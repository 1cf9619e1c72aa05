/*
 * Shows the target arrow on enemies inside this trigger and hides it when they leave, asking
 * GameManager to recheck aiming on every entry and exit. While an enemy with HP above zero stays
 * inside and either auto-attack flag is on, each stay callback may summon swords at a point ahead
 * of that enemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoAttackAntenna : MonoBehaviour
{
    GameManager m_GameManager;

    int iCurrLv;

    public bool bIsAutoAttackingGo;

    public bool bIsAttackOn;

    EnemyUnit _EnterTargetEnemy;
    EnemyUnit _ExitTargetEnemy;
    EnemyUnit _stayTargetEnemy;
    // Start is called before the first frame update
    void Start()
    {
        m_GameManager = GetComponentInParent<GameManager>();
        iCurrLv = 0;
    }

    private void OnEnable()
    {
        StartCoroutine(GetLv());
    }

    IEnumerator GetLv()
    {
        // OnEnable runs before Start on the first enable, so this short wait lets Start set
        // m_GameManager before the level is read.
        yield return new WaitForSeconds(0.02f);

        iCurrLv = m_GameManager.m_PlayerUnit.iCurrLevel;
    }


    private void OnTriggerEnter(Collider Coll)
    {
        if (Coll.gameObject.CompareTag("EnemyBody"))
        {
            _EnterTargetEnemy = Coll.gameObject.GetComponentInParent<EnemyUnit>();

            if (!_EnterTargetEnemy.m_TargetArrow.activeSelf)
            {
                _EnterTargetEnemy.m_TargetArrow.SetActive(true);
            }
            m_GameManager.ShootingAIMChecker();
        }
    }

    private void OnTriggerExit(Collider Coll)
    {
        if (Coll.gameObject.CompareTag("EnemyBody"))
        {
            _ExitTargetEnemy = Coll.gameObject.GetComponentInParent<EnemyUnit>();

            if (_ExitTargetEnemy.m_TargetArrow.activeSelf)
            {
                _ExitTargetEnemy.m_TargetArrow.SetActive(false);
            }
            m_GameManager.ShootingAIMChecker();
        }
    }

    private void OnTriggerStay(Collider Coll)
    {
        if (Coll.gameObject.CompareTag("EnemyBody"))
        {
            _stayTargetEnemy = Coll.gameObject.GetComponentInParent<EnemyUnit>();

            if (_stayTargetEnemy.iCurrHP > 0)
            {

                if (bIsAutoAttackingGo || bIsAttackOn)
                {
                    // Random.Range with ints excludes 100, so 40 of the 100 outcomes pass. That
                    // gives a 40% chance each time OnTriggerStay fires.
                    if (Random.Range(0, 100) < 40)
                    {
                        // Leads the target by twenty times adj_currVel, packed as (x, z). An enemy
                        // at x 5 with adj_currVel.x 0.1 is aimed at x 7.
                        m_GameManager.SummonSwords(new Vector2(Coll.transform.position.x + _stayTargetEnemy.adj_currVel.x * 20, Coll.transform.position.z + _stayTargetEnemy.adj_currVel.z * 20), 99);
                    }
                }
            }
        }




    }


}

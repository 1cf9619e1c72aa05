/*
 * Slows enemies inside the trigger to a fifth of their speed and restores that speed on exit.
 * While a living enemy body stays inside, each physics step may summon swords ahead of it.
 */
using UnityEngine;

public class ItemSlowGate : MonoBehaviour {
    GameManager m_GameManager;

    void Awake()
    {
        m_GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.CompareTag("EnemyPoint"))
        {
            coll.gameObject.GetComponentInParent<EnemyUnit>().fVelocity = coll.gameObject.GetComponentInParent<EnemyUnit>().fVelocity * 0.2f;
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (coll.gameObject.CompareTag("EnemyPoint"))
        {
            coll.gameObject.GetComponentInParent<EnemyUnit>().fVelocity = coll.gameObject.GetComponentInParent<EnemyUnit>().fVelocity * 5f;
        }
    }

    void OnTriggerStay(Collider Coll)
    {
        if(Coll.gameObject.CompareTag("EnemyBody"))
        {
            if (Coll.gameObject.GetComponentInParent<EnemyUnit>().iCurrHP > 0)
            {
                // The chance is (2 + skill level)% per step, e.g. 5% at level 3. Swords land at
                // the enemy's x/z plus 20 times its velocity, and the second argument is drawn
                // from the skill level up to 12.
                if (Random.Range(0, 100) < 2 + m_GameManager.m_PlayerUnit.m_CurrSkill.iCurrSkillLevel)
                {
                    m_GameManager.SummonSwords(new Vector2(Coll.transform.position.x + Coll.gameObject.GetComponentInParent<EnemyUnit>().adj_currVel.x * 20.0f, Coll.transform.position.z + Coll.gameObject.GetComponentInParent<EnemyUnit>().adj_currVel.z * 20.0f), Random.Range(m_GameManager.m_PlayerUnit.m_CurrSkill.iCurrSkillLevel, 13));
                }
            }
        }
    }
}

/*
 * Behaves as a thrown sword that reacts by tag to what it first hits. On ground, an enemy body or
 * scenery it sticks fast. On an enemy unit it deals damage once and keeps flying. Start looks up
 * the object named GameManager and caches its player. The player's iBasicDMG plus this sword's
 * iAddedDMG sets the damage, and the player's iCurrSP rises on enemy hits unless bIsSKillingNow is
 * set. Sticking freezes the rigidbody, then removes the BoxCollider and Rigidbody. Sounds play
 * only while BGMManager.bSoundOn is set, and m_AudioSources needs at least four entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public GameManager m_GameManager;
    public PlayerUnit m_PlayerUnit;

    public bool bIsSummonedBySkill;

    public int iSwordNum;
    public int iAddedMana;
    public int iAddedDMG;
    [HideInInspector]
    public float fEliteDmgMultiple;

    public Rigidbody m_RigidBody;

    /// <summary>
    /// Set by CanDestroy three seconds after landing on Land; nothing on that path destroys the
    /// object.
    /// </summary>
    public bool bThisWillbeDestroyed;
    /// <summary>
    /// Guards the EnemyUnit branch, so one sword deals that branch's damage at most once.
    /// </summary>
    bool bHitEnemyUnit;

    public AudioSource[] m_AudioSources;

    // Start is called before the first frame update
    void Start()
    {
        m_GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        if (m_GameManager != null)
        {
            m_PlayerUnit = m_GameManager.m_PlayerUnit;
        }
        bThisWillbeDestroyed = false;

        m_RigidBody = GetComponent<Rigidbody>();
    }

    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag.Equals("Land"))
        {
            if (m_RigidBody != null)
            {
                // The body is stopped first because Destroy on the components only takes effect at
                // the end of the frame.
                m_RigidBody.isKinematic = true;
                m_RigidBody.velocity = new Vector3(0f, 0f, 0f);
                Destroy(this.gameObject.GetComponent<BoxCollider>());
                Destroy(this.gameObject.GetComponent<Rigidbody>());
                StartCoroutine(CanDestroy());
                if (BGMManager.bSoundOn)
                {
                    // Random.Range(0, 100) returns 0 to 99, so 45 of the 100 values play the
                    // landing sound.
                    if (Random.Range(0, 100) < 45)
                    {
                        m_AudioSources[0].Play();
                    }
                }
            }


        }

        if (coll.gameObject.tag.Equals("EnemyBody"))
        {
            m_RigidBody.isKinematic = true;
            m_RigidBody.velocity = new Vector3(0f, 0f, 0f);
            Destroy(this.gameObject.GetComponent<BoxCollider>());
            Destroy(this.gameObject.GetComponent<Rigidbody>());
            if (coll.gameObject != null)
            {
                // Parenting to the enemy's spine keeps the stuck sword moving with that body.
                this.gameObject.transform.SetParent(coll.gameObject.GetComponentInParent<EnemyUnit>().m_SpineBody.transform);
            }
            if (BGMManager.bSoundOn)
            {
                // The integer Random.Range excludes its upper bound, so this picks source 2 or 3.
                m_AudioSources[Random.Range(2, 4)].Play();
            }

            // Integer range with an exclusive top: a base of 6 (iBasicDMG 5 plus iAddedDMG 1)
            // deals 84 to 101.
            coll.gameObject.GetComponentInParent<EnemyUnit>().DMGReciever(Random.Range((m_PlayerUnit.iBasicDMG + iAddedDMG) * 14, (m_PlayerUnit.iBasicDMG + iAddedDMG) * 17), true, true, m_GameManager.m_PlayerUnit, fEliteDmgMultiple);

            if (!m_GameManager.m_PlayerUnit.bIsSKillingNow)
            {
                // Adds 10 SP capped at iMaxSP: a current 95 of max 100 gives 100, not 105.
                if (m_GameManager.m_PlayerUnit.iCurrSP + 10 <= m_GameManager.m_PlayerUnit.iMaxSP)
                {
                    m_GameManager.m_PlayerUnit.iCurrSP = m_GameManager.m_PlayerUnit.iCurrSP + 10;
                }
                else
                {
                    m_GameManager.m_PlayerUnit.iCurrSP = m_GameManager.m_PlayerUnit.iMaxSP;
                }
            }
        }
        else if (coll.gameObject.tag.Equals("EnemyUnit") && !bHitEnemyUnit)
        {
            bHitEnemyUnit = true;
            // Float range cast down to int: a base of 6 rolls 12.0 to 18.0, so 12 to 17, with 18
            // only at the exact upper end.
            coll.gameObject.GetComponentInParent<EnemyUnit>().DMGReciever((int)Random.Range((m_PlayerUnit.iBasicDMG + iAddedDMG) * 2f, (m_PlayerUnit.iBasicDMG + iAddedDMG) * 3f), false, true, m_GameManager.m_PlayerUnit, fEliteDmgMultiple);

            if (BGMManager.bSoundOn)
            {
                m_AudioSources[1].Play();
            }
            
            if (!m_GameManager.m_PlayerUnit.bIsSKillingNow)
            {
                if (m_GameManager.m_PlayerUnit.iCurrSP + 1 <= m_GameManager.m_PlayerUnit.iMaxSP)
                {
                    m_GameManager.m_PlayerUnit.iCurrSP = m_GameManager.m_PlayerUnit.iCurrSP + 1;
                }
                else
                {
                    m_GameManager.m_PlayerUnit.iCurrSP = m_GameManager.m_PlayerUnit.iMaxSP;
                }
            }

            // The sword keeps its rigidbody and colliders here, so it can still collide during the
            // 3 seconds before it is destroyed, but it wounds a unit only once.
            Destroy(this.gameObject, 3f);
        }
        else if (coll.gameObject.tag.Equals("Env"))
        {
            m_RigidBody.isKinematic = true;
            m_RigidBody.velocity = new Vector3(0f, 0f, 0f);
            Destroy(this.gameObject.GetComponent<BoxCollider>());
            Destroy(this.gameObject.GetComponent<Rigidbody>());
            // Parented to the scenery it hit so it moves with it, and removed three seconds later.
            this.gameObject.transform.SetParent(coll.gameObject.transform);
            if (BGMManager.bSoundOn)
            {
                if (Random.Range(0, 100) < 50)
                {
                    m_AudioSources[0].Play();
                }
            }

            Destroy(this.gameObject, 3f);
        }
    }

    IEnumerator CanDestroy()
    {
        yield return new WaitForSeconds(3f);
        bThisWillbeDestroyed = true;
    }

    /// <summary>
    /// The int seconds convert to the float delay that Destroy takes.
    /// </summary>
    public void DestructSelf(int sec)
    {
        Destroy(this.gameObject, sec);
    }
}

/*
 * Handles a fired arrow's impact. Hitting ground freezes it and removes it after two seconds.
 * Hitting an enemy sticks it to that enemy's spine and deals the shooter's basic damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Arrow : MonoBehaviour
{

    GameManager m_GameManager;

    /// <summary>
    /// This is read only when an enemy is hit, so whoever spawns the arrow must set it before the
    /// arrow can collide.
    /// </summary>
    public PlayerUnit m_SentUnit;

    public Rigidbody m_RigidBody;

    public bool bThisWillbeDestroyed;

    void Start()
    {
        m_GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        bThisWillbeDestroyed = false;
        m_RigidBody = GetComponent<Rigidbody>();
    }

    private void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.CompareTag("Land"))
        {
            // The collider and Rigidbody are removed so the spent arrow stops taking part in
            // physics and cannot register another hit.
            m_RigidBody.isKinematic = true;
            m_RigidBody.velocity = new Vector3(0, 0, 0);
            Destroy(gameObject.GetComponent<BoxCollider>());
            Destroy(gameObject.GetComponent<Rigidbody>());

            Destroy(gameObject, 2);
        }
        else if (coll.gameObject.CompareTag("EnemyUnit"))
        {
            m_RigidBody.isKinematic = true;
            m_RigidBody.velocity = new Vector3(0, 0, 0);
            Destroy(gameObject.GetComponent<BoxCollider>());
            Destroy(gameObject.GetComponent<Rigidbody>());

            if (coll.gameObject != null)
            {
                // Parenting the arrow to the spine transform makes it follow the enemy's movement.
                gameObject.transform.SetParent(coll.gameObject
                .GetComponentInParent<EnemyUnit>()
                .m_SpineBody.transform);
            }

            coll.gameObject
            .GetComponentInParent<EnemyUnit>()
            .DMGReciever(m_SentUnit.iBasicDMG
            , false, false, m_SentUnit, 1f);
        }
    }


    IEnumerator CanDestroy()
    {
        yield return new WaitForSeconds(3);

        bThisWillbeDestroyed = true;
    }

    public void DestructSelf(int sec)
    {
        Destroy(gameObject, sec);
    }

}

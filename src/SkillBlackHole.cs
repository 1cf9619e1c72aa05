/*
 * A trigger that checks the tag of whatever enters it and starts the matching SlowlyFallen
 * coroutine. That is the enemy's, the civilian's, or the player's reached through GameManager. The
 * coroutines run on this component, so Unity stops them if this object is disabled or destroyed.
 */
using UnityEngine;

public class SkillBlackHole : MonoBehaviour
{
    GameManager m_GameManager;
    private void Awake()
    {
        m_GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }
    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag.Equals("EnemyPoint"))
        {
            Debug.Log("Enemy Come to Hole");
            StartCoroutine(coll.gameObject.GetComponentInParent<EnemyUnit>().SlowlyFallen());
        }

        if (coll.gameObject.tag.Equals("CivilBody"))
        {
            Debug.Log("Civil Come to Hole");
            StartCoroutine(coll.gameObject.GetComponentInParent<PlayerUnit>().SlowlyFallen());
        }

        if (coll.gameObject.tag.Equals("PlayerBody"))
        {
            Debug.Log("Player Come to Hole");
            StartCoroutine(m_GameManager.m_PlayerUnit.SlowlyFallen());
        }
    }

}

/*
 * Starts the player unit's ReturnHomeWarp coroutine, hosted on this gate, when a collider tagged
 * PlayerBody enters the trigger.
 */
using UnityEngine;

public class ItemReturnGate : MonoBehaviour {

    GameManager m_GameManager;
	
	void Awake()
    {
        m_GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.CompareTag("PlayerBody"))
        {
            Debug.Log("Player Come to Gate");
            StartCoroutine(m_GameManager.m_PlayerUnit.ReturnHomeWarp());
        }
    }
}

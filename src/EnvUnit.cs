/*
 * Spawns an initial set of zombies and civilians on Land-tagged ground around this object. Awake
 * caches the GameManager and starts a delayed coroutine that runs the zombie pass and then the
 * civilian pass, each asking the GameManager to summon at points found by downward raycasts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class EnvUnit : MonoBehaviour {
	private GameManager m_GameManager;

	public int iEnvNum;
	public int iInitZombieCount;
	public int iInitSurvivorCount;
	public int iRadius;
	private int iSummonZombieCount;
	private int iSummonSurviorCount;

	void Awake () {
		m_GameManager = GameObject.Find ("GameManager").GetComponent<GameManager>();

		// The coroutine pauses at its first yield, so the counts below are set before either spawn
		// pass reads them.
		StartCoroutine (Init());

		iSummonZombieCount = iInitZombieCount;
		iSummonSurviorCount = iInitSurvivorCount;
	}

	IEnumerator Init(){
		yield return new WaitForSeconds(0.02f);
		CallZombies ();
		CallCivils ();
	}
	
	void CallZombies () {
		int iCallCount = 0;
		// Tries at most 1000 random points; misses and non-Land hits are skipped, so fewer than
		// requested may spawn.
		for(int i=0;i<1000;i++){
			if(iCallCount == iSummonZombieCount) break;

			RaycastHit hit;
			Ray ray = new Ray();
			// Integer Random.Range excludes its maximum, so with iRadius 10 each offset falls in
			// -10..9.
			ray.origin = new Vector3 ((transform.position.x) + Random.Range (-iRadius, iRadius), 200, (transform.position.z) + (Random.Range (-iRadius, iRadius)));
			
			if (Physics.Raycast (ray.origin, new Vector3 (0, -1, 0),out hit)) {
				if (hit.collider.CompareTag ("Land")) {
					if(m_GameManager != null){
						m_GameManager.SummonMonster(transform,new Vector3(hit.point.x,0,hit.point.z),false,true);
						iCallCount ++;
					}
				}
			}
		}
	}

	void CallCivils () {
		int iCallCount = 0;
			for(int i=0;i<1000;i++){
			if(iCallCount == iSummonSurviorCount) break;

			RaycastHit hit;
			Ray ray = new Ray();
			ray.origin = new Vector3 ((transform.position.x) + Random.Range (-iRadius, iRadius), 200, (transform.position.z) + (Random.Range (-iRadius, iRadius)));
			
			if (Physics.Raycast (ray.origin, new Vector3 (0, -1, 0),out hit)) {
				if (hit.collider.CompareTag ("Land")) {
					if(m_GameManager != null){
						m_GameManager.SummonCivil(transform,new Vector3(hit.point.x,0,hit.point.z),false);
						iCallCount ++;
					}
				}
			}
		}
	}
}

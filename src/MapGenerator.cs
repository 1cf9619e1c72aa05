/*
 * Builds the map under the object named EnvironmentRoot for world iWorldNum, which Start copies
 * from BGMManager and the lobby changes before ReStart. Init writes radius, zombie and survivor
 * counts onto the EnvUnit prefabs, then instantiates them. Units go either at fixed points or at
 * random points that pass a raycast land test. Every copy is recorded in m_EnvUnitsMemory so
 * ClearWorld can destroy it. When a GameManager shares this object, the Castle City layout also
 * summons a prince and civilians through it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MapGenerator : MonoBehaviour
{
	public EnvUnit[] m_EnvUnits;
	public EnvUnit[] m_EnvUnits2;
	
	private GameObject m_EnvironmentRoot;
	
	private GameManager m_GameManager;
	
	public int iWorldNum;
	/// <summary>
	/// Holds every unit instantiated here until ClearWorld.
	/// </summary>
	public List<EnvUnit> m_EnvUnitsMemory;
	
	private void Start()
	{
		m_GameManager = transform.GetComponent<GameManager>();
        m_EnvironmentRoot = GameObject.Find("EnvironmentRoot");
		iWorldNum = BGMManager.iWorldNum;
		StartCoroutine(Init());
	}
	
	public void ReStart()
	{
		StartCoroutine(Init());
	}
	/// <summary>
	/// Prefab fields are overwritten before each summon, so every copy takes the values written
	/// just before it.
	/// </summary>
	private IEnumerator Init()
	{
		yield return new WaitForSeconds(0.02f);
		// Places four units with search radii 30, 120, 230 and 350, then entries 2 to 9 once
		// within 350. Ten passes follow, placing each of entries 2 to 9 with 70% chance within
		// 400, about 56 more on average. Integer Random.Range(0, 1) always returns 0.
		if(iWorldNum == 0)
		{//Tutorial.
			m_EnvUnits[1].iRadius = 50;
			m_EnvUnits[1].iInitZombieCount = 2;
			m_EnvUnits[1].iInitSurvivorCount = Random.Range(2,4);
			StartSummonEnvUnit(30, m_EnvUnits[1]);
				m_EnvUnits[0].iRadius = 50;
				m_EnvUnits[0].iInitZombieCount = Random.Range(1,4);
				m_EnvUnits[0].iInitSurvivorCount = Random.Range(1,4);
			StartSummonEnvUnit(120, m_EnvUnits[0]);
				m_EnvUnits[0].iRadius = 50;
				m_EnvUnits[0].iInitZombieCount = 0;
				m_EnvUnits[0].iInitSurvivorCount = Random.Range(1,4);
			StartSummonEnvUnit(230, m_EnvUnits[0]);
				m_EnvUnits[1].iRadius = 50;
				m_EnvUnits[1].iInitZombieCount = Random.Range(3,5);
				m_EnvUnits[1].iInitSurvivorCount = 0;
			StartSummonEnvUnit(350, m_EnvUnits[1]);
			for(int i=2; i<10; i++)
			{
				m_EnvUnits[i].iRadius = 50;
				if(Random.Range(0, 100) < 30)
				{
					m_EnvUnits[i].iInitZombieCount = Random.Range(0, 2);
					m_EnvUnits[i].iInitSurvivorCount = Random.Range(0, 2);
				}
				else
				{
					m_EnvUnits[i].iInitZombieCount = 0;
					m_EnvUnits[i].iInitSurvivorCount = Random.Range(0, 2);
				}
				StartSummonEnvUnit(350, m_EnvUnits[i]);
			}
			
			for(int j=0; j<10; j++)
			{
				for(int k=2; k<10; k++)
				{
					if(Random.Range(0, 100) < 70)
					{
						m_EnvUnits[k].iRadius = 50;
						if(Random.Range(0, 100) < 5)
						{
							m_EnvUnits[k].iInitZombieCount = Random.Range(0, 2);
						}
						else
						{
							m_EnvUnits[k].iInitZombieCount = Random.Range(0, 1);
						}
						if(Random.Range(0, 100) < 10)
						{
							m_EnvUnits[k].iInitSurvivorCount = Random.Range(1, 3);
						}
						else
						{
							m_EnvUnits[k].iInitSurvivorCount = Random.Range(0, 1);
						}
						StartSummonEnvUnit(400, m_EnvUnits[k]);
					}
				}
			}
		}
		else if(iWorldNum == 1)
		{//Castle City
			// The castle unit and the two units after it go straight to fixed positions without
			// the land test. The remaining placements follow the world 0 scheme, with the radius
			// field set to 300.
			m_EnvUnits2[0].iRadius = 0;
			m_EnvUnits2[0].iInitZombieCount = 3;
			m_EnvUnits2[0].iInitSurvivorCount = Random.Range(10,15);
			m_EnvUnitsMemory.Add(Instantiate(m_EnvUnits2[0], new Vector3(0f, 0.1f, 0f), Quaternion.Euler(new Vector3(0f, -180f, 0f)), m_EnvironmentRoot.transform));
			if(m_GameManager != null)
			{//Do not use CompareTag, Or Nullreference Error.
				m_GameManager.SummonPrince(m_GameManager.m_EnemyRoot.transform, new Vector3(0, 0, 120));
				m_GameManager.SummonCivil(m_GameManager.m_EnemyRoot.transform, new Vector3(0, 0, 120), true);
				m_GameManager.SummonCivil(m_GameManager.m_EnemyRoot.transform, new Vector3(0, 0, 120), true);
				m_GameManager.SummonCivil(m_GameManager.m_EnemyRoot.transform, new Vector3(5, 0, 120), true);
				m_GameManager.SummonCivil(m_GameManager.m_EnemyRoot.transform, new Vector3(5, 0, 120), true);
				m_GameManager.SummonCivil(m_GameManager.m_EnemyRoot.transform, new Vector3(0, 0, 120), true);
			}
			m_EnvUnits[1].iRadius = 200;
			m_EnvUnits[1].iInitZombieCount = 5;
			m_EnvUnits[1].iInitSurvivorCount = Random.Range(2, 4);
			m_EnvUnitsMemory.Add(Instantiate(m_EnvUnits[1], new Vector3(200f, 0, 150f), Quaternion.Euler(new Vector3(0f, -180f, 0f)), m_EnvironmentRoot.transform));
				m_EnvUnits[0].iRadius = 300;
				m_EnvUnits[0].iInitZombieCount = Random.Range(1, 4);
				m_EnvUnits[0].iInitSurvivorCount = Random.Range(2, 5);
			m_EnvUnitsMemory.Add(Instantiate(m_EnvUnits[0], new Vector3(-200f, 0, -150f), Quaternion.Euler(new Vector3(0f, -180f, 0f)), m_EnvironmentRoot.transform));
			for(int j=2; j<10; j++)
			{
				m_EnvUnits[j].iRadius = 300;
				if(Random.Range(0, 100) < 30)
				{
					m_EnvUnits[j].iInitZombieCount = Random.Range(0, 2);
					m_EnvUnits[j].iInitSurvivorCount = Random.Range(0, 2);
				}
				else
				{
					m_EnvUnits[j].iInitZombieCount = 0;
					m_EnvUnits[j].iInitSurvivorCount = Random.Range(0, 2);
				}
				StartSummonEnvUnit(350, m_EnvUnits[j]);
			}
			
			for(int j=0; j<10; j++)
			{
				for(int k=2; k<10; k++)
				{
					if(Random.Range(0, 100) < 70)
					{
						m_EnvUnits[k].iRadius = 300;
						if(Random.Range(0, 100) < 5)
						{
							m_EnvUnits[k].iInitZombieCount = Random.Range(0, 2);
						}
						else
						{
							m_EnvUnits[k].iInitZombieCount = Random.Range(0, 1);
						}
						if(Random.Range(0, 100) < 10)
						{
							m_EnvUnits[k].iInitSurvivorCount = Random.Range(1, 3);
						}
						else
						{
							m_EnvUnits[k].iInitSurvivorCount = Random.Range(0, 1);
						}
						StartSummonEnvUnit(400, m_EnvUnits[k]);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Destroys every recorded instance and empties the list for the next Init.
	/// </summary>
	public void ClearWorld()
	{
		for(int i=0; i<m_EnvUnitsMemory.Count; i++)
		{
			Destroy(m_EnvUnitsMemory[i].gameObject);
		}
		m_EnvUnitsMemory.Clear();
	}
	
	/// <summary>
	/// Tries up to 10000 integer points with x and z from −iRadius to iRadius−1 and places the unit
	/// at the first proper one. If none passes, the unit is not placed.
	/// </summary>
	private void StartSummonEnvUnit(int iRadius, EnvUnit m_EnvUnit)
	{
		for(int count=0; count<10000; count++)
		{
			Vector3 m_Position = new Vector3(Random.Range(-iRadius, iRadius), 0, Random.Range(-iRadius, iRadius));
			if(IsThisProperLocation(m_Position))
			{
				SummonEnvUnit(m_EnvUnit, m_Position);
				break;
			}
		}
	}
	
	//Summon Only in ProperSpawnLocationRule.
	private bool IsThisProperLocation(Vector3 refPos)
	{
		// Casts 100 downward rays from height 200 at random offsets up to 100 units from refPos.
		// The point passes only if at least 95 of them hit a collider tagged Land.
		int iMaxCount = 100;
		int iHit = 95;
		int iCount = 0;
		for(int i=0; i<iMaxCount; i++)
		{
			Ray ray = new Ray();
			RaycastHit hit;
			ray.origin = new Vector3(refPos.x + Random.Range(-100, 100), 200, refPos.z + Random.Range(-100, 100));
			if(Physics.Raycast(ray.origin, new Vector3(0,-1,0), out hit))
			{
				if(hit.collider.CompareTag("Land"))
				{
					iCount++;
				}
			}
		}
		if(iCount >= iHit)
		{
			return true;
		}
		return false;
	}
	
	private void SummonEnvUnit(EnvUnit m_EnvUnit, Vector3 m_Position)
	{
		// Gives each unit a random whole-degree yaw from 0 to 359.
		m_EnvUnitsMemory.Add(Instantiate(m_EnvUnit, m_Position, Quaternion.Euler(new Vector3(0f, Random.Range(0, 360), 0f)), m_EnvironmentRoot.transform));
	}
}

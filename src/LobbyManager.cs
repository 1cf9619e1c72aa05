/*
 * Runs the lobby scene. The left and right buttons step between worlds, refresh the name,
 * description, lock overlay and arrow states, and have the MapGenerator on this object clear and
 * rebuild the preview map. Coroutines started in Start run a day/night cycle alongside. One counts
 * seconds into hours and days. The other turns the light and scrolls the sky texture once every
 * 126 seconds, fading the light out and in at set angles to switch bIsDay. Starting a game spends
 * one heart from HeartManager, rains Projectile copies around the player, then loads MainScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LobbyManager : MonoBehaviour 
{
	public GameObject m_PlayerUnit;
	public HeartManager m_HeartManager;
	private MapGenerator m_MapGenerator;
	
	#region SceneChange
	public List<Projectile> m_SwordList;
	/// <summary>
	/// Weights SelectSword toward later entries of m_SwordList. Start sets it to 8, and CallGame
	/// drops it to 1.
	/// </summary>
	private int iCurrLevel;
	public AnimatedButton m_MapLeftButton, m_MapRightButton;
	public Text Text_WorldMapName;
	public GameObject m_LockButton;
	public Text Text_StageDes;
	/// <summary>
	/// Start overwrites any inspector value with 1.
	/// </summary>
	public int iStageMaxNum;//limit to Castle world.
	#endregion
	
	#region DayNightRule
	public bool bIsDay;
	/// <summary>
	/// Seconds since SecCounter began, never reset; each multiple of 126 triggers a light
	/// recalibration.
	/// </summary>
	public int iHourPermanent = 0;
	/// <summary>
	/// Runs 0 to 17, then wraps and advances iDay, so a day lasts 18 seconds.
	/// </summary>
	public int iHour = 0;
	public int iDay = 0;
	public int iRealDay = 0;
	/// <summary>
	/// Set on a day where iDay % 7 is 6, and consumed by the next wrap where iDay is a multiple of
	/// 7.
	/// </summary>
	private bool IsReadyForNewWeek;
	
	/// <summary>
	/// Counts every right-button press during this lobby session.
	/// </summary>
	private int iClickCheat = 0;
	
	/// <summary>
	/// The bIsDay value last seen by DayNightVarChecker.
	/// </summary>
	private bool bIsDaySaved;
	#endregion
	#region SkyCyclerRule
	private float fFramex;
	private float fANGvelocity;
	private float fxSky;
	public GameObject m_Light;
	public Light m_LightInfo;
	/// <summary>
	/// Accumulated light angle in degrees; the rotation uses it modulo 360.
	/// </summary>
	public float lightTimeNum;
	public GameObject m_SkyDome;
	public GameObject m_Stars;
	public GameObject m_Moons;
	public MeshRenderer m_SkyDomeRenderer;
	/// <summary>
	/// False for 10 seconds after a sunrise or sunset starts, so one crossing of a trigger angle
	/// starts one transition.
	/// </summary>
	private bool bCanSunRiseOrSet;
	#endregion
	private void Start()
	{
		iCurrLevel = 8;
		iStageMaxNum = 1;
		BGMManager.iSceneNum = 0;
		if(BGMManager.bMusicOn)
		{
			BGMManager.Instance.MusicStart();
		}
		StartCoroutine(SecCounter());
		bCanSunRiseOrSet = true;
		StartCoroutine(DayTimeController());
		m_MapGenerator = GetComponent<MapGenerator>();
		StartCoroutine(Init());
	}
	/// <summary>
	/// Waits 0.02 seconds before reading iWorldNum, by which time MapGenerator.Start, which copies
	/// BGMManager.iWorldNum into it, has normally run.
	/// </summary>
	private IEnumerator Init()
	{
		yield return new WaitForSeconds(0.02f);
		BGMManager.Instance.LoadStageData();
		Text_WorldMapName.text = CallStageName(m_MapGenerator.iWorldNum);
		SetChangeBtnState();
	}
	private void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(BGMManager.bSoundOn)
			{BGMManager.Instance.SoundPlay(0);}
			Application.Quit();
		}
	}
	
	#region StageSceneRule
	/// <summary>
	/// A disabled arrow is dimmed to alpha about 0.26 rather than hidden. When iWorldNum is above
	/// BGMManager.iFinalStage, the lock overlay shows and the description asks for the previous
	/// stage; with iFinalStage 0, world 1 is locked. Any other unlocked world number leaves the
	/// description as it was.
	/// </summary>
	private void SetChangeBtnState()
	{
		if(m_MapGenerator.iWorldNum == 0)
		{//0, it means there is no left stage.
			m_MapLeftButton.enabled = false;
			m_MapLeftButton.GetComponent<Image>().color = new Color(1, 1, 1, 0.25882354f);
		}
		else
		{
			m_MapLeftButton.enabled = true;
			m_MapLeftButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
		}
		if(m_MapGenerator.iWorldNum == iStageMaxNum)
		{//for pure stage.
			m_MapRightButton.enabled = false;
			m_MapRightButton.GetComponent<Image>().color = new Color(1, 1, 1, 0.25882354f);
		}
		else
		{
			m_MapRightButton.enabled = true;
			m_MapRightButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
		}
		if(m_MapGenerator.iWorldNum > BGMManager.iFinalStage)
		{
			m_LockButton.gameObject.SetActive(true);
		}
		else
		{
			m_LockButton.gameObject.SetActive(false);
		}
		if(m_MapGenerator.iWorldNum > BGMManager.iFinalStage)
		{
			if(BGMManager.bIsKorean)
			{
				Text_StageDes.text = "이전 스테이지를 먼저 클리어 해주세요 :)";
			}
			else
			{
				Text_StageDes.text = "previous stage must be cleared, first";
			}
		}
		else if(m_MapGenerator.iWorldNum == 0)
		{
			if(BGMManager.bIsKorean)
			{
				Text_StageDes.text = "좀비들이 발생하였습니다! 당신은 왕국군이 도착하기 전까지, 마을을 7일동안 지켜야 합니다.";
			}
			else
			{
				Text_StageDes.text = "Zombie invaded your Town. You can Save other people who is your neighborhood for 7days. Good Luck!";
			}
		}
		else if(m_MapGenerator.iWorldNum == 1)
		{
			if(BGMManager.bIsKorean)
			{
				Text_StageDes.text = "당신의 왕자님이 캐슬 시티의 시민들을 지켜달라고 요청하네요. 왕국을 수호하세요!";
			}
			else
			{
				Text_StageDes.text = "Your Prince asked you to Guard Castle City's citizen for 7days. Guard Kingdom!";
			}
		}
	}
	/// <summary>
	/// At world 0 the index stays put, but labels and map still refresh. ClearWorld runs before
	/// ReStart, so the old units in m_EnvUnitsMemory are destroyed before Init adds new ones after
	/// its delay.
	/// </summary>
	public void StageChangeLeft()
	{
		if(m_MapGenerator.iWorldNum > 0)
		{
			m_MapGenerator.iWorldNum--;
			BGMManager.iWorldNum = m_MapGenerator.iWorldNum;
		}
		else
		{
			
		}
		Text_WorldMapName.text = CallStageName(m_MapGenerator.iWorldNum);
		SetChangeBtnState();
		m_MapGenerator.ClearWorld();
		m_MapGenerator.ReStart();
	}
	public void StageChangeRight()
	{
		if(m_MapGenerator.iWorldNum < iStageMaxNum)
		{
			m_MapGenerator.iWorldNum++;
			BGMManager.iWorldNum = m_MapGenerator.iWorldNum;
		}
		else
		{//it must not be reached!. 
			
		}
		//while your canceling all unlock before clear all stage. automaticaly unlock all stage.
		iClickCheat++;
		// From the 21st press on, each press raises BGMManager.iFinalStage by one before
		// SetChangeBtnState reads it, so the lock check already sees the new value.
		if(iClickCheat > 20)
		{
			BGMManager.iFinalStage++;
		}
		
		Text_WorldMapName.text = CallStageName(m_MapGenerator.iWorldNum);
		SetChangeBtnState();
		m_MapGenerator.ClearWorld();
		m_MapGenerator.ReStart();
	}
	/// <summary>
	/// Returns string.Empty for any number other than 0 or 1.
	/// </summary>
	private string CallStageName(int iWorldNum)
	{
		string stageName = string.Empty;
		if(iWorldNum == 0)
		{
			if(BGMManager.bIsKorean)
			{
				stageName = "홈 타운";
			}
			else
			{
				stageName = "HomeTown";
			}
		}
		else if(iWorldNum == 1)
		{
			if(BGMManager.bIsKorean)
			{
				stageName = "캐슬 시티";
			}
			else
			{
				stageName = "CastleCity";
			}
		}
		return stageName;
	}
	#endregion
	/// <summary>
	/// Ticks once per second of scaled time. iRealDay rises only on an hour wrap where iDay is a
	/// multiple of 7 after a day with iDay % 7 == 6 has armed IsReadyForNewWeek. Traced from 0, the
	/// first such wrap is the one moving iDay from 7 to 8, and the next is the one from 14 to 15.
	/// </summary>
	private IEnumerator SecCounter()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);
			
			iHourPermanent++;
			
			// The argument simplifies to 360 minus lightTimeNum, the angle still missing to a full
			// turn; for example, 350 accumulated gives 10.
			if(iHourPermanent % 126 == 0)
			{
				//dayTime is Max 360degree
				StartCoroutine(DayLightCalibrator(360 - ((lightTimeNum/126) * 126)));
			}
			
			if(iHour + 1 == 18)
			{//from 1 to max(18)
				iHour = 0;
				
				if((iDay % 7 == 0) && (IsReadyForNewWeek))
				{//Day is, 1, 7, 14 ,21
					IsReadyForNewWeek = false;
					iRealDay++;
					if(iRealDay >= 7)
					{
					}
				}
				
				iDay++;
				
			}//iHour 1 -> Dawn.
			else
			{
				iHour++;
			}
			
			if(iDay % 7 == 6)
			{//make pattern, for executing Ready4NewWeek
				IsReadyForNewWeek = true;
			}
			
		}
	}
	
	/// <summary>
	/// Returns true once for each change of bIsDay since the previous call, and false until it
	/// changes again.
	/// </summary>
	public bool DayNightVarChecker()
	{
		bool bReturn = false;
		if(bIsDaySaved != bIsDay)
		{
			bReturn = true;
			bIsDaySaved = bIsDay;
		}
		else
		{
			bReturn = false;
		}
		
		return bReturn;
	}
	#region DayNightCodes
	/// <summary>
	/// Spreads the difference over 40 steps of 0.05 seconds and moves the sky offset by the
	/// matching fraction of a turn. It then resets both to the starting values used by
	/// DayTimeController.
	/// </summary>
	private IEnumerator DayLightCalibrator(float lightTimeNumDiff)
	{
		for(int i=0; i<40; i++)
		{
			lightTimeNum = lightTimeNum + lightTimeNumDiff/40;
			fxSky = fxSky + lightTimeNumDiff/40/360;
			yield return new WaitForSeconds(0.05f);
		}
		lightTimeNum = 0;
		fxSky = -0.25f;
	}
	/// <summary>
	/// Each 0.15 seconds of real time, the angle grows by 360/126 × 0.15, about 0.43 degrees, and
	/// the sky offset by that angle over 360, so both complete a turn in 126 seconds. Using
	/// WaitForSecondsRealtime makes this independent of Time.timeScale, unlike SecCounter.
	/// </summary>
	private IEnumerator DayTimeController()
	{//Bzzz... make some events for construcing day/night System
		yield return new WaitForSeconds(0.001f);
		lightTimeNum = 0f;
		fxSky = -0.25f;
		bIsDay = true;
		//it is option. for speed in materials texture op
		m_Stars.gameObject.SetActive(false);
		m_Moons.gameObject.SetActive(false);
		fANGvelocity = 360f/126f;
		fFramex = 0.15f;
		
		while(true)
		{
			yield return new WaitForSecondsRealtime(fFramex);
			m_SkyDomeRenderer.materials[0].mainTextureOffset = new Vector2(fxSky, 0);
			fxSky = fxSky + (fANGvelocity * fFramex)/360;
			lightTimeNum = lightTimeNum + fANGvelocity*fFramex;
			m_Light.transform.localRotation = Quaternion.Euler(lightTimeNum % 360, -30, 0);
			
			#region SunMoonRiseAndSet
			// Sunset starts when the angle modulo 360 is within 5 degrees of 150 during the day.
			// Sunrise starts within 5 degrees of 330 at night. The window spans about 23 ticks,
			// which bCanSunRiseOrSet reduces to one transition.
			if(((lightTimeNum % 360) - 150 <= 5) && ((lightTimeNum % 360) - 150 >= -5) && bIsDay && bCanSunRiseOrSet)
			{
				//Etc. limit window
				StartCoroutine(SunRiseOrSunSet(false));
			}
			if(((lightTimeNum % 360) - 330 <= 5) && ((lightTimeNum % 360) - 330 >= -5) && !bIsDay && bCanSunRiseOrSet)
			{
				//Etc. limit window
				StartCoroutine(SunRiseOrSunSet(true));
			}
			#endregion
		}
	}
	private IEnumerator SunRiseDelayer()
	{
		bCanSunRiseOrSet = false;
		yield return new WaitForSeconds(10);
		bCanSunRiseOrSet = true;
	}
	/// <summary>
	/// The 10-second block starts only if it is not already active. Rising switches to day at once
	/// and raises intensity from 0 by 0.005 every 0.02 seconds until it passes 0.9, about 3.6
	/// seconds. Setting lowers it until it reaches 0, clamps it, disables the light, and only then
	/// switches to night and shows stars and moons.
	/// </summary>
	private IEnumerator SunRiseOrSunSet(bool bIsRising)
	{
		if(bCanSunRiseOrSet)
		{
			StartCoroutine(SunRiseDelayer());
		}
		if(bIsRising == true)
		{
			bIsDay = true;
			m_Stars.gameObject.SetActive(false);
			m_Moons.gameObject.SetActive(false);
			m_Light.SetActive(true);
			m_LightInfo.intensity = 0;
			yield return new WaitForSeconds(0.001f);
			while(true)
			{
				yield return new WaitForSeconds(0.02f);
				if(m_LightInfo.intensity <= (0.9f))
				{
					m_LightInfo.intensity += 0.005f;
				}
				else
				{
					break;
				}
			}
		}
		else
		{
			yield return new WaitForSeconds(0.001f);
			while(true)
			{
				yield return new WaitForSeconds(0.02f);
				if(m_LightInfo.intensity > 0)
				{
					m_LightInfo.intensity -= 0.005f;
				}
				else
				{//safe code
					m_LightInfo.intensity = 0;
					m_Light.SetActive(false);
					break;
				}
			}
			bIsDay = false;
			m_Stars.gameObject.SetActive(true);
			m_Moons.gameObject.SetActive(true);
		}
	}
	#endregion
	
	/// <summary>
	/// Each call rains seven swords on the target, given as x and z.
	/// </summary>
	public void SummonSwords(Vector2 m_TargetVec2)
	{
		int iCount = 7;
		StartCoroutine(SummonSwordsIEnum(iCount, m_TargetVec2));
	}
	/// <summary>
	/// One call's swords all start from a shared point 70 units up, randomly offset from the
	/// player, and are pushed with force 20000 toward the target, jittered per axis. LookAt then
	/// Rotate(90,0,0) orients the model. Between spawns it waits one to four frame ends at random.
	/// </summary>
	private IEnumerator SummonSwordsIEnum(int iCount, Vector2 m_TargetVec2)
	{
		float SummonOriginX = m_PlayerUnit.transform.position.x + Random.Range(-30, 30);
		float SummonOriginY = 70f;
		float SummonOriginZ = m_PlayerUnit.transform.position.z + Random.Range(0, 10);
		for(int count=0; count<iCount; count++)
		{
			float iX = m_TargetVec2.x + Random.Range(-5, 5);
			float iZ = m_TargetVec2.y + Random.Range(-5, 5);
			Projectile m_Projectile = Instantiate(SelectSword());
			m_Projectile.transform.position = new Vector3(SummonOriginX, SummonOriginY, SummonOriginZ);
			m_Projectile.transform.LookAt(new Vector3(m_TargetVec2.x, 0, m_TargetVec2.y));
			m_Projectile.transform.Rotate(new Vector3(90, 0, 0));
			m_Projectile.m_RigidBody.AddForce((new Vector3(iX-SummonOriginX, 0 - SummonOriginY, iZ-SummonOriginZ)).normalized * 20000f);
			
			yield return new WaitForEndOfFrame();
						
			if(Random.Range(0, 100) < 80)
			{
				yield return new WaitForEndOfFrame();
			}
			if(Random.Range(0, 100) < 50)
			{
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
			}
		}
	}
	/// <summary>
	/// Each later index replaces the pick with a chance of 10 × (iCurrLevel − n) percent, and the
	/// last passing check wins. At level 8, index 1 passes at 70% and index 6 at 20%, so indexes up
	/// to 6 can be read. At level 1 every chance is zero or below, so index 0 is returned.
	/// </summary>
	private Projectile SelectSword()
	{
		Projectile SelectedSword = m_SwordList[0];
		if(Random.Range(0, 100) < 10*(iCurrLevel-1))
		{
			SelectedSword = m_SwordList[1];
		}
		if(Random.Range(0, 100) < 10*(iCurrLevel-2))
		{
			SelectedSword = m_SwordList[2];
		}
		if(Random.Range(0, 100) < 10*(iCurrLevel-3))
		{
			SelectedSword = m_SwordList[3];
		}
		if(Random.Range(0, 100) < 10*(iCurrLevel-4))
		{
			SelectedSword = m_SwordList[4];
		}
		if(Random.Range(0, 100) < 10*(iCurrLevel-5))
		{
			SelectedSword = m_SwordList[5];
		}
		if(Random.Range(0, 100) < 10*(iCurrLevel-6))
		{
			SelectedSword = m_SwordList[6];
		}
		return SelectedSword;
	}
	
	/// <summary>
	/// Setting iCurrLevel to 1 makes every sword m_SwordList[0]. It fires 60 volleys, one per
	/// frame, along a path whose z offset gains −1 to 3 each step, then loads MainScene half a
	/// second later.
	/// </summary>
	private IEnumerator CallGame()
	{
		if(BGMManager.bSoundOn)
		{BGMManager.Instance.SoundPlay(0);}
		
		float dX = 0f;
		float dZ = 0f;
		
		iCurrLevel = 1;
		m_PlayerUnit.GetComponent<Animator>().SetInteger("animation", 11);
		yield return new WaitForSeconds(0.5f);
		m_PlayerUnit.GetComponent<Animator>().SetInteger("animation", 1);
		#region SwordRainSummon_Event
		for(int i=0; i<60; i++)
		{
			SummonSwords(new Vector2(m_PlayerUnit.transform.localPosition.x + dX, m_PlayerUnit.transform.localPosition.z+4f+dZ));
			dX = dX + Random.Range(-1.1f, 1f);
			dZ = dZ + Random.Range(-1f, 3f);
			yield return new WaitForEndOfFrame();
		}
		#endregion
		yield return new WaitForSeconds(0.5f);
		SceneManager.LoadScene("MainScene");
	}
	
	/// <summary>
	/// Does nothing without a heart. The refill timer is started only when it is idle at 0, so a
	/// running countdown is kept, and data is saved before the transition begins.
	/// </summary>
	public void CallGameScene()
	{
		if(m_HeartManager.iCurrHeartCount > 0)
		{
			m_HeartManager.iCurrHeartCount--;
			if(m_HeartManager.iRemainSec == 0)
			{
				m_HeartManager.iRemainSec = m_HeartManager.iSecPerFillaHeart;
			}
			m_HeartManager.SavePlayerData();
			
			m_HeartManager.bIsStarting = true;
			m_HeartManager.ProcessInfoDisplayAboutHeart();
			StartCoroutine(CallGame());	
		}
	}
}

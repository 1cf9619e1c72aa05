/*
 * Runs a lives system of hearts: iCurrHeartCount filled hearts out of iTotalHeartCount unlocked
 * slots, with UnLockHeart offering more slots only while the total is below iMaxHeart, and one
 * missing heart refilling every iSecPerFillaHeart seconds. Awake sets defaults, loads the save and
 * starts SecCounter, which ticks the countdown once a second and redraws the buttons and heart
 * icons through ProcessInfoDisplayAboutHeart. State is saved on pause and quit; on resume it is
 * reloaded and the time spent away is credited by ChargeTimeSec. Rewarded ads either refill every
 * heart or unlock one more slot, then save at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Advertisements;
using JsonFx.Json;

public class CharSaveData
{

    public int iGold = 0;
    public int iCurrLevel = 0;
    public int iExp = 0;

    public int iMaxHP = 0;
    public int iMaxMP = 0;
 

    public int iSTR = 0;
    public int iCON = 0;
    public int iDEX = 0;
    public int iWIS = 0;
    public int iINT = 0;

    public int iBasicDMG;
    public float fPlayerWalkSPD;

    public List<UnitSkill> m_SkillList;
    public UnitSkill m_CurrSkill;
    public List<int> iPlayerOwnSwordGroup;
    public List<UnitItem> m_PocketItemList;


}

public class SaveStageData
{
    public int iFinalStage;
}

/// <summary>
/// Field names match the keys written by SavePlayerData, which is how JsonReader.Deserialize in
/// LoadPlayerData fills them back in.
/// </summary>
public class SaveData
{
    public int iTotalHeartCount;
    public int iCurrHeartCount;
    public int iRemainSec;

    public DateTime LastSavedTime;
}

public class HeartManager : MonoBehaviour {

    GameObject[] m_HeartObject;
    private string gameId = "YOUR_UNITY_ADS_GAME_ID";
    public AnimatedButton m_StartButton;
    public AnimatedButton m_RefillButton;

    public GameObject m_UnlockHeartPopUp;
    public GameObject m_RefillHeartPopUp;

    public List<GameObject> m_HeartOnList;
    public List<GameObject> m_HeartOffList;
    public List<GameObject> m_HeartLockedList;

    public Text Text_HeartTime;

    public int iMaxHeart;
    public int iTotalHeartCount;
    public int iCurrHeartCount;
    /// <summary>
    /// Seconds left until the next heart; it is zero while every unlocked heart is full.
    /// </summary>
    public int iRemainSec;
    public int iSecPerFillaHeart ;

    public DateTime TimeNow;
    public DateTime LastSavedTime;

    /// <summary>
    /// True during the first second after Awake, while StartButtonInit keeps the start button
    /// disabled.
    /// </summary>
    public bool bIsStarting;



    void Awake()
    {
        // WaitForSeconds follows timeScale, so resetting it to 1 keeps SecCounter counting real
        // seconds even if an earlier scene paused or slowed time.
        Time.timeScale = 1;
        BGMManager.iFinalStage = 0;

        bIsStarting = false;

        iSecPerFillaHeart = 600;
        iMaxHeart = 6;
        // Defaults are set before LoadPlayerData, so with no save file the player starts with 4 of
        // 4 hearts; a save overwrites all three counts.
        iRemainSec = iSecPerFillaHeart;
        iTotalHeartCount = 4;
        iCurrHeartCount = 4;

        LoadPlayerData();
        ProcessInfoDisplayAboutHeart();
        StartCoroutine(SecCounter());
        StartCoroutine(StartButtonInit());
        Advertisement.Initialize(gameId);
    }

    void Update()
    {

            // Formats minutes and seconds with the seconds zero-padded: 65 shows as "1: 05" and
            // 600 as "10: 00".
            if (iRemainSec % 60 < 10)
            {
                Text_HeartTime.text = (iRemainSec / 60).ToString() + ": 0" + (iRemainSec % 60).ToString();
            }
            else
            {
                Text_HeartTime.text = (iRemainSec / 60).ToString() + ": " + (iRemainSec % 60).ToString();
            }

    }




    IEnumerator SecCounter()
    {
        while (true)
        {
            /* HacK*/
            if (iCurrHeartCount == iTotalHeartCount)
            {
                // Holding the countdown at zero while full keeps the timer at 0:00 and stops any
                // heart being added beyond the total.
                iRemainSec = 0;
            }
            /**************/
                if(iRemainSec > 0)
            iRemainSec--;
            // At zero one heart is added, and the timer restarts at 600 only if another heart is
            // still missing. With 4 slots and 2 hearts, the first zero gives 3 hearts and a fresh
            // 600 s; the next gives 4 and leaves the timer at 0.
            if (iRemainSec == 0)
            {
                if (iTotalHeartCount > iCurrHeartCount+1)
                {
                    iCurrHeartCount++;
                    iRemainSec = iSecPerFillaHeart;
                }
                else if(iTotalHeartCount == iCurrHeartCount+1)
                {
                    iCurrHeartCount++;
                }
            }


            // Redrawing every second also picks up changes made by ad callbacks and by loads.
            ProcessInfoDisplayAboutHeart();
            yield return new WaitForSeconds(1f);
        }
    }
    /// <summary>
    /// Dims the start button for one second after the scene loads and re-enables it only if a heart
    /// is left.
    /// </summary>
    IEnumerator StartButtonInit()
    {
        bIsStarting = true;
        m_StartButton.enabled = false;
        m_StartButton.GetComponent<Image>().color = new Color(1, 1, 1, 0.259f);
        m_StartButton.GetComponentInChildren<Text>().color = new Color(0, 0, 0, 0.376f);
        yield return new WaitForSeconds(1f);
        bIsStarting = false;
        if (iCurrHeartCount != 0)
        {
            m_StartButton.enabled = true;
            m_StartButton.GetComponent<Image>().color = new Color(1, 1, 1);
            m_StartButton.GetComponentInChildren<Text>().color = new Color(0, 0, 0);
        }
    }
    //하트 유무 체크 및 각 버튼 Enable Info Set
    public void ProcessInfoDisplayAboutHeart()
    {
        // Start is blocked when no hearts are left or during the first second; refill is blocked
        // when every unlocked heart is full.
        if(iCurrHeartCount == 0)
        {
            m_StartButton.enabled = false;
            m_StartButton.GetComponent<Image>().color = new Color(1, 1, 1, 0.259f);
            m_StartButton.GetComponentInChildren<Text>().color = new Color(0, 0, 0, 0.376f);
        }
        else if(bIsStarting)
        {
            m_StartButton.enabled = false;
            m_StartButton.GetComponent<Image>().color = new Color(1, 1, 1, 0.259f);
            m_StartButton.GetComponentInChildren<Text>().color = new Color(0, 0, 0, 0.376f);
        }
        else
        {
            m_StartButton.enabled = true;
            m_StartButton.GetComponent<Image>().color = new Color(1, 1, 1);
            m_StartButton.GetComponentInChildren<Text>().color = new Color(0, 0, 0);
        }

        if(iCurrHeartCount == iTotalHeartCount)
        {
            m_RefillButton.enabled = false;
            m_RefillButton.GetComponent<Image>().color = new Color(0.3490196f, 0.8078431f, 0.8078431f, 0.259f);
            m_RefillButton.GetComponentInChildren<Text>().color = new Color(0, 0, 0, 0.376f);
        }
        else
        {
            m_RefillButton.enabled = true;
            m_RefillButton.GetComponent<Image>().color = new Color(0.3490196f, 0.8078431f, 0.8078431f);
            m_RefillButton.GetComponentInChildren<Text>().color = new Color(0, 0, 0);
        }

        // All three icon lists must hold at least iMaxHeart entries. One pass hides everything.
        // The next shows filled icons below the current count and empty ones above it. The last
        // overlays the lock on slots at or above the total.
        for (int i = 0; i < iMaxHeart; i++)
        {
            m_HeartOnList[i].SetActive(false);
            m_HeartOffList[i].SetActive(false);
            m_HeartLockedList[i].SetActive(false);
        }

        for (int i = 0; i < iMaxHeart; i++)
        {
            if (i < iCurrHeartCount)
            {
                m_HeartOnList[i].SetActive(true);
                m_HeartOffList[i].SetActive(false);
            }
            else
            {
                m_HeartOnList[i].SetActive(false);
                m_HeartOffList[i].SetActive(true);
            }
        }
        for (int i = iTotalHeartCount; i < iMaxHeart; i++)
        {
            m_HeartLockedList[i].SetActive(true);
            m_HeartOnList[i].SetActive(false);
            m_HeartOffList[i].SetActive(true);
        }
    }

    public void ChargeTimeSec(int iDiffSec)
    {
        // A clock set back gives a negative difference, which credits no time.
        int iDiffTimeSec = Math.Max(iDiffSec, 0);

        // Enough time to refill the whole total from empty fills straight to full; with 600 s per
        // heart and 4 slots that takes 2400 s or more.
        if (iDiffTimeSec / iSecPerFillaHeart >= iTotalHeartCount)
        {
            iCurrHeartCount = iTotalHeartCount;
        }

        if(iCurrHeartCount < iTotalHeartCount)
        {
            // The away time first pays off the partial countdown, then buys whole hearts at 600 s
            // each. With 4 slots, 1 heart, 200 s left and 1000 s away: 800 s remain and hearts
            // become 2; then 200 s remain and hearts become 3; the last 200 s is not a full heart,
            // so iRemainSec becomes 600 - 200 = 400.
            if (iDiffTimeSec - iRemainSec >= 0)
            {
                iDiffTimeSec -= iRemainSec;
                iCurrHeartCount++;
                if (iCurrHeartCount == iTotalHeartCount)
                {
                    iRemainSec = 0;
                }
                else
                {
                    iRemainSec = iSecPerFillaHeart;
                }

                // iMissing is taken after the first heart is added, so the loop adds at most the
                // remaining gap.
                for (int i = 0, iMissing = iTotalHeartCount - iCurrHeartCount; i < iMissing; i++)
                {

                    if (iDiffTimeSec - iSecPerFillaHeart >= 0)
                    {
                        iDiffTimeSec -= iSecPerFillaHeart;
                        iCurrHeartCount++;
                        if (iCurrHeartCount == iTotalHeartCount)
                        {
                            iRemainSec = 0;
                            break;
                        }
                    }
                    else
                    {
                        if (iCurrHeartCount == iTotalHeartCount)
                        {
                            iRemainSec = 0;
                        }
                        else
                        {
                            iRemainSec = iSecPerFillaHeart - iDiffTimeSec;
                        }
                        break;
                    }

                }
            }
            else
            {
                // Less time away than the countdown only shortens it: 300 s left and 120 s away
                // leaves 180 s.
                iRemainSec -= iDiffTimeSec;
            }
        }
        else
        {
            iRemainSec = 0;
        }
    }

    /// <summary>
    /// Pausing saves the state with a timestamp; resuming reloads it, so time spent in the
    /// background is credited.
    /// </summary>
    void OnApplicationPause(bool b)
    {
        if (b)
        {
            SavePlayerData();
        }
        else if (!b)
        {
            LoadPlayerData();
        }
    }

    void OnApplicationQuit()
    {
        SavePlayerData();
    }

    #region 데이터들 저장  및 불러오기


    //data save
    public void SavePlayerData()
    {
        var data = new Dictionary<string, object>();

        TimeNow = DateTime.Now;

        data.Add("iTotalHeartCount", iTotalHeartCount);
        data.Add("iCurrHeartCount", iCurrHeartCount);
        data.Add("iRemainSec", iRemainSec);
        // LoadPlayerData subtracts this timestamp from the current time to find how long the game
        // was away.
        data.Add("LastSavedTime", TimeNow.ToLocalTime());

        UtilManager.Instance.CreateJsonFile("SaveData", data);
    }
    //data load
    public void LoadPlayerData()
    {

        string jsonData = UtilManager.Instance.LoadJsonFile("SaveData");

        // With no save text, the values set before the call stay as they are.
        if (String.IsNullOrEmpty(jsonData))
        {
        }
        else
        {
            SaveData playerTempSaveData = JsonReader.Deserialize<SaveData>(jsonData);
            if (playerTempSaveData == null)
            {
                return;
            }

            iTotalHeartCount = playerTempSaveData.iTotalHeartCount;
            iCurrHeartCount = playerTempSaveData.iCurrHeartCount;
            iRemainSec = playerTempSaveData.iRemainSec;

            TimeNow = DateTime.Now;
            LastSavedTime = playerTempSaveData.LastSavedTime.ToLocalTime();

            // The seconds since the last save are passed on whole; the int cast drops fractions.
            TimeSpan tempDiff = TimeNow.ToLocalTime() - LastSavedTime.ToLocalTime();
            // A clock set back gives a negative difference, which ChargeTimeSec credits as none.
            ChargeTimeSec((int)tempDiff.TotalSeconds);
        }
    }
    #endregion


    public void OpenUnlockHeartPopUp()
    {
        BGMManager.Instance.SoundPlay(0);
        m_UnlockHeartPopUp.gameObject.SetActive(true);
    }
    public void CloeseUnlockHeartPopUp()
    {
        BGMManager.Instance.SoundPlay(1);
        m_UnlockHeartPopUp.SetActive(false);
    }
    public void OpenRefillHeartPopUp()
    {
        BGMManager.Instance.SoundPlay(0);
        m_RefillHeartPopUp.SetActive(true);
    }
    public void CloseRefillHeartPopUp()
    {
        BGMManager.Instance.SoundPlay(1);
        m_RefillHeartPopUp.SetActive(false);
    }
    public void UnLockHeart()
    {
        // No ad is offered once all iMaxHeart slots are unlocked. The extra slot is granted only
        // in HandleShowResultOpenSlot after a finished ad.
        if (iTotalHeartCount < iMaxHeart)
        {
            ShowRewardedAd(1);
        }
        ProcessInfoDisplayAboutHeart();


        m_UnlockHeartPopUp.SetActive(false);
    }

    public void RefillHeart()
    {
        // A refill ad is offered only when a heart is missing; with full hearts this just plays a
        // sound and closes the popup.
        if(iCurrHeartCount < iTotalHeartCount)
        {
            ShowRewardedAd(0);
            ProcessInfoDisplayAboutHeart();
        }
        else
        {
            BGMManager.Instance.SoundPlay(1);
            ProcessInfoDisplayAboutHeart();
        }
        m_RefillHeartPopUp.SetActive(false);

    }
    #region For Ads

    public void ShowRewardedAd(int iType)
    {
        if(iType == 0)
        {
            // If no ad is ready the request does nothing and no reward is given.
            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions { resultCallback = HandleShowResultRefillHeart};
                Advertisement.Show("rewardedVideo", options);
            }
        }
        else if(iType == 1)
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions { resultCallback = HandleShowResultOpenSlot };
                Advertisement.Show("rewardedVideo", options);
            }
        }
    }

    void HandleShowResultRefillHeart(ShowResult result)
    {
        switch (result)
        {
            // Only a fully watched ad fills every unlocked heart and saves at once; skipped and
            // failed results change nothing.
            case ShowResult.Finished:
                {
                    BGMManager.Instance.SoundPlay(0);
                    iCurrHeartCount = iTotalHeartCount;
                    SavePlayerData();
                    break;
                }
            case ShowResult.Skipped:
                {

                    break;
                }
            case ShowResult.Failed:
                {

                    break;
                }
        }
    }
    void HandleShowResultOpenSlot(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                {
                    BGMManager.Instance.SoundPlay(0);
                    // One more slot is unlocked and current hearts rise to the new total, so 3 of
                    // 4 becomes 5 of 5.
                    iTotalHeartCount += 1;
                    if(iCurrHeartCount < iTotalHeartCount)
                    {
                        iCurrHeartCount = iTotalHeartCount;
                    }
                    SavePlayerData();
                    break;
                }
            case ShowResult.Skipped:
                {
                    break;
                }
            case ShowResult.Failed:
                {
                    break;
                }
        }
    }


    #endregion
}

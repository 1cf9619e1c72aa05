/*
 * Keeps one persistent audio and save manager across scenes. Static flags hold the language,
 * music, sound, tip, scene and stage state for other code to read. Music is switched by scene
 * number with a fade-in. Player and stage progress is written to and read from JSON files through
 * UtilManager. Character saving and loading go through m_GameManager, so GetGameManager must find
 * the scene's GameManager first.
 */
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

public class BGMManager : MonoBehaviour
{
    public static BGMManager Instance
    {
        get
        {
            return instance;
        }
    }
    private static BGMManager instance = null;

    /// <summary>
    /// The flags are reset after the duplicate check, so a duplicate's Awake keeps the player's
    /// settings.
    /// </summary>
    void Awake()
    {
        // The language check runs before the duplicate check, so every copy's Awake refreshes
        // bIsKorean.
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            bIsKorean = true;
        }
        else
        {
            bIsKorean = false;//영어
        }

        if (instance)
        {
            // Any later copy removes itself at once, leaving the first instance as the one
            // Instance returns.
            DestroyImmediate(gameObject);
            return;
        }

        bMusicOn = true;
        bSoundOn = true;
        bTipOn = true;

        instance = this;
        DontDestroyOnLoad(gameObject);

        m_CurrAudioSource = new AudioSource();
    }

    public static bool bIsKorean;
    /// <summary>
    /// MusicStart uses this to choose the track: 0, 1, 3, 4 and 5 each map to the same index of
    /// m_AudioSources, and any other value starts nothing.
    /// </summary>
    public static int iSceneNum;

    public AudioSource[] m_AudioSources;
    public AudioSource[] m_SoundSources;

    AudioSource m_CurrAudioSource;

    public static bool bMusicOn;
    public static bool bSoundOn;
    public static bool bTipOn;

    //mapNum
    public static int iWorldNum;
    public GameManager m_GameManager;

    public static int iFinalStage;


    /// <summary>
    /// Find is called only when a GameObject named GameManager exists; otherwise m_GameManager
    /// keeps its old value.
    /// </summary>
    public void GetGameManager()
    {
        if (GameObject.Find("GameManager") != null)
            m_GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }


    public void SoundPlay(int iNum)
    {
        // When sound is off the call does nothing; otherwise iNum indexes m_SoundSources directly.
        if (bSoundOn)
        {
            m_SoundSources[iNum].Play();
        }
    }

    public void MusicStart()
    {
        // The current track is hidden first, so the old track stops even when music is off.
        MusicOff();

        if (bMusicOn)
        {
            if (iSceneNum == 0) // main
            {
                StartCoroutine(MusicOnIENum(m_AudioSources[0]));
                m_CurrAudioSource = m_AudioSources[0];
            }
            else if (iSceneNum == 1) // StageChoiceScene
            {
                // Scene 1's track is restarted only when its object is inactive, so a track
                // already playing there keeps playing without a new fade.
                if (!m_AudioSources[1].gameObject.activeSelf)
                {
                    StartCoroutine(MusicOnIENum(m_AudioSources[1]));
                    m_CurrAudioSource = m_AudioSources[1];
                }
            }
            else if (iSceneNum == 3) // Battle
            {
                StartCoroutine(MusicOnIENum(m_AudioSources[3]));
                m_CurrAudioSource = m_AudioSources[3];
            }
            else if (iSceneNum == 4) // Ending
            {
                StartCoroutine(MusicOnIENum(m_AudioSources[4]));
                m_CurrAudioSource = m_AudioSources[4];
            }
            else if (iSceneNum == 5) // CharacterChoose
            {
                StartCoroutine(MusicOnIENum(m_AudioSources[5]));
                m_CurrAudioSource = m_AudioSources[5];
            }

        }
    }


    public void MusicOff()
    {
        // Stopping is done by deactivating the source's GameObject, which halts its playback.
        if (m_CurrAudioSource != null)
            m_CurrAudioSource.gameObject.SetActive(false);
    }




    IEnumerator MusicOnIENum(AudioSource Music)
    {
        Music.gameObject.SetActive(true);
        Music.Play();

        float tempVolume = 0;
        Music.volume = tempVolume;
        // Ten steps of 0.05 raise the volume from 0 to 0.5, one step every 0.3 real seconds. The
        // fade therefore takes about three seconds and ignores Time.timeScale.
        for (int i = 0; i <= 9; i++)
        {
            tempVolume += 0.05f;
            Music.volume = tempVolume;
            yield return new WaitForSecondsRealtime(0.3f);
        }
    }

    IEnumerator MusicOffIEnum(AudioSource Music)
    {
        yield return new WaitForSecondsRealtime(0.3f);
        Music.Pause();
    }



    /// <summary>
    /// Only iFinalStage is stored, in the file named SaveStageData.
    /// </summary>
    public void SaveStageData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();

        data.Add("iFinalStage", iFinalStage);
        UtilManager.Instance.CreateJsonFile("SaveStageData", data);
        Debug.Log("System: Save Completed");
    }

    public void LoadStageData()
    {
        var jsonData = UtilManager.Instance.LoadJsonFile("SaveStageData");
        // A missing or empty file, or JSON that fails to deserialize, leaves iFinalStage
        // unchanged.
        if (string.IsNullOrEmpty(jsonData))
        {
            return;
        }

        var data = JsonReader.Deserialize<SaveStageData>(jsonData);
        if (data == null)
        {
            return;
        }

        iFinalStage = data.iFinalStage;

        Debug.Log("System: Load Completed.");
    }

    //------------- CharData

    public void ResetGameData()
    {
        // Deletes only the character file; stage progress in SaveStageData remains.
        UtilManager.Instance.DeleteJsonFile("CharSaveData");
    }


    public void SaveCharData()
    {
        // The keys match the fields LoadCharData copies back from CharSaveData. They cover gold,
        // level, experience, max HP and MP, the five stats, basic damage, walk speed, skills,
        // owned sword group and pocket items.
        Dictionary<string, object> data = new Dictionary<string, object>();

        data.Add("iGold", m_GameManager.m_PlayerUnit.iGold);

        data.Add("iCurrLevel", m_GameManager.m_PlayerUnit.iCurrLevel);
        data.Add("iExp", m_GameManager.m_PlayerUnit.iExp);

        data.Add("iMaxHP", m_GameManager.m_PlayerUnit.iMaxHP);
        data.Add("iMaxMP", m_GameManager.m_PlayerUnit.iMaxMP);

        data.Add("iSTR", m_GameManager.m_PlayerUnit.iSTR);
        data.Add("iCON", m_GameManager.m_PlayerUnit.iCON);
        data.Add("iDEX", m_GameManager.m_PlayerUnit.iDEX);
        data.Add("iWIS", m_GameManager.m_PlayerUnit.iWIS);
        data.Add("iINT", m_GameManager.m_PlayerUnit.iINT);

        data.Add("iBasicDMG", m_GameManager.m_PlayerUnit.iBasicDMG);

        data.Add("fPlayerWalkSPD", m_GameManager.m_PlayerUnit.fPlayerWalkSPD);

        data.Add("m_SkillList", m_GameManager.m_SkillList);
        data.Add("m_CurrSkill", m_GameManager.m_PlayerUnit.m_CurrSkill);

        data.Add("iPlayerOwnSwordGroup", m_GameManager.iPlayerOwnSwordGroup);


        data.Add("m_PocketItemList", m_GameManager.m_PlayerUnit.m_PocketItemList);

        UtilManager.Instance.CreateJsonFile("CharSaveData", data);
        Debug.Log("System: CharData Save Completed");
    }

    public void LoadCharData()
    {
        var jsonData = UtilManager.Instance.LoadJsonFile("CharSaveData");
        // Returns early when there is no file or parsing fails, so the player keeps the values it
        // already has.
        if (string.IsNullOrEmpty(jsonData))
        {
            return;
        }

        var data = JsonReader.Deserialize<CharSaveData>(jsonData);
        if (data == null)
        {
            return;
        }

        m_GameManager.m_PlayerUnit.iGold = data.iGold;


        m_GameManager.m_PlayerUnit.iCurrLevel = data.iCurrLevel;
        m_GameManager.m_PlayerUnit.iExp = data.iExp;

        m_GameManager.m_PlayerUnit.iMaxHP = data.iMaxHP;
        m_GameManager.m_PlayerUnit.iMaxMP = data.iMaxMP;

        m_GameManager.m_PlayerUnit.iSTR = data.iSTR;
        m_GameManager.m_PlayerUnit.iCON = data.iCON;
        m_GameManager.m_PlayerUnit.iDEX = data.iDEX;
        m_GameManager.m_PlayerUnit.iWIS = data.iWIS;
        m_GameManager.m_PlayerUnit.iINT = data.iINT;

        m_GameManager.m_PlayerUnit.iBasicDMG = data.iBasicDMG;

        m_GameManager.m_PlayerUnit.fPlayerWalkSPD = data.fPlayerWalkSPD;

        m_GameManager.m_PlayerUnit.m_CurrSkill = data.m_CurrSkill;
        m_GameManager.m_PlayerUnit.m_PocketItemList = data.m_PocketItemList;

        m_GameManager.m_SkillList = data.m_SkillList;


        m_GameManager.iPlayerOwnSwordGroup = data.iPlayerOwnSwordGroup;


        Debug.Log("System: Load Completed.");

    }
}

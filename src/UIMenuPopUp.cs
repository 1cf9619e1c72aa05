/*
 * Pause menu with music and sound switches. CallMenuBTN shows the panel, sets bIsGlobalPaused and
 * a timeScale of 0. It then sets each slider to 1 or 0 and colours that slider's ColorSwapper
 * children from the static BGMManager flags. CloseMenuBTN undoes the pause, the toggle buttons
 * flip those flags, and both exit buttons call BGMManager.ResetGameData first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMenuPopUp : MonoBehaviour
{
    GameManager m_GameManager;

    public bool bIsNowOnMenu;

    public Slider m_MusicSlider;
    public Slider m_SoundSlider;
    public ColorSwapper[] m_ColorSwappers;

    private void OnEnable()
    {
        m_GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    public void CallMenuBTN()
    {

        BGMManager.Instance.SoundPlay(0);
        bIsNowOnMenu = true;
        this.gameObject.SetActive(true);
        m_GameManager.bIsGlobalPaused = true;
        // A timeScale of 0 stops scaled time, so WaitForSeconds stalls while the menu is open;
        // DelayedBoolToggle uses real time, so it still resumes after 0.2 seconds.
        Time.timeScale = 0f;

        if (BGMManager.bMusicOn)
        {
            m_MusicSlider.value = 1f;
            m_ColorSwappers = m_MusicSlider.GetComponentsInChildren<ColorSwapper>();
            for (int i = 0; i < m_ColorSwappers.Length; i++)
            {
                m_ColorSwappers[i].m_swapped = true;
                m_ColorSwappers[i].m_image.color = m_ColorSwappers[i].enabledColor;
            }

            BGMManager.bMusicOn = true;
        }
        else
        {
            m_MusicSlider.value = 0f;
            // With music off, MusicToggleBTN turns the flag on and starts music. The MusicOff call
            // and the flag write below then put both back off, so the flag ends false.
            MusicToggleBTN();
            BGMManager.Instance.MusicOff();
            m_ColorSwappers = m_MusicSlider.GetComponentsInChildren<ColorSwapper>();
            for (int i = 0; i < m_ColorSwappers.Length; i++)
            {
                m_ColorSwappers[i].m_swapped = false;
                m_ColorSwappers[i].m_image.color = m_ColorSwappers[i].disabledColor;
            }
            BGMManager.bMusicOn = false;
        }
        if (BGMManager.bSoundOn)
        {
            m_SoundSlider.value = 1f;
            m_ColorSwappers = m_SoundSlider.GetComponentsInChildren<ColorSwapper>();
            for (int i = 0; i < m_ColorSwappers.Length; i++)
            {
                m_ColorSwappers[i].m_swapped = true;
                m_ColorSwappers[i].m_image.color = m_ColorSwappers[i].enabledColor;
            }
            BGMManager.bSoundOn = true;
        }
        else
        {
            m_SoundSlider.value = 0f;
            // SoundToggleBTN sets bSoundOn to true here, and the write below sets it back, so
            // sound ends off.
            SoundToggleBTN();
            m_ColorSwappers = m_SoundSlider.GetComponentsInChildren<ColorSwapper>();
            for (int i = 0; i < m_ColorSwappers.Length; i++)
            {
                m_ColorSwappers[i].m_swapped = false;
                m_ColorSwappers[i].m_image.color = m_ColorSwappers[i].disabledColor;
            }
            BGMManager.bSoundOn = false;
        }
    }
    public void CloseMenuBTN()
    {
        BGMManager.Instance.SoundPlay(1);
        bIsNowOnMenu = false;
        m_GameManager.bIsGlobalPaused = false;
        // Restores full speed before hiding, the reverse of CallMenuBTN.
        Time.timeScale = 1f;
        this.gameObject.SetActive(false);
    }

    IEnumerator DelayedBoolToggle()
    {
        yield return new WaitForSecondsRealtime(0.2f);
        bIsNowOnMenu = false;
        m_GameManager.bIsGlobalPaused = false;
        Time.timeScale = 1f;
    }

    public void MusicToggleBTN()
    {
        // Switching off stops the music; switching on plays sound 0, sets the flag and restarts
        // the music.
        if (BGMManager.bMusicOn)
        {
            BGMManager.bMusicOn = false;
            BGMManager.Instance.MusicOff();
        }
        else
        {
            BGMManager.Instance.SoundPlay(0);
            BGMManager.bMusicOn = true;
            BGMManager.Instance.MusicStart();
        }
    }

    public void SoundToggleBTN()
    {
        // Only the flag changes; switching on also plays sound 0.
        if (BGMManager.bSoundOn)
        {
            BGMManager.bSoundOn = false;
        }
        else
        {
            BGMManager.Instance.SoundPlay(0);
            BGMManager.bSoundOn = true;
        }
    }

    public void ExitToTitle()
    {
        BGMManager.Instance.ResetGameData();
        m_GameManager.CallResultDisplay();
        Time.timeScale = 1f;
        m_GameManager.bIsGlobalPaused = false;
        // The panel stays active and is moved 5000 units along its own Y axis; bIsNowOnMenu is not
        // cleared here.
        this.gameObject.transform.Translate(new Vector3(0f, 5000f, 0f));
    }

    public void ExitGame()
    {
        BGMManager.Instance.ResetGameData();
        Application.Quit();
    }

}

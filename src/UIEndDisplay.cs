/*
 * Fills the end-of-run screen and fetches the player's leaderboard rank. OnEnable writes the score
 * and an outcome line, reports the score through GPGSManager, shows a loading label and starts
 * Init. Init asks Social.Active for the leaderboard scores, and its callback stores a code or a
 * rank in tempRank. Update turns tempRank into the rank label every frame in the chosen language.
 * Escape quits the app, and CloseThisDisplay loads the lobby scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames;

public class UIEndDisplay : MonoBehaviour
{
    GameManager m_GameManager;
    public Text Text_FinalScore;
    public Text Text_FinalSurvivedDay;
    public Text Text_FinalRank;

    public Text Text_Win;

    public bool bIsReturnHome;

    public bool bIsWin;

    /// <summary>
    /// Written only through TempRankAdjustor, including from the score callback; while empty,
    /// Update leaves the rank label untouched.
    /// </summary>
    public string tempRank;

    private void OnEnable()
    {
        m_GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

        Text_FinalScore.text = m_GameManager.iSurvivedScore + string.Empty;

        // bIsReturnHome wins over bIsWin; the survived day count is shown only when neither is
        // set.
        if (bIsReturnHome)
        {
            if (BGMManager.bIsKorean)
            {
                Text_FinalSurvivedDay.text = "시간이 거꾸로 흘렀다";
            }
            else
            {
                Text_FinalSurvivedDay.text = "Your Time is Winded";
            }
        }
        else if (bIsWin)
        {
            if (BGMManager.bIsKorean)
            {
                Text_FinalSurvivedDay.text = "미션 성공";
            }
            else
            {
                Text_FinalSurvivedDay.text = "Mission Completed";
            }
        }
        else
        {
            // Covers an iRealDay of 0 or less; otherwise a day count of 3 shows "3days Passed" or
            // "3일 생존".
            if (m_GameManager.iRealDay < 1)
            {
                if (BGMManager.bIsKorean)
                {
                    Text_FinalSurvivedDay.text = "당신은 바로 죽음";
                }
                else
                {
                    Text_FinalSurvivedDay.text = "You died futilely";
                }
            }
            else
            {
                if (BGMManager.bIsKorean)
                {
                    Text_FinalSurvivedDay.text = m_GameManager.iRealDay + "일 생존";
                }
                else
                {
                    Text_FinalSurvivedDay.text = m_GameManager.iRealDay + "days Passed";
                }
            }
        }

        GPGSManager.Instance.ReportScore(m_GameManager.iSurvivedScore);

        if (BGMManager.bIsKorean)
        {
            Text_FinalRank.text = "순위\n읽는 중";
        }
        else
        {
            Text_FinalRank.text = "Rank\nLoading";
        }
        // Emptying tempRank makes Update skip the rank label, so the loading text set just above
        // stays until Init runs.
        TempRankAdjustor(string.Empty);
        StartCoroutine(Init());
        
    }

    private void Update()
    {
        // Plays sound 0 before quitting, but only when sound is on.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (BGMManager.bSoundOn)
            {
                BGMManager.Instance.SoundPlay(0);
            }
            Application.Quit();
        }

        // tempRank uses the codes 8888888 for a load error, 9999999 for not ranked and 7777777 for
        // loading. Anything else but empty is shown as a real rank.
        if (tempRank == "8888888")  // 기록을 불러오는 중 오류 발생
        {
            Text_FinalRank.text = "Rank\nError";
        }
        else if (tempRank == "9999999")
        {
            Text_FinalRank.text = "Not\nRanked";
        }
        else if (tempRank == "7777777")  // 처음 기록을 불러오는 중
        {
            if (BGMManager.bIsKorean)
            {
                Text_FinalRank.text = "랭크\n보기";
            }
            else
            {
                Text_FinalRank.text = "Rank\nInfo";
            }
        }
        else if (tempRank != string.Empty)
        {
            // Ranks 1, 2 and 3 get st, nd and rd in English; every other rank, 11 and 22 included,
            // gets th. The Korean text uses 위 for all ranks.
            if (tempRank == "1")
            {
                if (BGMManager.bIsKorean)
                {
                    Text_FinalRank.text = "최고 기록\n" + tempRank + " 위";
                }
                else
                {
                    Text_FinalRank.text = "Best Rank\n" + tempRank + " st";
                }
            }
            else if (tempRank == "2")
            {
                if (BGMManager.bIsKorean)
                {
                    Text_FinalRank.text = "최고 기록\n" + tempRank + " 위";
                }
                else
                {
                    Text_FinalRank.text = "Best Rank\n" + tempRank + " nd";
                }
            }
            else if (tempRank == "3")
            {
                if (BGMManager.bIsKorean)
                {
                    Text_FinalRank.text = "최고 기록\n" + tempRank + " 위";
                }
                else
                {
                    Text_FinalRank.text = "Best Rank\n" + tempRank + " rd";
                }
            }
            else
            {
                if (BGMManager.bIsKorean)
                {
                    Text_FinalRank.text = "최고 기록\n" + tempRank + " 위";
                }
                else
                {
                    Text_FinalRank.text = "Best Rank\n" + tempRank + " th";
                }
            }
        }
        
    }

    public void TempRankAdjustor(string tempRankInput)
    {
        tempRank = tempRankInput;
    }

    IEnumerator Init()
    {
        yield return new WaitForSeconds(0.1f);

        TempRankAdjustor("7777777");

        // The callback may arrive later. A null result stores the error code, and only the entry
        // whose userID is the local user's id changes tempRank. If no entry matches, the loading
        // code stays and the label keeps reading Rank Info.
        Social.Active.LoadScores(GPGSManager.LeaderboardId, scores =>
        {
            if (scores != null)
            {
                foreach (IScore score in scores)
                {
                    if (score.userID.Equals(Social.Active.localUser.id))
                    {
                        // Ranks above 10000 count as not ranked: 10001 does, while 10000 shows as
                        // "10000 th".
                        if (score.rank > 10000)
                        {
                            TempRankAdjustor("9999999");
                        }
                        else
                        {
                            TempRankAdjustor(score.rank + string.Empty);
                        }
                    }
                }
            }
            else
            {
                TempRankAdjustor("8888888");
            }

        });
    }

    public void Win()
    {
        // Only reveals the win text; the outcome line was already set in OnEnable from bIsWin.
        Text_Win.gameObject.SetActive(true);
    }

    public void OpenRankPage()
    {
        GPGSManager.Instance.PlzShowLeaderboardUI();
    }

    public void CloseThisDisplay()
    {
        // Needs a scene named LobbyScene in the build.
        SceneManager.LoadScene("LobbyScene");
    }
    
}

/*
 * Connects the game to Google Play Games Services and shows short floating messages on screen. On
 * Start it configures saved games, activates the platform as Social.Active, keeps one surviving
 * manager across scene loads and begins sign-in. The rank lookup, score report and leaderboard UI
 * calls share LeaderboardId. Rank lookups print every entry through DisplayMSGInFree, which spawns
 * a text box that AfterTextBbongDisplayMSG drifts upward and fades until it is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class GPGSManager : MonoBehaviour
{
    public const string LeaderboardId = "YOUR_LEADERBOARD_ID";

    /// <summary>
    /// Set by the first manager whose Start runs; before that it is null, so Instance returns null
    /// to any caller that runs earlier.
    /// </summary>
    private static GPGSManager instance = null;
    public static GPGSManager Instance
    {
        get
        {
            return instance;
        }
    }

    private PlayGamesClientConfiguration _GPGConfig;

    void Start()
    {
        // GPGS 구성
        _GPGConfig = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();

        // GPGS 플랫폼 활성화
        PlayGamesPlatform.InitializeInstance(_GPGConfig);

        // GPGS 디버깅 메시지 보기
        PlayGamesPlatform.DebugLogEnabled = true;

        // GPGS 활성
        PlayGamesPlatform.Activate();

        // The platform setup above runs even in a duplicate. The duplicate then removes itself at
        // once, so only the first manager survives scene loads and calls SignIn.
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        SignIn();
    }

    public void SignIn()
    {
        // Authentication starts only when no user is signed in. Both branches of the callback are
        // empty, so a failed sign-in shows nothing.
        if (!Social.Active.localUser.authenticated)
        {
            // 구글 로그인
            Social.Active.localUser.Authenticate((bool success, string strErrorMsg) =>
            {
                if (success)
                {
                    // 로그인 성공
                }
                else
                {
                    // 로그인 실패
                }
            });
        }
    }
    /// <summary>
    /// LoadScores answers through a callback, usually after this method has returned, so the rank
    /// it finds is handed to rankLoaded; the value returned is the one set before that callback
    /// runs, unless the platform calls it synchronously.
    /// </summary>
    public long GetTotalRank(System.Action<long> rankLoaded = null)
    {
        // Stays 9999999 when scores arrive but none belongs to the local user, and becomes 7777777
        // when the platform returns null.
        int tempRank = 9999999;
        Social.Active.LoadScores(LeaderboardId, scores =>
        {
            if (scores != null)
            {
                DisplayMSGInFree("Current LocaluserId.Active " + Social.Active.localUser.id.ToString());
                foreach (IScore score in scores)
                {
                    // Each entry spawns its own floating text box, so a long board produces one
                    // message per score.
                    DisplayMSGInFree(score.userID.ToString() + "is " + score.rank.ToString() + "th ");
                    if (score.userID == Social.Active.localUser.id)
                    {
                        tempRank = score.rank;
                    }
                }
            }
            else
            {
                tempRank = 7777777;
            }
            if (rankLoaded != null)
            {
                rankLoaded(tempRank);
            }
        });
        return tempRank;
    }
    public void ReportScore(int score)
    {
        // The success flag is ignored, so a failed report is neither retried nor shown.
        Social.Active.ReportScore(score, LeaderboardId, success => { });
    }

    #region LeaderBoard

    public void PlzShowLeaderboardUI()
    {
        // When not signed in, sign-in is started and the board is shown once it succeeds.
        if (!Social.Active.localUser.authenticated)
        {
            Social.Active.localUser.Authenticate(success =>
            {
                if (success)
                {
                    PlayGamesPlatform.Instance.ShowLeaderboardUI(LeaderboardId);
                    return;
                }
                // 로그인 실패 시
            });
            return;
        }
        PlayGamesPlatform.Instance.ShowLeaderboardUI(LeaderboardId);
    }

    #endregion

    #region UI Text Display
    public void DisplayMSGInFree(string strText)
    {
        // Needs a Resources prefab at this path with a Text component, and a scene object tagged
        // UI; the box is parented under that object.
        GameObject temp = (GameObject)Instantiate(Resources.Load("Prefab/UI/TextBox"));
        temp.transform.SetParent(GameObject.FindGameObjectWithTag("UI").transform);
        temp.transform.localScale = new Vector3(1f, 1f, 1f);
        temp.GetComponent<Text>().text = strText;
        temp.GetComponent<Text>().fontSize = 75;
        temp.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        temp.GetComponent<Text>().color = new Color(1f, 1f, 1f);
        temp.transform.localPosition = new Vector3(-90f, 200f, 0f);
        StartCoroutine(AfterTextBbongDisplayMSG(temp));
        // Once this five-second destroy has run, the coroutine's null check ends its loop.
        Destroy(temp, 5);
    }
    /// <summary>
    /// Loops until the text is destroyed.
    /// </summary>
    public IEnumerator AfterTextBbongDisplayMSG(GameObject TextBbong)
    {
        float vSec = 0;
        yield return new WaitForSeconds(Random.Range(0.02f, 1f));
        // Unity's overloaded null check turns true after Destroy, which ends the loop. vSec grows
        // by 0.1 each frame, so rise speed and fade both grow linearly. After n frames alpha has
        // dropped by 0.00004·n(n+1)/2, reaching zero near frame 224, about 3.7 s at 60 fps, before
        // the 5 s destroy.
        while (TextBbong != null)
        {
            yield return new WaitForEndOfFrame();
            vSec += 0.1f;
            if (TextBbong != null)
            {
                TextBbong.transform.Translate(new Vector3(0, 0.00004f * vSec, 0));
                Color tempColor = TextBbong.GetComponent<Text>().color;
                tempColor.a -= 0.0004f * vSec;
                TextBbong.GetComponent<Text>().color = tempColor;
            }
        }
    }
    #endregion
}

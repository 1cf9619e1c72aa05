/*
 * Covers the services around a game: heart refills and unlocks paid for by watched ads, starting a
 * game, the back key, saving and loading character and stage progress, music and sound, Play Games
 * sign-in, scores and ranks, the fps overlay, bobbing UI and heart credit for time away. Each test
 * sets host values such as Host.AdResult or Host.PlayGamesPlayer and calls the manager methods. It
 * then reads the saved JSON files, the platform's boards and the objects left in the scene.
 */
using GooglePlayGames;
using Newtonsoft.Json.Linq;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class LobbyServicesTests : World
{
    const string Board = GPGSManager.LeaderboardId;

    /// <summary>
    /// Reads the heart save file as raw JSON text.
    /// </summary>
    string SavedHearts => File.ReadAllText(SavedFile("SaveData"));

    /// <summary>
    /// Live scene objects, not assets, that carry a Projectile: the swords rained down at game
    /// start.
    /// </summary>
    static List<GameObject> Swords() => Engine.objects.Where(go => go && !go.asset && go.GetComponent<Projectile>()).ToList();

    [Fact]
    public void A_watched_ad_refills_every_heart_or_unlocks_a_slot_and_saves()
    {
        var hearts = Lobby().m_HeartManager;
        hearts.iCurrHeartCount = 1;
        // A finished ad is what pays; the refill then fills up to the total of 4 and saves at
        // once.
        Host.AdResult = ShowResult.Finished;

        hearts.OpenRefillHeartPopUp();
        Assert.True(hearts.m_RefillHeartPopUp.activeSelf);
        hearts.RefillHeart();
        Assert.False(hearts.m_RefillHeartPopUp.activeSelf);
        Assert.Equal(4, hearts.iCurrHeartCount);
        Assert.Contains("\"iCurrHeartCount\":4", SavedHearts);

        // The unlock popup closes only after a one-second run; the total rises to 5 and the new
        // slot is filled too.
        hearts.OpenUnlockHeartPopUp();
        Assert.True(hearts.m_UnlockHeartPopUp.activeSelf);
        hearts.UnLockHeart();
        Host.Run(1f);
        Assert.False(hearts.m_UnlockHeartPopUp.activeSelf);
        Assert.Equal((5, 5), (hearts.iTotalHeartCount, hearts.iCurrHeartCount));
        Assert.True(hearts.m_HeartOnList[4].activeSelf);
        Assert.False(hearts.m_HeartLockedList[4].activeSelf);
        Assert.Contains("\"iTotalHeartCount\":5", SavedHearts);
    }

    [Fact]
    public void An_ad_not_watched_gives_nothing_and_no_ad_runs_for_full_hearts_or_a_seventh_slot()
    {
        var hearts = Lobby().m_HeartManager;
        // Without a finished ad result, neither call changes the counts.
        hearts.iCurrHeartCount = 1;
        hearts.RefillHeart();
        hearts.UnLockHeart();
        Assert.Equal((4, 1), (hearts.iTotalHeartCount, hearts.iCurrHeartCount));

        Host.AdResult = ShowResult.Finished;
        // At six of six nothing is refilled or unlocked and no save file is written, while sound
        // source 1 has played once over the four calls.
        hearts.iTotalHeartCount = hearts.iCurrHeartCount = 6;
        hearts.RefillHeart();
        hearts.UnLockHeart();
        Assert.Equal(6, hearts.iTotalHeartCount);
        Assert.False(File.Exists(SavedFile("SaveData")));
        Assert.Equal(1, BGMManager.Instance.m_SoundSources[1].plays);
    }

    [Fact]
    public void Starting_a_game_spends_a_heart_saves_rains_420_swords_and_loads_the_main_scene()
    {
        var lobby = Lobby();
        var hearts = lobby.m_HeartManager;
        Host.Run(1f);
        // The spend from full hearts starts a fresh 600 s timer; the next test shows that a timer
        // already running is kept.
        lobby.CallGameScene();
        Assert.Equal((3, 600), (hearts.iCurrHeartCount, hearts.iRemainSec));
        Assert.Contains("\"iCurrHeartCount\":3", SavedHearts);

        // 1.9 s later, 420 swords named Sword0(Clone) are in the scene, each within 80 units of
        // the player horizontally; 0.3 s more loads the main scene, whose GameManager object holds
        // a GameManager.
        Host.Run(1.9f);
        Vector3 player = lobby.m_PlayerUnit.transform.position;
        var swords = Swords();
        Assert.Equal(420, swords.Count);
        Assert.All(swords, s => Assert.Equal("Sword0(Clone)", s.name));
        Assert.All(swords, s => Assert.InRange(new Vector3(s.transform.position.x - player.x, 0, s.transform.position.z - player.z).magnitude, 0f, 80f));

        Host.Run(0.3f);
        Assert.NotNull(GameObject.Find("GameManager").GetComponent<GameManager>());
    }

    [Fact]
    public void Starting_without_a_heart_does_nothing_and_a_running_refill_timer_is_kept()
    {
        var lobby = Lobby();
        var hearts = lobby.m_HeartManager;
        // With no heart, CallGameScene changes nothing: no save, no swords, and the lobby still
        // exists after 2.5 s.
        hearts.iCurrHeartCount = 0;
        hearts.iRemainSec = 300;
        lobby.CallGameScene();
        Host.Run(2.5f);
        Assert.Equal(0, hearts.iCurrHeartCount);
        Assert.False(File.Exists(SavedFile("SaveData")));
        Assert.Empty(Swords());
        Assert.True(lobby);

        // Spending from 2 hearts to 1 leaves the running 300 s timer as it was.
        hearts.iCurrHeartCount = 2;
        hearts.iRemainSec = 300;
        lobby.CallGameScene();
        Assert.Equal((1, 300), (hearts.iCurrHeartCount, hearts.iRemainSec));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void The_back_key_quits_from_the_lobby_and_from_the_end_screen(bool endScreen)
    {
        // Shows either a battle's end screen or the lobby; after 0.2 s, a tapped Escape requests
        // quit on the next frame.
        if (endScreen) Battle().CallResultDisplay();
        else Lobby();
        Host.Run(0.2f);
        Host.TapKey(KeyCode.Escape);
        Host.Frame();
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void Character_and_stage_progress_survive_a_restart_and_a_reset_deletes_only_the_character()
    {
        var game = Battle();
        // The fields below get the distinct values 1 to 11, so any field loaded into the wrong
        // place fails the check.
        var player = game.m_PlayerUnit;
        (player.iGold, player.iCurrLevel, player.iExp, player.iMaxHP, player.iMaxMP) = (1, 2, 3, 4, 5);
        (player.iSTR, player.iCON, player.iDEX, player.iWIS, player.iINT, player.iBasicDMG) = (6, 7, 8, 9, 10, 11);
        player.fPlayerWalkSPD = 1.5f;
        // The third skill, two pocket items and sword group 0 and 5 are saved with the character;
        // stage progress 1 goes to its own file.
        player.m_CurrSkill = game.m_SkillList[2];
        player.m_PocketItemList = new List<UnitItem> { game.m_ItemList[4], game.m_ItemList[6] };
        game.iPlayerOwnSwordGroup = new List<int> { 0, 5 };
        BGMManager.iFinalStage = 1;
        BGMManager.Instance.SaveCharData();
        BGMManager.Instance.SaveStageData();

        // Host.Reset acts as a restart, and iFinalStage is zeroed so that only the load below can
        // bring back 1.
        Host.Reset();
        BGMManager.iFinalStage = 0;
        game = Battle();
        player = game.m_PlayerUnit;
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 }, new[] { player.iGold, player.iCurrLevel, player.iExp, player.iMaxHP,
            player.iMaxMP, player.iSTR, player.iCON, player.iDEX, player.iWIS, player.iINT, player.iBasicDMG });
        Assert.Equal(1.5f, player.fPlayerWalkSPD);
        // The saved skill comes back as D.Breaker, the skill list still holds three, and the
        // pocket items return as iNum 5 and 11.
        Assert.Equal("D.Breaker", player.m_CurrSkill.strName);
        Assert.Equal(3, game.m_SkillList.Count);
        Assert.Equal(new[] { 5, 11 }, player.m_PocketItemList.Select(i => i.iNum));
        Assert.Equal(new List<int> { 0, 5 }, game.iPlayerOwnSwordGroup);
        BGMManager.Instance.LoadStageData();
        Assert.Equal(1, BGMManager.iFinalStage);

        // A reset deletes the character save but keeps the stage progress.
        BGMManager.Instance.ResetGameData();
        Assert.False(File.Exists(SavedFile("CharSaveData")));
        Assert.True(File.Exists(SavedFile("SaveStageData")));
    }

    [Fact]
    public void Loading_without_a_saved_file_keeps_the_current_values()
    {
        var game = Battle();
        // With no save files, both loads leave the 777 gold, the single pocket item and stage 1
        // untouched.
        game.m_PlayerUnit.iGold = 777;
        BGMManager.iFinalStage = 1;
        BGMManager.Instance.LoadCharData();
        BGMManager.Instance.LoadStageData();
        Assert.Equal(777, game.m_PlayerUnit.iGold);
        Assert.Single(game.m_PlayerUnit.m_PocketItemList);
        Assert.Equal(1, BGMManager.iFinalStage);
    }

    [Fact]
    public void Scene_music_fades_in_the_old_track_stops_and_effects_play_only_while_sound_is_on()
    {
        Lobby();
        var bgm = BGMManager.Instance;
        AudioSource lobbyMusic = bgm.m_AudioSources[0], battleMusic = bgm.m_AudioSources[3];
        // Lobby music starts at volume 0.05 and fades up to 0.5 within 3 s.
        Assert.Equal(0.05f, lobbyMusic.volume, 3);
        Host.Run(3f);
        Assert.Equal(0.5f, lobbyMusic.volume, 3);

        // Scene 3 deactivates the lobby track and plays audio source 3.
        BGMManager.iSceneNum = 3;
        bgm.MusicStart();
        Assert.False(lobbyMusic.gameObject.activeSelf);
        Assert.True(battleMusic.isPlaying);

        // With music off, scene 5 deactivates the previous track but starts nothing on source 5.
        BGMManager.bMusicOn = false;
        BGMManager.iSceneNum = 5;
        bgm.MusicStart();
        Assert.False(battleMusic.gameObject.activeSelf);
        Assert.False(bgm.m_AudioSources[5].isPlaying);

        AudioSource effect = bgm.m_SoundSources[2];
        // SoundPlay counts a play only while bSoundOn is true.
        BGMManager.bSoundOn = false;
        bgm.SoundPlay(2);
        Assert.Equal(0, effect.plays);
        BGMManager.bSoundOn = true;
        bgm.SoundPlay(2);
        Assert.Equal(1, effect.plays);

        BGMManager.bMusicOn = BGMManager.bSoundOn = false;
        // Activating a second BGMManager destroys that copy; the first one stays Instance, and the
        // switched-off flags are left as they were.
        var copy = Inactive<BGMManager>("BGMManager");
        copy.gameObject.SetActive(true);          // a scene that holds its own copy loads
        Assert.False(copy);
        Assert.Same(bgm, BGMManager.Instance);
        Assert.False(BGMManager.bMusicOn || BGMManager.bSoundOn);
    }

    [Fact]
    public void Play_games_signs_in_reports_scores_ranks_the_player_shows_the_board_and_floats_messages()
    {
        // The lobby signs in as rival, who reports 900; then the player becomes me and reports
        // 500.
        Host.PlayGamesPlayer = "rival";
        Lobby();
        var gpgs = GPGSManager.Instance;
        Assert.True(Social.Active.localUser.authenticated);
        gpgs.ReportScore(900);
        Host.PlayGamesPlayer = "me";
        gpgs.ReportScore(500);
        Assert.Equal(500, PlayGamesPlatform.boards[Board]["me"]);

        long rank = 0;
        // GetTotalRank answers through its callback one frame later, with me second behind rival.
        gpgs.GetTotalRank(found => rank = found);
        Host.Frame();                              // the service answers later
        Assert.Equal(2, rank);
        gpgs.PlzShowLeaderboardUI();
        Assert.Equal(new[] { Board }, PlayGamesPlatform.shownLeaderboards);

        // Each Play Games step floats a TextBox clone under the UI object: the user id first, then
        // one line per ranked player.
        var messages = GameObject.FindGameObjectWithTag("UI").GetComponentsInChildren<Text>().Where(t => t.name == "TextBox(Clone)").ToList();
        Assert.Equal(new[] { "Current LocaluserId.Active me", "rivalis 1th ", "meis 2th " }, messages.Select(t => t.text));
        // After 2 s the messages have risen above y 200 and faded; after 5 s in all they are
        // destroyed.
        Host.Run(2f);
        Assert.All(messages, t => Assert.True(t.transform.localPosition.y > 200f && t.color.a < 1f));
        Host.Run(3f);
        Assert.All(messages, t => Assert.False(t));
    }

    [Fact]
    public void Without_sign_in_the_rank_is_unknown_and_the_board_stays_shut_and_an_unlisted_player_is_not_ranked()
    {
        // Without sign-in, the rank callback gets 7777777 and the board is not shown.
        Host.PlayGamesSignInFails = true;
        Lobby();
        var gpgs = GPGSManager.Instance;
        Assert.False(Social.Active.localUser.authenticated);
        long rank = 0;
        gpgs.GetTotalRank(found => rank = found);
        Host.Frame();
        Assert.Equal(7777777, rank);
        gpgs.PlzShowLeaderboardUI();
        Assert.Empty(PlayGamesPlatform.shownLeaderboards);

        // The player is signed in now but has no score on the board, so the rank is 9999999.
        Host.PlayGamesSignInFails = false;
        gpgs.SignIn();
        gpgs.GetTotalRank(found => rank = found);
        Host.Frame();
        Assert.Equal(9999999, rank);
    }

    [Fact]
    public void The_fps_overlay_shows_the_frame_time_and_rate()
    {
        Battle();
        Host.Run(1.5f);
        // At 60 frames per second the label reads 16.7 ms, which is 1000/60 rounded to one
        // decimal.
        Assert.StartsWith("16.7 ms (60 fps)", Assert.Single(GUI.labels));
    }

    [Fact]
    public void Floating_texts_and_trade_slots_bob_up_and_back_down()
    {
        var text = Inactive<textDungdung>("FloatingText").transform;
        var slot = Inactive<TradeItemGroup>("TradeSlot").transform;
        text.gameObject.SetActive(true);
        slot.gameObject.SetActive(true);
        var textY = new List<float>();
        var slotY = new List<float>();
        // 390 frames are sampled so that both the rise and the return are covered.
        for (int frame = 0; frame < 390; frame++)
        {
            Host.Frame();
            textY.Add(text.localPosition.y);
            slotY.Add(slot.localPosition.y);
        }
        RisesAndFalls(textY, 20f);
        RisesAndFalls(slotY, 0.2f);
    }

    /// <summary>
    /// Checks that the peak lies within 95% to 101% of top and that the lowest height after it is
    /// within 2% of zero; top 20 allows a peak of 19 to 20.2 and a floor from -0.4 to 0.4.
    /// </summary>
    static void RisesAndFalls(List<float> heights, float top)
    {
        int peak = heights.IndexOf(heights.Max());
        Assert.InRange(heights[peak], top * 0.95f, top * 1.01f);
        Assert.InRange(heights.Skip(peak).Min(), -top * 0.02f, top * 0.02f);
    }

    /// <summary>
    /// With 600 s per heart: 100 s against a 100 s timer fills one heart, while 100+3×600+250 s
    /// takes 1 heart to 5 and leaves 600-250 = 350; 710 s from 2 of 4 reaches full and drops the 10
    /// spare seconds, leaving 0; 60 s only lowers the timer to 40; negative time changes nothing;
    /// and full hearts end with the timer at 0.
    /// </summary>
    [Theory]
    [InlineData(1, 4, 100, 2400, 4, 0)]
    [InlineData(1, 6, 100, 60, 1, 40)]
    [InlineData(1, 6, 100, 100 + 3 * 600 + 250, 5, 350)]
    [InlineData(3, 4, 100, 100, 4, 0)]
    [InlineData(2, 4, 100, 710, 4, 0)]
    [InlineData(1, 6, 100, -50, 1, 100)]
    [InlineData(4, 4, 300, 100, 4, 0)]
    public void Time_away_refills_hearts_and_leaves_the_rest_on_the_timer(int current, int total, int remainSec, int secondsAway, int hearts, int toGo)
    {
        var manager = Inactive<HeartManager>("HeartManager");
        (manager.iSecPerFillaHeart, manager.iTotalHeartCount, manager.iCurrHeartCount, manager.iRemainSec) = (600, total, current, remainSec);
        manager.ChargeTimeSec(secondsAway);
        Assert.Equal((hearts, toGo), (manager.iCurrHeartCount, manager.iRemainSec));
    }

    [Fact]
    public void Time_away_is_credited_when_the_lobby_loads_and_when_the_game_resumes()
    {
        Directory.CreateDirectory(SaveFolder);
        // The save holds 1 of 6 hearts, 100 s left on the timer and a save time 950 s ago: 100 s
        // gives heart 2, 600 s heart 3, and 250 s leave 350, with the range allowing for seconds
        // that pass while the test runs.
        File.WriteAllText(SavedFile("SaveData"), new JObject { ["iTotalHeartCount"] = 6, ["iCurrHeartCount"] = 1, ["iRemainSec"] = 100,
            ["LastSavedTime"] = DateTime.Now.AddSeconds(-(100 + 600 + 250)) }.ToString());
        var hearts = Lobby().m_HeartManager;
        Assert.Equal(3, hearts.iCurrHeartCount);
        Assert.InRange(hearts.iRemainSec, 346, 349);

        // Pausing saves the hearts; moving the saved time 400 s earlier and resuming credits them,
        // taking about 348 s to reach heart 4 and leaving about 548.
        Host.Pause(true);
        var saved = JObject.Parse(SavedHearts);
        Assert.Equal(3, (int)saved["iCurrHeartCount"]);
        saved["LastSavedTime"] = ((DateTime)saved["LastSavedTime"]).AddSeconds(-400);
        File.WriteAllText(SavedFile("SaveData"), saved.ToString());
        Host.Pause(false);
        Assert.Equal(4, hearts.iCurrHeartCount);
        Assert.InRange(hearts.iRemainSec, 546, 549);
    }
}

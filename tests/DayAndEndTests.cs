/*
 * Drives a battle through its clock and its endings, and checks what the player sees. Tests set
 * the sky angle lightTimeNum or the day counters directly, advance time with Host.Run or
 * Host.Frame, then read text boxes, unit lists and the end display. The endings covered are a
 * return gate, the loss of the survivors, the prince or the player, and the seventh-day win. The
 * last three tests call CallResultDisplay themselves to check the end text and the rank built from
 * reported Play Games scores.
 */
using GooglePlayGames;
using UnityEngine.UI;

public class DayAndEndTests : World
{
    const string Board = GPGSManager.LeaderboardId;

    /// <summary>
    /// True when any text box holds the message, whether or not that box is still active.
    /// </summary>
    static bool Shown(GameManager game, string message) => game.m_TextBox.Any(box => box.GetComponent<Text>().text == message);

    /// <summary>
    /// Counts the return gates that are under the magic root now; zero means no gate has opened
    /// yet.
    /// </summary>
    static int Gates(GameManager game) => game.m_MagicRoot.GetComponentsInChildren<ItemReturnGate>().Length;

    [Fact]
    public void Days_count_score_bring_a_zombie_wave_at_sunset_survivors_and_a_stage_level_at_dawn_and_open_time_gates()
    {
        // After one second of battle the opening crowd is in place: 18 companions and a survival
        // score of 12.
        var game = Battle();
        Host.Run(1f);
        Assert.Equal(18, game.m_CurrCompanionList.Count);
        Assert.Equal(12, game.iSurvivedScore);

        // Jumps the sky angle ahead so that the battle is at night 7.5 s later, instead of waiting
        // out a whole day.
        game.lightTimeNum = 144f;
        Host.Run(7.5f);
        Assert.False(game.bIsDay);
        Assert.True(game.m_Stars.activeSelf);
        Assert.False(game.m_Light.activeSelf);
        Assert.True(Shown(game, "Some zombies in the neighboring village came over here..."));
        // Only zombies parented straight to the enemy root and flagged bCallLively are counted,
        // and exactly five must be there.
        Assert.Equal(5, game.m_EnemyRoot.GetComponentsInChildren<EnemyUnit>().Count(zombie => zombie.transform.parent == game.m_EnemyRoot.transform && zombie.bCallLively));

        Host.Run(3f);
        // A second jump, to 324, carries the sky to dawn, where the stage level rises to 2 and
        // helpers arrive.
        game.lightTimeNum = 324f;
        Host.Run(1f);
        Assert.True(game.bIsDay);
        Assert.Equal(2, game.iStageLv);
        Assert.True(Shown(game, "The people of the next village came to help!"));
        // Arriving helpers are companions placed under the enemy root; three or four of them are
        // expected.
        Assert.InRange(game.m_CurrCompanionList.Count(unit => unit.transform.parent == game.m_EnemyRoot.transform), 3, 4);

        // At 360/126 degrees per second, 27.3 s turns the sky 78 degrees, and the range below
        // accepts 66.3 to 78 of them.
        float angle = game.lightTimeNum;
        Host.Run(27.3f);
        Assert.Equal(0, Gates(game));
        // 360 degrees per 126 s; the stand-in's 0.15 s realtime waits last 10 frames, so its sky turns at 90%.
        Assert.InRange(game.lightTimeNum - angle, 0.85f * 27.3f * 360 / 126, 27.3f * 360 / 126);
        // The gate opens between 27.3 s and 27.5 s after this point, together with its event
        // message.
        Host.Run(0.2f);
        Assert.Equal(1, Gates(game));
        Assert.True(Shown(game, "Event: Time Winding Warp Gate has been opened SomeWhere"));
    }

    [Fact]
    public void Walking_into_a_time_gate_warps_home_saves_the_character_reports_the_score_and_ends_in_the_lobby()
    {
        var game = Battle();
        var player = game.m_PlayerUnit;
        // The gate is opened first and the player is then moved onto it; the 9.5 s run covers the
        // warp and the end screen.
        player.OpenReturnGate();
        player.transform.position = game.m_MagicRoot.GetComponentInChildren<ItemReturnGate>().transform.position;
        Host.Run(9.5f);

        var end = game.UI_EndDisplay;
        Assert.True(end.gameObject.activeSelf);
        Assert.Equal("Your Time is Winded", end.Text_FinalSurvivedDay.text);
        // The warp lifts the player high above the ground, past y 100.
        Assert.True(player.transform.position.y > 100f);
        // The character save must hold the gold as it stands at the end, and the score on the
        // board must match the end screen.
        Assert.Contains("\"iGold\":" + player.iGold, File.ReadAllText(SavedFile("CharSaveData")));
        long reported = PlayGamesPlatform.boards[Board]["player"];
        Assert.True(reported > 0);
        Assert.Equal(reported.ToString(), end.Text_FinalScore.text);
        // With no rival reported in this test, the player ranks first.
        Assert.Equal("Best Rank\n1 st", end.Text_FinalRank.text);

        end.OpenRankPage();
        Assert.Equal(new[] { Board }, PlayGamesPlatform.shownLeaderboards);
        end.CloseThisDisplay();
        // One frame after closing, the GameManager object carries a LobbyManager, and the battle's
        // GameManager has been destroyed, which Unity's overloaded bool reports as false.
        Host.Frame();
        Assert.NotNull(GameObject.Find("GameManager").GetComponent<LobbyManager>());
        Assert.False(game);
    }

    [Fact]
    public void Castle_city_in_korean_holds_the_castle_the_prince_and_five_guards_from_stage_level_4()
    {
        // Korean language and seed 12 make the stage-1 battle repeatable; its stage level starts
        // at 4 and every name list is in Korean.
        Host.Language = SystemLanguage.Korean;
        Random.InitState(12);
        var game = Battle(1);
        Assert.Equal(4, game.iStageLv);
        Assert.Equal("Castle(Clone)", game.GetComponent<MapGenerator>().m_EnvUnitsMemory[0].name);
        var gateUnits = game.m_CurrCompanionList.Where(unit => unit.transform.parent == game.m_EnemyRoot.transform).ToList();
        // Six units sit under the enemy root: the prince with iNum 1, who is not a hero, and five
        // guards whose iNum lies from 2 to 17.
        Assert.Equal(6, gateUnits.Count);
        Assert.False(Assert.Single(gateUnits, unit => unit.strName == "왕자" && unit.iNum == 1).bIsHero);
        Assert.All(gateUnits.Where(unit => unit.iNum != 1), unit => Assert.InRange(unit.iNum, 2, 17));
        Assert.Equal("좀비", game.m_EnemyList[0].strName);
        Assert.Equal("포션(HP)", game.m_ItemList[0].strName);
        Assert.Equal("검의땅", game.m_SkillList[0].strName);
    }

    [Theory]
    [InlineData(0, "Mission Failed. You Lost All Survivors... ")]
    [InlineData(1, "You Lost the Prince...You Failed")]
    [InlineData(2, null)]
    public void Losing_the_survivors_the_prince_or_the_player_ends_the_game_and_clears_the_character(int loss, string message)
    {
        // Case 1 needs the prince, so it starts the stage-1 battle that holds one; the other cases
        // use stage 0.
        var game = Battle(loss == 1 ? 1 : 0);
        // A character save is written first, so its absence afterwards shows that the loss deleted
        // it.
        File.WriteAllText(SavedFile("CharSaveData"), "{}");
        // Damage of 999999 kills outright: case 0 kills every companion but the player, case 1 the
        // prince, case 2 the player.
        if (loss == 0)
            foreach (var unit in game.m_CurrCompanionList.Where(unit => !unit.bIsPlayerSelf).ToList()) unit.DMGReciever(999999, false);
        else if (loss == 1)
            game.m_CurrCompanionList.Single(unit => unit.strName == "Prince").DMGReciever(999999, false);
        else
            game.m_PlayerUnit.DMGReciever(999999, false);
        Host.Run(8.5f);

        // Case 2 passes null and skips the message check, because a player death is expected to
        // show none of its own.
        if (message != null) Assert.True(Shown(game, message));
        Assert.True(game.UI_EndDisplay.gameObject.activeSelf);
        Assert.Equal("You died futilely", game.UI_EndDisplay.Text_FinalSurvivedDay.text);
        Assert.False(File.Exists(SavedFile("CharSaveData")));
    }

    [Fact]
    public void After_seven_days_the_army_comes_and_the_game_is_won_only_once_no_zombie_is_left()
    {
        var game = Battle();
        // Day 6 hour 16 runs for a second first; then day 7 hour 17 is set, and the next second
        // brings the army.
        game.iRealDay = 6; game.iDay = 6; game.iHour = 16;
        Host.Run(1f);
        game.iDay = 7; game.iHour = 17;
        int units = game.m_CurrCompanionList.Count;
        Host.Run(1f);
        Assert.True(game.bLastMode);
        Assert.True(Shown(game, "Finally, a mighty army of the kingdom came to save the village. You did it!"));
        // The army adds exactly 15 companions while zombies remain, so the win is not shown yet.
        Assert.Equal(units + 15, game.m_CurrCompanionList.Count);
        Assert.NotEmpty(game.m_CurrEnemyList);
        Assert.False(Shown(game, "Win! You Deafeated All Zombies And Saved the World!"));

        // The last companion in the list is credited with each kill below; zombies are killed
        // every frame, for up to 180 frames, until the win message appears.
        var hero = game.m_CurrCompanionList.Last();
        for (int frame = 0; frame < 180 && !Shown(game, "Win! You Deafeated All Zombies And Saved the World!"); frame++)
        {
            foreach (var zombie in game.m_CurrEnemyList.ToList()) zombie.DMGReciever(999999, false, false, hero, 1);
            Host.Frame();
        }
        // This is the score before the bonus; the 11.2 s run takes the game to the end screen.
        int score = game.iSurvivedScore;
        Host.Run(11.2f);

        var end = game.UI_EndDisplay;
        Assert.True(end.gameObject.activeSelf);
        Assert.Equal("Mission Completed", end.Text_FinalSurvivedDay.text);
        Assert.True(end.Text_Win.gameObject.activeSelf);
        // The win adds 100000 to 101000 to the score, stage progress 1 is saved, and the character
        // save is kept.
        Assert.InRange(int.Parse(end.Text_FinalScore.text), score + 100000, score + 101000);
        Assert.Equal(1, BGMManager.iFinalStage);
        Assert.Equal("{\"iFinalStage\":1}", File.ReadAllText(SavedFile("SaveStageData")));
        Assert.True(File.Exists(SavedFile("CharSaveData")));

        // 600 more frames of kills must not pay the win bonus again, so the score stays in the
        // same range.
        for (int frame = 0; frame < 600; frame++)
        {
            foreach (var zombie in game.m_CurrEnemyList.ToList()) zombie.DMGReciever(999999, false, false, hero, 1);
            Host.Frame();
        }
        Assert.InRange(game.iSurvivedScore, score + 100000, score + 101000);
    }

    [Fact]
    public void The_end_screen_puts_the_return_home_before_a_win_and_counts_days_from_the_first()
    {
        var game = Battle();
        var end = game.UI_EndDisplay;
        // With both flags set, the return-home text is chosen over the win text.
        end.bIsReturnHome = end.bIsWin = true;
        game.CallResultDisplay();
        Assert.Equal("Your Time is Winded", end.Text_FinalSurvivedDay.text);

        // The display is hidden and both flags are cleared before the second call, which then
        // shows the plain day count.
        end.gameObject.SetActive(false);
        end.bIsReturnHome = end.bIsWin = false;
        game.iRealDay = 1;
        game.CallResultDisplay();
        // iRealDay 1 shows as 1 days Passed; the pattern allows either a space or none before
        // days.
        Assert.Matches("^1 ?days Passed$", end.Text_FinalSurvivedDay.text);
    }

    [Fact]
    public void The_end_screen_shows_the_players_place_among_the_reported_scores()
    {
        var game = Battle();
        // rivals numbers every reported rival across calls, so each one gets a new name and a
        // score of 1000 plus its number.
        int rivals = 0;
        // Reports better rival scores, shows the end screen as the player, and returns the rank
        // text 0.2 s later, after the service has answered.
        string RankWith(int better)
        {
            for (int i = 0; i < better; i++)
            {
                Host.PlayGamesPlayer = "rival" + rivals++;
                Social.Active.ReportScore(1000 + rivals, Board, ok => { });
            }
            Host.PlayGamesPlayer = "player";
            game.UI_EndDisplay.gameObject.SetActive(false);
            game.CallResultDisplay();
            Host.Run(0.2f);
            return game.UI_EndDisplay.Text_FinalRank.text;
        }

        // Ranks follow the total of rivals so far: 0, 1, 2 and 3 give 1st to 4th, 9999 give
        // 10000th, and the 10000th rival pushes the player to Not Ranked.
        Assert.Equal("Best Rank\n1 st", RankWith(0));
        Assert.Equal("Best Rank\n2 nd", RankWith(1));
        Assert.Equal("Best Rank\n3 rd", RankWith(1));
        Assert.Equal("Best Rank\n4 th", RankWith(1));
        Assert.Equal("Best Rank\n10000 th", RankWith(9996));
        Assert.Equal("Not\nRanked", RankWith(1));
    }

    [Fact]
    public void The_end_screen_shows_a_rank_error_when_play_games_sign_in_failed()
    {
        // With sign-in failing, the rank shows an error and no score reaches any board.
        Host.PlayGamesSignInFails = true;
        var game = Battle();
        game.CallResultDisplay();
        Host.Run(0.2f);
        Assert.Equal("Rank\nError", game.UI_EndDisplay.Text_FinalRank.text);
        Assert.Empty(PlayGamesPlatform.boards);
    }
}

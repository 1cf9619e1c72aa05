/*
 * Exercises the player's systems inside a battle: levelling and perk windows, items from sacks and
 * the pocket, the three skills, trading with merchants, the stat window and the pause menu.
 * Helpers kill a zombie under a fixed seed to get a sack, move the player and let 0.05 s pass so
 * contact logic runs, and wait until a merchant is old enough to trade. Tests read results back
 * from player fields, active text boxes and Time.timeScale, which perk windows, the stat window
 * and the menu lower and then restore.
 */
using UnityEngine.UI;

public class PlayerSystemsTests : World
{
    /// <summary>
    /// Unlike a plain text match, only a text box that is still active counts.
    /// </summary>
    static bool Said(GameManager game, string message) =>
        game.m_TextBox.Any(box => box.activeSelf && box.GetComponent<Text>().text == message);

    /// <summary>
    /// Looks an item up by iNum, which need not match its index in the list.
    /// </summary>
    static UnitItem Item(GameManager game, int number) => game.m_ItemList.First(item => item.iNum == number);

    static UnitLvUpDisplay[] Windows(PlayerUnit player) => player.m_UIRootCanvas.GetComponentsInChildren<UnitLvUpDisplay>();

    static int Stats(PlayerUnit p) => p.iSTR + p.iCON + p.iDEX + p.iINT + p.iWIS;

    // A zombie killed by the player drops its sack (the seed decides the drop and what it holds).
    static ItemSack DroppedSack(GameManager game, int seed)
    {
        var zombie = game.m_CurrEnemyList[0];
        // The seed is set just before the kill, so the same sack and contents drop every run; seed
        // 63 gives a potion and seed 1 gold in the tests below.
        Random.InitState(seed);
        zombie.DMGReciever(999999, false, true, game.m_PlayerUnit, 1f);
        Host.Run(0.1f);
        Assert.True(zombie.m_ItemSack.gameObject.activeSelf);
        return zombie.m_ItemSack;
    }

    static void WalkTo(PlayerUnit player, Vector3 position)
    {
        // Teleports the player and lets 0.05 s run so that pickups and trade ranges react.
        player.transform.position = position;
        Host.Run(0.05f);
    }

    // A survivor old enough to trade (a new unit refuses to trade for its first 2 s).
    static PlayerUnit Merchant(GameManager game)
    {
        Host.Run(2.1f);
        // The first companion of class 5 that is not the player.
        return game.m_CurrCompanionList.First(unit => !unit.bIsPlayerSelf && unit.iClass == 5);
    }

    // ---- level up

    [Fact]
    public void Killing_a_zombie_with_enough_exp_levels_up_and_opens_a_perk_window_whose_stat_perk_raises_a_stat()
    {
        var game = Battle();
        var player = game.m_PlayerUnit;
        // 400 exp plus the kill's exp crosses the 500 needed for level 2, which also lifts basic
        // damage from 10 to 11.
        player.iExp = 400;
        game.m_CurrEnemyList[0].DMGReciever(999999, false, true, player, 1f);

        Assert.Equal((2, 11), (player.iCurrLevel, player.iBasicDMG));
        Assert.True(Said(game, "Level Up!"));
        var window = Assert.Single(Windows(player));
        Assert.All(window.m_PerkSlots, slot => Assert.True(slot.gameObject.activeSelf && slot.Text_PerkDes.text.Length > 0));
        // The perk window slows time to 0.3 and sets the global pause until a perk is picked.
        Assert.Equal((0.3f, true), (Time.timeScale, game.bIsGlobalPaused));

        // A type-1 perk raises the five stats by its iStatUpCount in total; picking it restores
        // time, and the window is gone 0.2 s later.
        var perk = window.m_PerkSlots.First(slot => slot.iType == 1);
        int stats = Stats(player);
        perk.SelectThisPerk();
        Assert.Equal(stats + perk.iStatUpCount, Stats(player));
        Assert.Equal((1f, false), (Time.timeScale, game.bIsGlobalPaused));
        Host.Run(0.2f);
        Assert.False(window);
    }

    [Fact]
    public void LevelDecider_turns_exp_into_levels_by_the_table_and_opens_one_window_keeping_the_other_levels_pending()
    {
        var player = Battle().m_PlayerUnit;
        // Each case raises exp further: 499 stays at level 1, 500 is 2, 1999 is 3, 2000 is 4 and
        // 245760000 is 24. Each call that gains levels opens one window, so the jump from 4 to 24
        // opens the fourth window and leaves 19 levels pending.
        foreach (var (exp, level, pending, windows) in new[] { (499, 1, 0, 0), (500, 2, 0, 1), (1999, 3, 0, 2), (2000, 4, 0, 3), (245760000, 24, 19, 4) })
        {
            Assert.Equal(level, player.LevelDecider(exp, false));
            Assert.Equal((level, pending, windows), (player.iCurrLevel, player.iLvUpWindownCount, Windows(player).Length));
        }
        // Basic damage gains one per level: 10 at level 1, plus 23.
        Assert.Equal(10 + 23, player.iBasicDMG);
    }

    [Fact]
    public void Pending_levels_open_one_window_after_another_and_sword_perks_add_a_sword_or_improve_an_owned_one()
    {
        var game = Battle();
        var player = game.m_PlayerUnit;
        // 1000 exp gives two levels, so one window opens and one level waits.
        player.LevelDecider(1000, false);

        // Sword 5 is new and is added; sword 0 is already owned, so its added damage rises by one
        // and it is added again, giving 0, 5, 0.
        foreach (int sword in new[] { 5, 0 })
        {
            var perk = Assert.Single(Windows(player)).m_PerkSlots[0];
            perk.iType = 2;
            perk.iSwordNum = sword;
            int damage = game.m_SwordList[sword].iAddedDMG;
            perk.SelectThisPerk();
            Assert.Equal(sword == 0 ? damage + 1 : damage, game.m_SwordList[sword].iAddedDMG);
            // The 0.2 s run lets the closed window go and the pending level open its own window.
            Host.Run(0.2f);
        }
        Assert.Equal(new List<int> { 0, 5, 0 }, game.iPlayerOwnSwordGroup);
        Assert.Empty(Windows(player));
        Assert.Equal((1f, false), (Time.timeScale, game.bIsGlobalPaused));
    }

    // ---- items

    [Fact]
    public void The_player_picks_a_potion_from_a_sack_into_the_pocket_and_drinking_it_heals()
    {
        var game = Battle();
        var player = game.m_PlayerUnit;
        // Seed 63 drops a potion sack, and HP is lowered to 100 so that the heal shows.
        var sack = DroppedSack(game, 63);
        player.iCurrHP = 100;

        WalkTo(player, sack.transform.position);
        // The potion goes to the second pocket slot, with its name and pink icon on item button 2.
        Assert.Equal(("Potion(HP)", "Potion(HP)"), (player.m_PocketItemList[1].strName, player.Text_Item2.text));
        Assert.Equal("PotionPink", player.m_Item2.GetComponent<Image>().sprite.name);
        Assert.True(Said(game, "You Got a Potion(HP)"));
        Host.Run(0.2f);
        Assert.False(sack);

        player.UseItem(2);
        // Drinking adds 80 HP; then the slot empties and its button hides.
        Assert.Equal(180, player.iCurrHP);
        Assert.True(Said(game, "HP potion has been used\n   HP +80"));
        Assert.Single(player.m_PocketItemList);
        Assert.False(player.m_Item2.activeSelf);
        Assert.Equal("", player.Text_Item2.text);
    }

    [Fact]
    public void A_gold_sack_pays_gold_and_goes()
    {
        var game = Battle();
        var player = game.m_PlayerUnit;
        var sack = DroppedSack(game, 1);
        int gold = player.iGold;

        WalkTo(player, sack.transform.position);
        // The gold sack pays 20 to 399, and the pocket is unchanged.
        Assert.InRange(player.iGold - gold, 20, 399);
        Assert.True(Said(game, " Gold +" + (player.iGold - gold)));
        Assert.Single(player.m_PocketItemList);
        Host.Run(0.2f);
        Assert.False(sack);
    }

    [Fact]
    public void A_full_pocket_leaves_the_sack_on_the_ground_until_an_item_is_used()
    {
        var game = Battle();
        var player = game.m_PlayerUnit;
        var sack = DroppedSack(game, 63);
        // A second item fills the two-slot pocket, so the sack stays on the ground.
        player.m_PocketItemList.Add(Item(game, 40));

        WalkTo(player, sack.transform.position);
        Assert.True(Said(game, "Inventory is Full"));
        Host.Run(0.2f);
        Assert.True(sack);
        Assert.Equal(2, player.m_PocketItemList.Count);

        // Using the first item frees a slot, and the Sword moves to the front; walking away and
        // back triggers the pickup again.
        player.UseItem(1);
        WalkTo(player, Vector3.zero);
        WalkTo(player, sack.transform.position);
        Assert.Equal(new[] { "Sword", "Potion(HP)" }, player.m_PocketItemList.Select(item => item.strName));
    }

    [Fact]
    public void Each_item_used_does_its_own_thing_and_gems_are_dropped()
    {
        var game = Battle();
        var player = game.m_PlayerUnit;
        int units = game.m_CurrCompanionList.Count + game.m_CurrEnemyList.Count;

        // Item codes act directly: 2 sets walk speed to 99, and 3 adds 100 MP.
        player.DoItemFunction(2);
        Assert.Equal(99f, player.fPlayerWalkSPD, 3);
        player.iCurrMP = 200;
        player.DoItemFunction(3);
        Assert.Equal(300, player.iCurrMP);

        // Codes 20 and 21 together add two units across the companion and enemy lists; the newest
        // companion stands at (0, 0, 15).
        player.DoItemFunction(20);
        player.DoItemFunction(21);
        Host.Run(0.1f);
        Assert.Equal(units + 2, game.m_CurrCompanionList.Count + game.m_CurrEnemyList.Count);
        Assert.Equal(new Vector3(0, 0, 15), game.m_CurrCompanionList.Last().transform.position);

        // Code 12 gives D.Breaker at skill level 1 with 400 max SP; codes 4 and 5 then place a
        // return gate at z 50 and a black hole at z 20.
        player.DoItemFunction(12);
        Assert.Equal(("D.Breaker", 1, 400), (player.m_CurrSkill.strName, player.m_CurrSkill.iCurrSkillLevel, player.iMaxSP));
        Assert.Equal("skill-icons_78", player.m_SkillBTNImage.sprite.name);

        player.DoItemFunction(4);
        player.DoItemFunction(5);
        Assert.Equal(new Vector3(0, 0, 50), game.m_MagicRoot.GetComponentInChildren<ItemReturnGate>().transform.position);
        Assert.Equal(new Vector3(0, 0, 20), game.m_MagicRoot.GetComponentInChildren<SkillBlackHole>().transform.position);

        // Codes 41 and 40 together bring exp to 1000 and level 3; code 30 shows the dropped
        // message.
        player.DoItemFunction(41);
        player.DoItemFunction(40);
        Assert.Equal((1000, 3), (player.iExp, player.iCurrLevel));
        player.DoItemFunction(30);
        Assert.True(Said(game, "the Item Has Been Droped"));
    }

    // ---- skills

    [Fact]
    public void Sword_Land_costs_its_SP_slows_zombies_inside_its_gate_fires_swords_at_them_and_shows_the_countdown()
    {
        var game = Battle();
        var player = game.m_PlayerUnit;
        // Code 10 gives Sword Land, whose cast takes SP from 300 to 0 here.
        player.DoItemFunction(10);
        player.iCurrSP = 300;
        var zombies = game.m_CurrEnemyList.Take(3).ToList();
        float speed = zombies[0].fVelocity;

        player.UseSkill();
        Assert.Equal(0, player.iCurrSP);
        Assert.True(Said(game, "Casted: Unlimited Sword Land"));
        // The slow gate is 80 by 80, and three zombies are placed inside it.
        Assert.Equal(new Vector3(80, 80, 1), game.m_MagicRoot.GetComponentInChildren<ItemSlowGate>().transform.localScale);
        for (int i = 0; i < 3; i++) zombies[i].transform.position = new Vector3(10, 0, 10 + 5 * i);
        Host.Run(1.5f);
        // Inside the gate, zombie speed falls to a fifth; leaving it brings the speed back within
        // 0.05 s.
        Assert.Equal(speed * 0.2f, zombies[0].fVelocity, 4);
        Assert.Contains(game.m_ProjectileList, sword => sword.bIsSummonedBySkill);
        Assert.Equal("18", player.Text_RemainTime.text);

        zombies[0].transform.position = new Vector3(-200, 0, -200);
        Host.Run(0.05f);
        Assert.Equal(speed, zombies[0].fVelocity, 4);
    }

    [Fact]
    public void A_skill_is_refused_without_enough_SP_and_while_another_runs_and_Aviation_lifts_the_player()
    {
        var game = Battle();
        var player = game.m_PlayerUnit;
        // Code 11 gives Aviation, which costs 250 SP: 249 is refused, and 500 leaves 250.
        player.DoItemFunction(11);
        player.iCurrSP = 249;
        player.UseSkill();
        Assert.Equal(249, player.iCurrSP);
        Assert.False(player.bIsSKillingNow);

        player.iCurrSP = 500;
        player.UseSkill();
        Host.Run(2f);
        // After 2 s the player is at height 20 and the sky dome is scaled to 28.
        Assert.Equal(20f, player.transform.position.y, 2);
        Assert.Equal(28f, game.m_SkyDome.transform.localScale.x, 2);
        // While this skill runs, a second cast is refused with a message and SP stays at 250.
        player.UseSkill();
        Assert.Equal(250, player.iCurrSP);
        Assert.True(Said(game, "Plz Wait until the summoned skill will be ended"));
    }

    [Fact]
    public void Dimension_Breaker_opens_a_hole_ahead_that_a_zombie_falls_into_and_the_skill_is_free_again_after_20_seconds()
    {
        var game = Battle();
        var player = game.m_PlayerUnit;
        player.DoItemFunction(12);
        player.iCurrSP = 400;
        var zombie = game.m_CurrEnemyList[0];

        player.UseSkill();
        var hole = game.m_MagicRoot.GetComponentInChildren<SkillBlackHole>().transform;
        // The hole opens at (0, 0, 12) with scale 20.
        Assert.Equal((new Vector3(0, 0, 12), new Vector3(20, 20, 1)), (hole.position, hole.localScale));
        zombie.transform.position = new Vector3(0, 0, 12);
        Host.Run(2f);
        // A zombie placed in the hole sinks below -20 within 2 s, dies and leaves the enemy list.
        Assert.True(zombie.transform.position.y < -20);
        Assert.Equal(0, zombie.iCurrHP);
        Assert.DoesNotContain(zombie, game.m_CurrEnemyList);

        // 20.1 s after the cast, the countdown is hidden and another skill may be cast.
        Host.Run(18.1f);
        Assert.False(player.Text_RemainTime.gameObject.activeSelf);
        Assert.False(player.bIsSKillingNow);
    }

    // ---- trade

    [Fact]
    public void Meeting_a_merchant_lets_the_player_buy_its_item_and_sell_its_pocket_items_which_the_merchant_uses()
    {
        var game = Battle();
        var player = game.m_PlayerUnit;
        // The merchant carries one ware; the player's first slot gets the Sword (item 40), and the
        // player gets 1000 gold.
        var merchant = Merchant(game);
        var wares = merchant.m_PocketItemList[0];
        player.m_PocketItemList[0] = Item(game, 40);
        player.iGold = 1000;

        // Within 3 units of the player the trade UI opens: sell slots list the merchant's ware,
        // and buy slots list the player's Sword.
        merchant.transform.position = new Vector3(0, 0, 3);
        Host.Run(0.05f);
        Assert.True(merchant.m_TradeUI.activeSelf);
        var forSale = merchant.m_SellItems[0];
        Assert.Equal((wares.strName, forSale.iRealPrice.ToString()), (forSale.Text_ItemName.text, forSale.Text_Price.text));
        Assert.Equal("Sword", merchant.m_BuyItems[0].Text_ItemName.text);

        // Buying pays iRealPrice, appends the ware to the pocket, empties the merchant and hides
        // the sold slot; the ware then shows as the player's second buy entry.
        merchant.BuyItem(merchant);
        Assert.Equal(1000 - forSale.iRealPrice, player.iGold);
        Assert.Equal(new[] { Item(game, 40), wares }, player.m_PocketItemList);
        Assert.Empty(merchant.m_PocketItemList);
        Assert.False(forSale.gameObject.activeSelf);
        Assert.Equal(wares.strName, merchant.m_BuyItems[1].Text_ItemName.text);

        // Selling the first entry pays its price and shifts the remaining entry, with its price,
        // into slot 0.
        int gold = player.iGold, price = merchant.m_BuyItems[0].iRealPrice, secondPrice = merchant.m_BuyItems[1].iRealPrice;
        merchant.SellItem1(merchant);
        Assert.Equal(gold + price, player.iGold);
        Assert.Equal(new[] { wares }, player.m_PocketItemList);
        Assert.Equal((wares.strName, secondPrice), (merchant.m_BuyItems[0].Text_ItemName.text, merchant.m_BuyItems[0].iRealPrice));
        Assert.False(merchant.m_BuyItems[1].gameObject.activeSelf);
        // Within 0.8 s the merchant uses the Sword it bought and reaches exp 900 and level 2.
        Host.Run(0.8f);
        Assert.Equal((900, 2), (merchant.iExp, merchant.iCurrLevel));

        // Moving 50 units away closes the trade UI.
        merchant.transform.position = new Vector3(50, 0, 50);
        Host.Run(0.05f);
        Assert.False(merchant.m_TradeUI.activeSelf);

        // Back with a Shield, it is offered at a price of its own; sold, its slot is left empty.
        player.m_PocketItemList[0] = Item(game, 41);
        merchant.transform.position = new Vector3(0, 0, 3);
        Host.Run(0.05f);
        Assert.Equal("Shield", merchant.m_BuyItems[0].Text_ItemName.text);
        // The Shield's price falls between 96 and 143.
        Assert.InRange(merchant.m_BuyItems[0].iRealPrice, 96, 143);
        merchant.SellItem1(merchant);
        Assert.Empty(player.m_PocketItemList);
        // The emptied slot holds no item and a price of 0.
        Assert.Equal((null, 0), (merchant.m_BuyItems[0].m_UnitItem, merchant.m_BuyItems[0].iRealPrice));
    }

    [Theory]
    [InlineData(5, false, false, 0.4f, 1.3f)]
    [InlineData(1, false, false, 1.1f, 1.4f)]
    [InlineData(5, true, false, 0.8f, 1.2f)]
    [InlineData(1, true, false, 1f, 1.5f)]
    [InlineData(5, true, true, 0.3f, 0.5f)]
    public void Prices_depend_on_the_merchant_class_the_side_and_whether_the_merchant_has_the_item(int merchantClass, bool merchantBuys, bool merchantHasIt, float low, float high)
    {
        var game = Battle();
        var merchant = game.m_CurrCompanionList.First(unit => !unit.bIsPlayerSelf);
        var item = Item(game, 4);
        merchant.iClass = merchantClass;
        merchant.m_PocketItemList[0] = merchantHasIt ? item : Item(game, 1);
        game.m_PlayerUnit.m_PocketItemList[0] = item;
        var slot = merchantBuys ? merchant.m_BuyItems[0] : merchant.m_SellItems[0];

        // Takes 300 samples of the random price; the slot is reset each time, and the buying slot
        // starts with no item.
        var prices = Enumerable.Range(0, 300).Select(_ =>
        {
            slot.iRealPrice = 0;
            slot.m_UnitItem = merchantBuys ? null : item;
            slot.GetItemInfo();
            return slot.iRealPrice;
        }).ToList();
        // The bounds are multiples of 400: for class 5 selling, 0.4 and 1.3 give 160 to 520 with a
        // tenth of 36, so the cheapest sample must fall in 160 to 196 and the dearest in 484 to
        // 520.
        int min = (int)Math.Round(low * 400), max = (int)Math.Round(high * 400), tenth = (max - min) / 10;
        Assert.InRange(prices.Min(), min, min + tenth);
        Assert.InRange(prices.Max(), max - tenth, max);
    }

    [Fact]
    public void Buying_is_refused_with_too_little_gold_or_a_full_pocket()
    {
        var game = Battle();
        var player = game.m_PlayerUnit;
        var merchant = Merchant(game);
        merchant.CallTradeUI();
        int price = merchant.m_SellItems[0].iRealPrice;
        // One gold short: the purchase is refused with a message, and the gold and the one pocket
        // item are unchanged.
        player.iGold = price - 1;

        merchant.BuyItem(merchant);
        Assert.True(Said(game, "Not Enough Gold"));
        Assert.Equal((price - 1, 1), (player.iGold, player.m_PocketItemList.Count));

        player.iGold = 10000;
        // A second item fills the pocket, so the purchase is refused even though gold suffices,
        // and the merchant keeps its item.
        player.m_PocketItemList.Add(Item(game, 1));
        merchant.BuyItem(merchant);
        Assert.True(Said(game, "Pocket is Full.."));
        Assert.Equal((10000, 2, 1), (player.iGold, player.m_PocketItemList.Count, merchant.m_PocketItemList.Count));
    }

    // ---- stat window and pause menu

    [Fact]
    public void The_stat_window_shows_the_details_and_owned_swords_with_counts_while_the_game_nearly_stops()
    {
        var game = Battle();
        var player = game.m_PlayerUnit;
        // The sword group becomes 0, 3, 3.
        game.iPlayerOwnSwordGroup.AddRange(new[] { 3, 3 });

        player.OpenStatWindownBTN();
        Host.Run(0.05f);
        // The stat window slows time to 0.02 and hides the skill button and the joystick.
        Assert.Equal((0.02f, true), (Time.timeScale, game.bIsGlobalPaused));
        Assert.False(player.m_SkillBTN.gameObject.activeSelf || player.m_JoystickCanvas.activeSelf);
        Assert.Equal(new[] { "Level.1", "0/ 500", "200/ 200", "300/ 300", "55", "10", "5", "6days left" },
            new[] { player.Text_LevelDetail, player.Text_ExpDetail, player.Text_HPDetail, player.Text_MPDetail, player.Text_SPDDetail,
                player.Text_BaseDMGDetail, player.Text_STRDetail, player.Text_RemainDayDetail }.Select(text => text.text));
        var window = player.m_StatWindow;
        // Of the 14 sword icons only 0 and 3 show, with counts 1 and 2.
        Assert.Equal(new[] { 0, 3 }, Enumerable.Range(0, 14).Where(i => window.m_Swords[i].activeSelf));
        Assert.Equal(("1", "2"), (window.m_SwordCountText[0].text, window.m_SwordCountText[3].text));

        player.CloseStatWindowBTN();
        Assert.Equal((1f, false), (Time.timeScale, game.bIsGlobalPaused));
        Assert.True(player.m_SkillBTN.gameObject.activeSelf && player.m_JoystickCanvas.activeSelf);
        Assert.False(window.gameObject.activeSelf);
        // Reopening still counts sword 3 twice, not more.
        player.OpenStatWindownBTN();
        Assert.Equal("2", window.m_SwordCountText[3].text);
    }

    [Fact]
    public void Escape_opens_the_pause_menu_whose_buttons_toggle_music_and_sound_close_it_and_exit()
    {
        var game = Battle();
        var menu = game.m_UIMenuPopUp;
        var bgm = BGMManager.Instance;
        Host.TapKey(KeyCode.Escape);
        Host.Run(0.05f);
        Assert.True(menu.gameObject.activeSelf);
        // The menu stops time entirely, and its sliders show music and sound as on with a value of
        // 1.
        Assert.Equal((0f, true), (Time.timeScale, game.bIsGlobalPaused));
        Assert.Equal((1f, 1f), (menu.m_MusicSlider.value, menu.m_SoundSlider.value));

        // Music off deactivates the battle track on source 3; with sound also off, closing the
        // menu plays nothing on source 1.
        menu.MusicToggleBTN();
        Assert.False(BGMManager.bMusicOn || bgm.m_AudioSources[3].gameObject.activeSelf);
        menu.SoundToggleBTN();
        int plays = bgm.m_SoundSources[1].plays;
        menu.CloseMenuBTN();
        Assert.Equal(plays, bgm.m_SoundSources[1].plays);
        Assert.False(menu.gameObject.activeSelf);
        Assert.Equal((1f, false), (Time.timeScale, game.bIsGlobalPaused));

        // A character save is written before each exit, so that both exits can be shown to delete
        // it.
        Directory.CreateDirectory(SaveFolder);
        File.WriteAllText(SavedFile("CharSaveData"), "{}");
        Host.TapKey(KeyCode.Escape);
        Host.Run(0.05f);
        // Reopened, the menu's sliders read 0 for both switched-off channels.
        Assert.Equal((0f, 0f), (menu.m_MusicSlider.value, menu.m_SoundSlider.value));
        // Exit to title shows the end display and restores time scale 1.
        menu.ExitToTitle();
        Assert.True(game.UI_EndDisplay.gameObject.activeSelf);
        Assert.False(File.Exists(SavedFile("CharSaveData")));
        Assert.Equal(1f, Time.timeScale);

        File.WriteAllText(SavedFile("CharSaveData"), "{}");
        menu.ExitGame();
        Assert.True(Host.QuitRequested);
        Assert.False(File.Exists(SavedFile("CharSaveData")));
    }
}

/*
 * Drives combat in the battle scene through the Host helpers (touches, joysticks, single frames
 * and timed runs) and checks the sword attack, auto attack and the shoot button, moving and
 * jumping, zombie kinds, and survivors and guards. Each test starts from Quiet(), so only the
 * player, one far survivor and the units a test spawns can act. Zombie and Survivor spawn under
 * the enemy root and run 0.05 s, so each unit's start-up has run before the test reads or changes
 * it. Numbers gathers the texts of a zombie's visible floating boxes, where damage and exp are
 * shown.
 */
using MagicalFX;
using UnityEngine.UI;

public class CombatTests : World
{
    /// <summary>The battle scene with its town's units cleared: the player and one survivor far off (so the game is not lost).</summary>
    static GameManager Quiet()
    {
        var game = Battle();
        // Clearing the map generator's world and the enemy list, and keeping only the player among
        // companions, leaves no town unit to fight or get in the way.
        game.GetComponent<MapGenerator>().ClearWorld();
        game.m_CurrEnemyList.Clear();
        game.m_CurrCompanionList.RemoveAll(unit => !unit.bIsPlayerSelf);
        game.SummonCivil(game.m_EnemyRoot.transform, new Vector3(-300, 0, -300), false);
        // One short run lets the removals and the new survivor settle before the test starts.
        Host.Run(0.05f);
        return game;
    }

    static EnemyUnit Zombie(GameManager game, Vector3 at, string model = null, bool elite = false, bool mother = false)
    {
        EnemyUnit zombie = game.SummonMonster(game.m_EnemyRoot.transform, at, false, true);
        zombie.bIsElite = elite;
        zombie.bIsMotherZombie = mother;
        if (model != null) zombie.strPrefabName = model;
        // Elite, mother and model are set before this run, so start-up, which the zombie-kind test
        // shows scaling health, damage, name and size, reads the new values.
        Host.Run(0.05f);
        return zombie;
    }

    static PlayerUnit Survivor(GameManager game, Vector3 at, int atkType)
    {
        PlayerUnit unit = game.SummonCivil(game.m_EnemyRoot.transform, at, true);
        unit.iATKType = atkType;
        Host.Run(0.05f);
        return unit;
    }

    /// <summary>
    /// Only active boxes count, so texts hidden since earlier hits are left out.
    /// </summary>
    static List<string> Numbers(EnemyUnit zombie) =>
        zombie.m_TextBoxs.Where(box => box.activeSelf).Select(box => box.GetComponent<Text>().text).ToList();

    // ---- sword attack

    [Fact]
    public void Touching_a_zombie_rains_owned_swords_on_it_for_MP_and_a_hit_wounds_body_and_unit_and_charges_SP()
    {
        var game = Quiet();
        var player = game.m_PlayerUnit;
        // Owning only sword 5 makes every summoned sword a Sword5 clone and fixes the mana cost
        // checked below.
        game.iPlayerOwnSwordGroup = new List<int> { 5 };
        var zombie = Zombie(game, new Vector3(0, 0, 20));
        int hp = zombie.iCurrHP;

        // A touch that begins, lasts one frame and lifts is a tap; the zombie 20 ahead is expected
        // to be hit by it.
        Host.Touch(new Vector2(960, 406), TouchPhase.Began);
        Host.Frame();
        Host.LiftTouch();
        Host.Run(0.5f);

        // Mana is 300, less 2 for the tap, less (6 - 2) per sword, 6 being sword 5's mana here:
        // with 10 swords that would leave 258.
        Assert.Equal(300 - 2 - game.iSwordCount * (6 - 2), player.iCurrMP);
        Assert.All(game.m_ProjectileList, sword => Assert.Equal("Sword5(Clone)", sword.name));
        // Assert.Single needs exactly one visible number ending in "!" and one without, so each
        // kind of hit must occur once.
        string body = Assert.Single(Numbers(zombie), text => text.EndsWith("!"));
        string unit = Assert.Single(Numbers(zombie), text => !text.EndsWith("!"));
        // Body damage is 18 times 14 to 16 (252 to 305 inclusive), unit damage 18 times 2 to 3 (36
        // to 54).
        Assert.InRange(int.Parse(body.Trim(' ', '!')), 18 * 14, 18 * 17 - 1);
        Assert.InRange(int.Parse(unit), 18 * 2, 18 * 3);
        // Health drops by exactly the two shown numbers, so no further hit is expected within the
        // half second.
        Assert.Equal(hp - int.Parse(body.Trim(' ', '!')) - int.Parse(unit), zombie.iCurrHP);
        // SP starts at 10 and the hit adds one.
        Assert.Equal(10 + 1, player.iCurrSP);
        // One sword stays in the zombie's spine body, and at least one under the weapon root has
        // no Rigidbody left.
        Assert.Single(zombie.m_SpineBody.GetComponentsInChildren<Projectile>());
        Assert.Contains(game.m_WeaponRoot.GetComponentsInChildren<Projectile>(), sword => sword.GetComponent<Rigidbody>() == null);
    }

    [Fact]
    public void A_tap_costs_2_MP_and_each_swords_mana_less_2_never_below_0_and_the_next_waits_a_tenth_of_a_second()
    {
        var game = Quiet();
        var player = game.m_PlayerUnit;
        game.iPlayerOwnSwordGroup = new List<int> { 13 };
        var target = new Vector2(0, 30);

        // Both calls fall in one frame, so only one volley of iSwordCount swords is counted: a
        // second tap must wait a tenth of a second.
        game.SummonSwords(target, 99);
        game.SummonSwords(target, 99);
        Host.Run(0.1f);
        Assert.Equal(game.iSwordCount, game.m_ProjectileList.Count);
        // Sword 13 costs 11, so each sword takes 9 after the 2 off, on top of the tap's 2.
        Assert.Equal(300 - 2 - game.iSwordCount * (11 - 2), player.iCurrMP);

        // After the wait a second volley fires, and with only 20 MP the costs pull mana down to 0
        // and stop there instead of going negative.
        player.iCurrMP = 20;
        game.SummonSwords(target, 99);
        Host.Run(0.1f);
        Assert.Equal(0, player.iCurrMP);

        // With 1 MP nothing is fired and nothing taken, so mana stays 1 and the list still holds
        // the two volleys.
        player.iCurrMP = 1;
        game.SummonSwords(target, 99);
        Assert.Equal(1, player.iCurrMP);
        Assert.Equal(2 * game.iSwordCount, game.m_ProjectileList.Count);
    }

    [Fact]
    public void Swords_stuck_in_scenery_go_after_3_s_and_those_in_the_land_are_thinned_by_the_11_s_garbage_pass()
    {
        var game = Quiet();
        // An "Env"-tagged box 8 by 6 by 8, centred 3 up and placed 40 ahead, is a house that the
        // next volley lands in.
        var house = new GameObject("House") { tag = "Env" };
        var box = house.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 3, 0);
        box.size = new Vector3(8, 6, 8);
        house.transform.position = new Vector3(0, 0, 40);

        game.SummonSwords(new Vector2(0, 40), 0);
        Host.Run(0.5f);
        Assert.Single(house.GetComponentsInChildren<Projectile>());
        // Three more seconds (3.5 after the volley) and the sword stuck in the house is gone.
        Host.Run(3f);
        Assert.Empty(house.GetComponentsInChildren<Projectile>());

        // Forty volleys aimed along x = -60, from z -200 to 190, land in open ground away from the
        // house.
        for (int i = 0; i < 40; i++) game.SummonSwords(new Vector2(-60, 10 * i - 200), 0);
        // Time.time is brought to 10.9 s, short of the 11 s pass, so all 40 swords are still
        // counted.
        Host.Run(10.9f - Time.time);
        Assert.Equal(40, game.m_WeaponRoot.GetComponentsInChildren<Projectile>().Length);
        // Another 2.2 s crosses 11 s: the pass removes some but not all, and the list's live
        // entries (a destroyed object tests false) match those left.
        Host.Run(2.2f);
        int left = game.m_WeaponRoot.GetComponentsInChildren<Projectile>().Length;
        Assert.InRange(left, 1, 18);
        Assert.Equal(left, game.m_ProjectileList.Count(sword => sword));
    }

    // ---- auto attack and shoot button

    [Fact]
    public void A_zombie_in_range_is_marked_the_shoot_button_and_auto_attack_fire_at_it_and_leaving_unmarks_it()
    {
        var game = Quiet();
        var player = game.m_PlayerUnit;
        var zombie = Zombie(game, new Vector3(0, 0, 40));
        // A zombie that cannot move and has a million HP stays put and alive for the whole test.
        zombie.fVelocity = 0;
        zombie.iCurrHP = zombie.iMaxHp = 1000000;
        Assert.False(zombie.m_TargetArrow.activeSelf);
        Assert.False(player.m_ShootingSwordBTN.enabled);

        // At 40 ahead it was not marked; at 18 it is, so the range lies between.
        zombie.transform.position = new Vector3(0, 0, 18);
        Host.Run(0.3f);
        Assert.True(zombie.m_TargetArrow.activeSelf);
        Assert.True(player.m_ShootingSwordBTN.enabled);
        Assert.False(player.m_ShootingSwordCoverIMG.activeSelf);
        // Being marked fires nothing by itself.
        Assert.Empty(game.m_ProjectileList);

        for (int i = 0; i < 30; i++)
        {
            player.ShootingSword();
            Host.Frame();
        }
        Host.Run(0.3f);
        int shot = game.m_ProjectileList.Count;
        Assert.True(shot > 0);
        // No swords are added once the calls stop, so the button fires only while it is being
        // pressed.
        Host.Run(0.3f);
        Assert.Equal(shot, game.m_ProjectileList.Count);

        // AutoToggle switches auto attack on here and off again further down.
        game.AutoToggle();
        Assert.True(game.m_AutoAntenna.bIsAutoAttackingGo);
        Host.Run(0.5f);
        Assert.True(game.m_ProjectileList.Count > shot);
        Assert.True(zombie.iCurrHP < 1000000);

        game.AutoToggle();
        // Moved to 80 ahead, out of range: within 0.1 s the mark goes, the button is disabled and
        // its cover shows again.
        zombie.transform.position = new Vector3(0, 0, 80);
        Host.Run(0.1f);
        Assert.False(zombie.m_TargetArrow.activeSelf);
        Assert.False(player.m_ShootingSwordBTN.enabled);
        Assert.True(player.m_ShootingSwordCoverIMG.activeSelf);
    }

    // ---- moving the player

    [Fact]
    public void The_sticks_walk_and_turn_the_player_and_sway_the_camera_while_the_HUD_GPS_and_minimap_follow()
    {
        var game = Quiet();
        var player = game.m_PlayerUnit;
        var camera = game.m_MainCamera.transform;
        var zombie = Zombie(game, new Vector3(80, 0, 150));
        zombie.fVelocity = 0;

        // Full forward for 0.5 s moves the player 13.2 along z, read as 30 frames of 0.44.
        Host.Joystick("WASDJoystick", new Vector2(0, 1), true);
        Host.Run(0.5f);
        Assert.Equal(30 * 0.44f, player.transform.position.z, 2);
        Assert.NotEqual(Vector3.zero, camera.localRotation.eulerAngles);

        Host.Joystick("WASDJoystick", Vector2.zero, false);
        // One frame at (0.5, 0.2) turns the player to a yaw of 65 and pitches the camera to -6,
        // which eulerAngles gives as 354.
        Host.Joystick("CAMERAJoystick", new Vector2(0.5f, 0.2f), true);
        Host.Frame();
        Assert.Equal(65f, player.transform.localRotation.eulerAngles.y, 2);
        Assert.Equal(360f - 6f, camera.localRotation.eulerAngles.x, 2);
        Host.Joystick("CAMERAJoystick", Vector2.zero, false);

        player.iCurrHP = 100;
        player.iCurrMP = 150;
        Host.Run(0.1f);
        Assert.Equal("HP 100", player.Text_PlayerHP.text);
        Assert.Equal(0.5f, player.m_PlayerHPBar.transform.localScale.x);
        Assert.Equal("MP 150", player.Text_PlayerMP.text);
        Vector3 at = player.transform.position;
        // The GPS is the position over 10, cut to ints: at (123, 0, 456) it reads "12, 45".
        Assert.Equal((int)(at.x / 10) + ", " + (int)(at.z / 10), player.Text_GPS.text);
        // The marker is the zombie's offset from the player times 0.375, with world z on the
        // marker's y: 80 right and 137 ahead gives (30, 51.375).
        Vector3 marker = zombie.m_MyMimip.transform.localPosition;
        Assert.Equal((zombie.transform.position.x - at.x) * 0.375f, marker.x, 3);
        Assert.Equal((zombie.transform.position.z - at.z) * 0.375f, marker.y, 3);
    }

    [Theory]
    [InlineData(250, 200, 251)]
    [InlineData(300, 400, 300)]
    public void A_jump_rises_lands_and_gives_a_point_of_MP_only_below_the_MP_maximum(int mp, int maxHP, int after)
    {
        var player = Quiet().m_PlayerUnit;
        player.iMaxHP = maxHP;
        player.iCurrMP = mp;

        player.JumpPlayer();
        Assert.Equal(after, player.iCurrMP);
        Assert.False(player.m_JumpBTN.enabled);
        // The player is above 6 at 0.25 s and back on 0 at 0.55 s, when the button is enabled
        // again.
        Host.Run(0.25f);
        Assert.True(player.transform.position.y > 6);
        Host.Run(0.3f);
        Assert.Equal(0f, player.transform.position.y);
        Assert.True(player.m_JumpBTN.enabled);
    }

    [Fact]
    public void With_the_stick_pulled_back_the_jump_button_steps_back()
    {
        var player = Quiet().m_PlayerUnit;
        // Pulling the stick back to -0.8 switches the jump guide to "Avoid".
        Host.Joystick("WASDJoystick", new Vector2(0, -0.8f), true);
        Host.Frame();
        Assert.Equal("Avoid", player.Text_JumpTextGuide.text);
        float z = player.transform.position.z;

        player.JumpPlayer();
        Host.Joystick("WASDJoystick", Vector2.zero, false);
        Host.Run(0.2f);
        // The step back covers exactly 3 along -z within 0.2 s, even though the stick was released
        // right after the jump.
        Assert.Equal(z - 3f, player.transform.position.z, 3);
        Assert.False(player.m_JumpBTN.enabled);
        Host.Run(0.8f);
        Assert.True(player.m_JumpBTN.enabled);
        Assert.Equal("Jump", player.Text_JumpTextGuide.text);
    }

    [Fact]
    public void Walking_off_the_edge_of_the_map_drops_the_player_to_death()
    {
        var player = Quiet().m_PlayerUnit;
        // At x 390 the player stays on the ground; at 401 it falls, so the map's edge lies
        // between.
        player.transform.position = new Vector3(390, 0, 0);
        Host.Run(0.2f);
        Assert.Equal(0f, player.transform.position.y);

        player.transform.position = new Vector3(401, 0, 0);
        Host.Run(0.5f);
        Assert.True(player.transform.position.y < -10);
        // Three more seconds of falling end with HP at 0.
        Host.Run(3f);
        Assert.Equal(0, player.iCurrHP);
        Assert.Equal(2, player.iState);
    }

    // ---- zombies

    [Fact]
    public void A_zombie_chases_and_strikes_the_player_shaking_the_camera_and_dies_with_exp_and_a_loot_sack()
    {
        var game = Quiet();
        var player = game.m_PlayerUnit;
        var camera = game.m_MainCamera.transform;
        var zombie = Zombie(game, new Vector3(0, 0, 25));

        bool shaken = false;
        // Up to 300 frames, stopping at the first frame the camera is rotated, which is the shake
        // of a strike on the player.
        for (int i = 0; i < 300 && !shaken; i++)
        {
            Host.Frame();
            shaken = camera.localRotation.eulerAngles != Vector3.zero;
        }
        Assert.True(shaken);
        // By then the zombie has closed in from 25 to under 13.
        Assert.True(zombie.transform.position.z < 13);
        Assert.True(player.iCurrHP < 200);

        // Seeding fixes the random sequence used from here on, so the kill and its loot repeat
        // alike.
        Random.InitState(2);
        // Damage equal to the remaining HP kills: DMGReciever returns true, the player gets 120
        // exp and "Exp +120" is shown.
        Assert.True(zombie.DMGReciever(zombie.iCurrHP, false, true, player, 1f));
        Assert.Contains("Exp +120", Numbers(zombie));
        Assert.Equal(120, player.iExp);
        Vector3 fell = zombie.transform.position;
        // Two seconds after death the zombie is destroyed, the list is empty and a loot sack lies
        // where it fell.
        Host.Run(2f);
        Assert.False(zombie);
        Assert.Empty(game.m_CurrEnemyList);
        Assert.Equal(fell, game.m_MagicRoot.GetComponentInChildren<ItemSack>().transform.position);
    }

    /// <summary>
    /// Columns: model, elite, mother, HP multiple, damage multiple applied after the 1.2 raise,
    /// shown name, scale, and height of the hit sphere's centre.
    /// </summary>
    [Theory]
    [InlineData("Zombie21", false, false, 1, 1, "Lv.1 Zombie", 2f, 0.36f)]
    [InlineData("Zombie18", false, false, 1, 1, "Lv.1 Zombie", 2f, 0.1f)]
    [InlineData("Zombie21", true, false, 12, 3, "Lv.1 Elite Zombie", 2.6f, 0.36f)]
    [InlineData("Zombie21", false, true, 100, 1, "Mother Zombie", 3f, 0.36f)]
    public void Each_kind_of_zombie_gets_its_health_damage_name_size_and_hit_sphere(string model, bool elite, bool mother, int hpTimes, int dmgTimes, string name, float size, float sphereY)
    {
        var game = Quiet();
        EnemyUnit zombie = game.SummonMonster(game.m_EnemyRoot.transform, new Vector3(300, 0, 300), false, true);
        // These are the base values read before start-up scales them.
        int hp = zombie.iMaxHp, dmg = zombie.iDMG;
        zombie.strPrefabName = model;
        zombie.bIsElite = elite;
        zombie.bIsMotherZombie = mother;
        Host.Run(0.05f);

        Assert.Equal(hp * hpTimes, zombie.iCurrHP);
        // The cast cuts after the 1.2 raise: a base of 14 gives 16.8, cut to 16, times 3 for an
        // elite is 48.
        Assert.Equal((int)(dmg * 1.2f) * dmgTimes, zombie.iDMG);
        Assert.Equal(name, zombie.TextName.text);
        Assert.Equal(size, zombie.transform.localScale.x);
        Assert.Equal(sphereY, zombie.MonsterObject.GetComponent<SphereCollider>().center.y);
    }

    [Fact]
    public void A_zombie_with_no_one_in_reach_wanders_and_one_that_leaves_the_map_falls_to_death()
    {
        var game = Quiet();
        // The zombie belongs to a house 300 ahead, so the map's edge, not the house, decides when
        // it falls.
        var house = new GameObject("House").transform;
        house.position = new Vector3(0, 0, 300);
        var zombie = game.SummonMonster(house, new Vector3(350, 0, 0), false, true);
        // Left alone for 3 s it has moved, stayed on the ground and picked no companion target.
        Host.Run(3f);
        Assert.NotEqual(new Vector3(350, 0, 0), zombie.transform.position);
        Assert.Equal(0f, zombie.transform.position.y);
        Assert.Null(zombie.m_CurrentCompanion);

        // z 401 in world space is past the map's edge.
        zombie.transform.position = new Vector3(350, 0, 401);
        Host.Run(0.5f);
        Assert.True(zombie.transform.position.y < -10);
        Host.Run(1.5f);
        Assert.Equal(0, zombie.iCurrHP);
        Assert.Empty(game.m_CurrEnemyList);
    }

    [Fact]
    public void A_zombie_takes_the_elite_multiple_dies_only_once_and_gives_its_exp_to_the_player_or_the_attacking_unit()
    {
        var game = Quiet();
        var player = game.m_PlayerUnit;
        var elite = Zombie(game, new Vector3(300, 0, 300), elite: true);
        var plain = Zombie(game, new Vector3(300, 0, 320));
        elite.iCurrHP = plain.iCurrHP = 1000;

        // The same 100 damage at multiple 2.5 takes 250 from the elite but only 100 from the plain
        // zombie, so the multiple applies to elites.
        elite.DMGReciever(100, false, true, player, 2.5f);
        plain.DMGReciever(100, false, true, player, 2.5f);
        Assert.Equal(750, elite.iCurrHP);
        Assert.Equal(900, plain.iCurrHP);
        Assert.Contains("250", Numbers(elite));

        // Both killing blows return true, yet the 120 exp is given only once.
        Assert.True(plain.DMGReciever(5000, false, true, player, 1f));
        Assert.True(plain.DMGReciever(5000, false, true, player, 1f));
        Assert.Equal(120, player.iExp);

        var guard = Survivor(game, new Vector3(-300, 0, 300), 1);
        // With the guard as attacker the 120 exp goes to the guard and the player's stays at 120.
        elite.DMGReciever(5000, false, false, guard, 1f);
        Assert.Equal(120, guard.iExp);
        Assert.Equal(120, player.iExp);
    }

    // ---- survivors and guards

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void A_guard_finds_a_zombie_and_hurts_it_with_a_blow_an_arrow_or_magic(int atkType)
    {
        var game = Quiet();
        var guard = Survivor(game, new Vector3(100, 0, 0), atkType);
        var zombie = Zombie(game, new Vector3(130, 0, 0));
        // A zombie too strong to die lets the test measure just the first hit.
        int hp = zombie.iCurrHP = zombie.iMaxHp = 100000;

        bool magic = false;
        // Up to 240 frames until the first hit, noting any hit effect under the magic root on the
        // way.
        for (int i = 0; i < 240 && zombie.iCurrHP == hp; i++)
        {
            Host.Frame();
            magic |= game.m_MagicRoot.GetComponentInChildren<FX_HitSpawner>() != null;
        }
        // The first hit equals the guard's iBasicDMG; type 2 leaves an arrow in the body, type 3
        // spawns a hit effect, types 1 and 4 neither.
        Assert.Equal(hp - guard.iBasicDMG, zombie.iCurrHP);
        Assert.Equal(atkType == 2, zombie.m_SpineBody.GetComponentInChildren<Arrow>() != null);
        Assert.Equal(atkType == 3, magic);
        Assert.Equal(zombie, guard.m_CurrentEnemy);
    }

    [Fact]
    public void In_the_last_mode_every_guard_is_a_hero_whose_blows_carry_its_damage_bonus_ten_times()
    {
        var game = Quiet();
        // Last mode is set before summoning, so the new survivor starts out as a hero.
        game.bLastMode = true;
        var hero = Survivor(game, new Vector3(100, 0, 0), 1);
        var zombie = Zombie(game, new Vector3(130, 0, 0));
        zombie.iCurrHP = zombie.iMaxHp = 100000;

        for (int i = 0; i < 600 && zombie.iCurrHP == 100000; i++) Host.Frame();
        Assert.Equal("Hero", hero.strName);
        // A hero's first blow is ten times its basic damage: 400 basic would take 4000 HP.
        Assert.Equal(10 * hero.iBasicDMG, 100000 - zombie.iCurrHP);
        Assert.True(hero.iBasicDMG >= hero.iDMG + 300);
    }

    [Fact]
    public void A_survivor_of_a_house_falls_when_it_leaves_the_map_not_the_houses_square()
    {
        var game = Quiet();
        var house = new GameObject("House").transform;
        house.position = new Vector3(0, 0, 300);
        // Summoned straight past the edge at z 401, it falls within half a second although its
        // house at z 300 is near.
        var survivor = game.SummonCivil(house, new Vector3(350, 0, 401), true);
        Host.Run(0.5f);
        Assert.True(survivor.transform.position.y < -10);
    }

    [Fact]
    public void A_merchant_runs_from_a_zombie_instead_of_fighting()
    {
        var game = Quiet();
        var merchant = Survivor(game, new Vector3(100, 0, 0), 5);
        var zombie = Zombie(game, new Vector3(110, 0, 0));
        int hp = zombie.iCurrHP;

        // Attack type 5 makes a merchant (class 5): in 3 s it takes the zombie as its enemy, yet
        // moves from x 100 to under 90, away from the zombie at 110, and deals no damage.
        Host.Run(3f);
        Assert.Equal(5, merchant.iClass);
        Assert.Equal(zombie, merchant.m_CurrentEnemy);
        Assert.True(merchant.transform.position.x < 90);
        Assert.Equal(hp, zombie.iCurrHP);
    }

    [Fact]
    public void Losing_the_prince_fails_the_game_and_a_slain_survivor_rises_as_a_zombie_where_it_fell_that_falls_off_the_map()
    {
        var game = Quiet();
        var prince = game.SummonPrince(game.m_EnemyRoot.transform, new Vector3(-50, 0, -50));
        Host.Run(0.05f);
        // Killing the prince shows the failure line within 2 s and empties the enemy list; 6.1 s
        // later the end display is active.
        prince.DMGReciever(999999, false);
        Host.Run(2f);
        Assert.Contains(game.m_TextBox, box => box.GetComponent<Text>().text == "You Lost the Prince...You Failed");
        Assert.Empty(game.m_CurrEnemyList);
        Host.Run(6.1f);
        Assert.True(game.UI_EndDisplay.gameObject.activeSelf);

        // At stage level 2 a survivor that rises as a zombie is levelled once.
        game.iStageLv = 2;
        var survivor = Survivor(game, new Vector3(50, 0, 50), 1);
        // Moved after summoning; the risen zombie appears at this last position.
        survivor.transform.position = new Vector3(60, 0, 40);
        survivor.DMGReciever(999999, false);
        Host.Run(2.2f);
        Assert.False(survivor);
        EnemyUnit risen = Assert.Single(game.m_CurrEnemyList);
        Assert.Equal(new Vector3(60, 0, 40), risen.transform.position);
        Assert.Equal(game.m_EnemyRoot.transform, risen.transform.parent);
        // Base iDMGa 15 gives (int)18, then adds (int)3.6 = 3 for 21; an elite would have 54 + 10
        // = 64.
        int dmg = (int)(risen.iDMGa * 1.2f) * (risen.bIsElite ? 3 : 1);
        Assert.Equal(dmg + (int)(dmg * 0.2f), risen.iDMG);     // levelled once, to stage level 2
        // x 420 is past the edge, so the risen zombie falls as well.
        risen.transform.position = new Vector3(420, 0, 40);
        Host.Run(0.5f);
        Assert.True(risen.transform.position.y < -10);
    }

    [Theory]
    [InlineData(1, 121)]
    [InlineData(5, 100)]
    public void A_survivor_levelling_up_gains_a_tenth_of_health_mana_and_unless_a_merchant_damage_per_level(int unitClass, int dmg)
    {
        var game = Quiet();
        var survivor = Survivor(game, new Vector3(-300, 0, 300), 1);
        var zombie = Zombie(game, new Vector3(300, 0, 300));
        survivor.iClass = unitClass;
        survivor.iMaxHP = 200;
        survivor.iMaxMP = 50;
        survivor.iBasicDMG = 100;
        zombie.iCurrLv = 9;

        // Killing a level 9 zombie gives the survivor enough exp for two level-ups, ending at
        // level 3.
        zombie.DMGReciever(999999, false, false, survivor, 1f);
        Assert.Equal(3, survivor.iCurrLevel);
        // Two raises of a tenth each: HP 200 to 220 to 242 and refilled, MP 50 to 55 to 60.5 cut
        // to 60, damage 100 to 110 to 121 unless a merchant.
        Assert.Equal(242, survivor.iMaxHP);
        Assert.Equal(242, survivor.iCurrHP);
        Assert.Equal(60, survivor.iMaxMP);
        Assert.Equal(dmg, survivor.iBasicDMG);
        Assert.Equal(2, survivor.iHPRegen);
    }
}

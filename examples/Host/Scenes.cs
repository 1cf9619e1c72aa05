/*
 * Install must run before any scene loads: it points Host.SceneBuilder at Build and registers the
 * Standard shader and every prefab and sprite under its path, each prefab made by one of the
 * builders in the prefabs section. Build then creates the music and sign-in managers while
 * BGMManager.Instance is null, ahead of the requested scene's own objects. Both scene builders
 * hang their objects off a root named GameManager and a canvas tagged UI. They wire each created
 * object straight into the serialized fields of LobbyManager or GameManager and of the units those
 * own, and they activate the canvas and then the root last. Small helpers such as Obj, Label,
 * Button and Box do the per-object work.
 */
using System.Collections.Generic;
using System.Linq;
using MagicalFX;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part of loading a scene: creates LobbyScene's and MainScene's objects as blank
/// placeholders, with the classes of src/ on them and their serialized fields set, and fills the
/// asset table behind Resources. Each object is built inactive and activated once its fields are set.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Names of the item sprites registered under Image/Item/; each one is a blank Sprite that
    /// carries only its name.
    /// </summary>
    static readonly string[] ItemImages = { "PotionPink", "PotionGreen", "PotionBlue", "Clock", "Bomb", "Box", "Mail", "Sword", "Shield", "GemTurquoise", "GemYellow", "GemPurple", "GemBlue", "GemPink" };
    /// <summary>
    /// Install registers these plus NPC01 to NPC26 under Prefab/Characters/Civil/, which makes 43
    /// civilian models (17 plus 26).
    /// </summary>
    static readonly string[] CivilModels = { "S01Prince", "S02KnightYellow", "S03Wind", "S04Ninja", "S05KnightCH", "S06Ranger", "S07MooGongHae", "S08Gladiator", "S09FighterLeaf", "S10KnightPing", "S11TT", "S12MaWang", "S13KnightLynn", "S14DragonKnight", "S15Penguin", "S16GuardCheek", "S17SecretWoman" };

    /// <summary>Fills the asset table and lets SceneManager.LoadScene build the scenes here.</summary>
    public static void Install()
    {
        // From here on every scene load goes through Build, unless a caller wraps or replaces
        // Host.SceneBuilder, as Program.cs does.
        Host.SceneBuilder = Build;
        // Registered now because Sky looks the shader up with Shader.Find each time a scene is
        // built.
        Host.AddShader("Standard");
        Host.AddAsset("Prefab/UI/TextBox", TextBox());
        Host.AddAsset("Prefab/EnemyChar", EnemyChar());
        Host.AddAsset("Prefab/CivilChar", CivilChar());
        Host.AddAsset("Prefab/Arrow", Arrow());
        // Zombie11 to Zombie40 gives 30 enemy models. Each is a blank model with an Animator and a
        // Root_M child holding Spine1_M.
        for (int i = 11; i <= 40; i++) Host.AddAsset("Prefab/Characters/Enemy/Zombie" + i, Model("Zombie" + i));
        // ToString("00") pads the number to two digits, so 1 becomes NPC01 and 26 becomes NPC26.
        foreach (string name in CivilModels.Concat(Enumerable.Range(1, 26).Select(i => "NPC" + i.ToString("00"))))
            Host.AddAsset("Prefab/Characters/Civil/" + name, Model(name));
        foreach (string name in ItemImages) Host.AddAsset("Image/Item/" + name, new Sprite { name = name });
        // This one path maps to an array of 80 sprites, skill-icons_0 to skill-icons_79. Each is
        // cast to Object so the whole array goes in as a single entry.
        Host.AddAsset("Image/Item/80Skills/skill-icons", Enumerable.Range(0, 80).Select(i => (Object)new Sprite { name = "skill-icons_" + i }).ToArray());
    }

    /// <summary>
    /// A scene name other than LobbyScene or MainScene gets only the manager check and no objects.
    /// </summary>
    public static void Build(string scene)
    {
        if (BGMManager.Instance == null) Managers();
        if (scene == "LobbyScene") Lobby();
        else if (scene == "MainScene") MainScene();
    }

    // ---- kept across scenes
    static void Managers()
    {
        // Built inactive so that its audio sources are in place before BGMManager is activated
        // below.
        var bgm = Obj("BGMManager", null, false);
        var manager = bgm.AddComponent<BGMManager>();
        // Six music sources, each on its own child object, named Music0 to Music5.
        manager.m_AudioSources = Enumerable.Range(0, 6).Select(i => Obj("Music" + i, bgm).AddComponent<AudioSource>()).ToArray();
        var sounds = Obj("Sounds", bgm);
        // Fourteen sound sources, all on the single Sounds child.
        manager.m_SoundSources = Enumerable.Range(0, 14).Select(i => sounds.AddComponent<AudioSource>()).ToArray();
        bgm.SetActive(true);
        // No fields are set on GPGSManager, so it is created active straight away.
        Obj("GPGSManager", null).AddComponent<GPGSManager>();
    }

    // ---- LobbyScene
    static void Lobby()
    {
        // The lobby's root is also named GameManager. Program.cs finds it by that name and reads
        // LobbyManager or GameManager from it, depending on the scene.
        var root = Obj("GameManager", null, false);
        var lobby = root.AddComponent<LobbyManager>();
        // The lobby's ground has a half-size of 1000, so it is 2000 by 2000 units.
        Generator(root);
        Land(root, 1000);
        // The canvas is built inactive, as the root is, and is activated just before the root.
        var ui = Obj("Canvas", null, false, "UI");

        var player = Obj("LobbyCharacter", root);
        player.AddComponent<Animator>();
        lobby.m_PlayerUnit = player;
        // Select(Sword) passes each index as the sword number, giving Sword0 to Sword6.
        lobby.m_SwordList = Enumerable.Range(0, 7).Select(Sword).ToList();
        lobby.m_MapLeftButton = Button("MapLeft", ui);
        lobby.m_MapRightButton = Button("MapRight", ui);
        lobby.Text_WorldMapName = Label("WorldMapName", ui);
        lobby.m_LockButton = Obj("Lock", ui);
        lobby.Text_StageDes = Label("StageDescription", ui);
        // Sky fills six lobby fields at once through out parameters.
        Sky(root, out lobby.m_Light, out lobby.m_LightInfo, out lobby.m_SkyDome, out lobby.m_Stars, out lobby.m_Moons, out lobby.m_SkyDomeRenderer);

        var hearts = Obj("HeartManager", ui).AddComponent<HeartManager>();
        hearts.m_StartButton = Button("Start", ui);
        hearts.m_RefillButton = Button("Refill", ui);
        hearts.m_UnlockHeartPopUp = Obj("UnlockHeartPopUp", ui, false);
        hearts.m_RefillHeartPopUp = Obj("RefillHeartPopUp", ui, false);
        // Six slots in each of three heart states: on, off and locked. Program.cs counts the
        // active HeartOn objects to report hearts.
        hearts.m_HeartOnList = Enumerable.Range(0, 6).Select(i => Obj("HeartOn" + i, ui)).ToList();
        hearts.m_HeartOffList = Enumerable.Range(0, 6).Select(i => Obj("HeartOff" + i, ui)).ToList();
        hearts.m_HeartLockedList = Enumerable.Range(0, 6).Select(i => Obj("HeartLocked" + i, ui)).ToList();
        hearts.Text_HeartTime = Label("HeartTime", ui);
        lobby.m_HeartManager = hearts;

        // Activating the canvas first means the UI the lobby points at is already active when the
        // root and its LobbyManager are activated.
        ui.SetActive(true);
        root.SetActive(true);
    }

    // ---- MainScene
    static void MainScene()
    {
        // The canvas and its EventSystem come first and are built inactive; the root follows.
        var ui = Obj("Canvas", null, false, "UI");
        Obj("EventSystem", ui).AddComponent<EventSystem>();
        var root = Obj("GameManager", null, false);
        var game = root.AddComponent<GameManager>();
        Generator(root);
        // World 0 gets ground 800 units across (half-size 400); every other world gets 2000.
        Land(root, BGMManager.iWorldNum == 0 ? 400 : 1000);
        game.m_WorldRoot = Obj("WorldRoot", root);
        game.m_WeaponRoot = Obj("WeaponRoot", root);
        game.m_EnemyRoot = Obj("EnemyRoot", root);
        game.m_MagicRoot = Obj("MagicRoot", root);
        // Fourteen swords, Sword0 to Sword13, matching the 14 sword icons in the stat window and
        // in each perk slot.
        game.m_SwordList = Enumerable.Range(0, 14).Select(Sword).ToList();
        // The magic list holds a single effect, at index 0.
        game.m_MagicList = new List<FX_HitSpawner> { Magic() };
        // Each gate is a separate prefab carrying a trigger box (see Gate), with its behaviour
        // component added here.
        game.m_SkillBlackHole = Gate("SkillBlackHole").AddComponent<SkillBlackHole>();
        game.m_ItemSlowGate = Gate("ItemSlowGate").AddComponent<ItemSlowGate>();
        game.m_ReturnGate = Gate("ReturnGate").AddComponent<ItemReturnGate>();
        game.iPlayerOwnSwordGroup = new List<int>();
        game.m_UIRoot = ui;
        // Eight message labels. Program.cs prints each one that is active and not empty, prefixed
        // with ».
        game.m_TextBox = Enumerable.Range(0, 8).Select(i => Label("Message" + i, ui).gameObject).ToArray();
        game.m_LvUpDisplay = LevelUpWindow();
        game.m_AutoBtn = Obj("AutoButton", ui);
        game.m_AutoColor = Obj("AutoColor", game.m_AutoBtn).AddComponent<Image>();
        Sky(root, out game.m_Light, out game.m_LightInfo, out game.m_SkyDome, out game.m_Stars, out game.m_Moons, out game.m_SkyDomeRenderer);
        Obj("FPSDisplay", ui).AddComponent<FPSDisplay>();

        // The menu and the end display are built inactive while their labels are active.
        // Program.cs checks activeInHierarchy, so it skips those labels until the display itself
        // is switched on.
        var menu = Obj("MenuPopUp", ui, false).AddComponent<UIMenuPopUp>();
        menu.m_MusicSlider = Toggle("MusicSlider", menu.gameObject);
        menu.m_SoundSlider = Toggle("SoundSlider", menu.gameObject);
        game.m_UIMenuPopUp = menu;
        var end = Obj("EndDisplay", ui, false).AddComponent<UIEndDisplay>();
        end.Text_FinalScore = Label("FinalScore", end.gameObject);
        end.Text_FinalSurvivedDay = Label("FinalSurvivedDay", end.gameObject);
        end.Text_FinalRank = Label("FinalRank", end.gameObject);
        end.Text_Win = Label("Win", end.gameObject);
        // The win label is also switched off on its own, so activating the end display does not
        // show it by that alone.
        end.Text_Win.gameObject.SetActive(false);
        game.UI_EndDisplay = end;

        // The player is built while the canvas and root both exist but are still inactive.
        PlayerUnit player = Player(root, ui);
        game.m_PlayerUnit = player;
        // Passing true also searches inactive children; the antenna is a child of the player
        // object.
        game.m_AutoAntenna = player.gameObject.GetComponentInChildren<AutoAttackAntenna>(true);
        // The cameras are found by the child names that Player gives them.
        game.m_MainCamera = player.transform.Find("MainCamera").GetComponent<Camera>();
        game.m_SubCamera = player.transform.Find("SubCamera").GetComponent<Camera>();

        ui.SetActive(true);
        root.SetActive(true);
    }

    /// <summary>
    /// Builds the player as an active child of the still-inactive root, with its HUD, joysticks and
    /// stat window under the given canvas, and returns its PlayerUnit with all these fields set.
    /// </summary>
    static PlayerUnit Player(GameObject root, GameObject ui)
    {
        var go = Obj("Player", root, true, "PlayerBody");
        var player = go.AddComponent<PlayerUnit>();
        player.bIsPlayerSelf = true;
        // A solid box 2 by 5 by 2 whose centre is raised 2.5, so its base sits at the object's
        // origin.
        Box(go, new Vector3(0, 2.5f, 0), new Vector3(2, 5, 2), false);
        go.AddComponent<Rigidbody>().isKinematic = true;
        var auto = Obj("AutoAttackAntenna", go);
        // Trigger spheres of radius 20 for auto attack and 6 for trading. These colliders are
        // separate from the fSearchRange of 50 and fATKRange of 15 set below.
        Sphere(auto, 20f, true);
        auto.AddComponent<AutoAttackAntenna>();
        var trade = Obj("Antena", go);
        Sphere(trade, 6f, true);
        trade.AddComponent<Antena>();
        foreach (string name in new[] { "MainCamera", "SubCamera" })
        {
            // Only the main camera is tagged MainCamera. Both cameras sit 8 up and 15 behind the
            // player's origin.
            var cam = Obj(name, go, true, name == "MainCamera" ? "MainCamera" : null);
            cam.transform.localPosition = new Vector3(0, 8, -15);
            cam.AddComponent<Camera>();
        }
        // A copy of a blank model, parented to the player; its Animator becomes m_Animator.
        player.MonsterObject = Instantiate(Model("PlayerModel"), go);
        player.m_Animator = player.MonsterObject.GetComponent<Animator>();
        player.iAnimPriority = new[] { 0, 0, 1, 0, 0, 5, 13, 12, 0, 0, 0, 4, 4, 4, 4, 3, 0, 0, 3, 0, 0, 0 };
        player.fSearchRange = 50;
        player.fATKRange = 15;
        player.fCoolTime = 1.5f;
        player.fVelocity = 0.3f;
        player.iATKType = 1;
        player.m_UILocal = Obj("UILocal", go);
        // TextBox() makes a new prefab on every call, so this is not the object registered at
        // Prefab/UI/TextBox.
        player.m_TextBoxPrefab = TextBox();
        Trade(player, go);

        var hud = Obj("HUD", ui);
        player.m_UIRootCanvas = hud;
        player.m_InfoDisplay = Obj("InfoDisplay", hud);
        player.m_BarSurviveDay = Obj("BarSurviveDay", hud);
        player.m_PlayerHPBar = Obj("HPBar", hud);
        player.Text_PlayerHP = Label("HP", hud);
        player.m_PlayerMPBar = Obj("MPBar", hud);
        player.Text_PlayerMP = Label("MP", hud);
        player.Text_Level = Label("Level", hud);
        player.Text_Gold = Label("Gold", hud);
        player.m_PlayerEXPBar = Obj("EXPBar", hud);
        player.TextCurrentLivePerson = Label("Survivors", hud);
        player.TextSurvivedScore = Label("Score", hud);
        player.Text_GPS = Label("GPS", hud);
        player.m_SeeRange = Obj("SeeRange", hud);
        player.m_SkillBTN = Button("SkillButton", hud);
        // The image that Button added to the same object.
        player.m_SkillBTNImage = player.m_SkillBTN.GetComponent<Image>();
        player.m_SkillCoverImage = Obj("SkillCover", hud).AddComponent<Image>();
        player.Text_SkillName = Label("SkillName", hud);
        player.Text_SkillLevel = Label("SkillLevel", hud);
        player.Text_RemainTime = Label("RemainTime", hud);
        player.m_ShootingSwordBTN = Obj("ShootingSwordButton", hud).AddComponent<AnimatedButtonPressing>();
        player.m_ShootingSwordCoverIMG = Obj("ShootingSwordCover", hud);
        player.m_JumpBTN = Button("JumpButton", hud);
        // Finds the label that Button made, JumpButtonText, because the button object itself has
        // no Text.
        player.Text_JumpTextGuide = player.m_JumpBTN.gameObject.GetComponentInChildren<Text>(true);
        player.m_Item1 = Obj("Item1", hud);
        player.m_Item1.AddComponent<Image>();
        player.m_Item2 = Obj("Item2", hud);
        player.m_Item2.AddComponent<Image>();
        player.m_Item1BackIMG = Obj("Item1Back", hud);
        player.m_Item2BackIMG = Obj("Item2Back", hud);
        player.Text_Item1 = Label("Item1Name", hud);
        player.Text_Item2 = Label("Item2Name", hud);
        player.m_MimipRoot = Obj("Minimap", hud);
        // Minimap markers are bare prefabs with no components added.
        player.m_MimipTeamPrefab = Host.Prefab("MinimapTeam");
        player.m_MimipEnemyPrefab = Host.Prefab("MinimapEnemy");

        player.m_JoystickCanvas = Obj("JoystickCanvas", ui);
        // The canvas is still inactive here, so the joystick's OnEnable, which registers it under
        // joystickName, runs only on activation, after the name has been set.
        foreach (string name in new[] { "WASDJoystick", "CAMERAJoystick" })
            Obj(name, player.m_JoystickCanvas).AddComponent<UltimateJoystick>().joystickName = name;

        // The stat window is built inactive, so the detail labels below are hidden until it opens.
        var stats = Obj("StatWindow", ui, false).AddComponent<StatWindowDisplay>();
        stats.m_Swords = Enumerable.Range(0, 14).Select(i => Obj("Sword" + i, stats.gameObject)).ToArray();
        stats.m_SwordCountText = Enumerable.Range(0, 14).Select(i => Label("SwordCount" + i, stats.gameObject)).ToArray();
        // Fourteen counts start at zero, one for each sword icon above.
        stats.iSwordCounts = new int[14];
        player.m_StatWindow = stats;
        player.Text_LevelDetail = Label("LevelDetail", stats.gameObject);
        player.Text_ExpDetail = Label("ExpDetail", stats.gameObject);
        player.Text_HPDetail = Label("HPDetail", stats.gameObject);
        player.Text_MPDetail = Label("MPDetail", stats.gameObject);
        player.Text_SPDDetail = Label("SPDDetail", stats.gameObject);
        player.Text_BaseDMGDetail = Label("BaseDMGDetail", stats.gameObject);
        player.Text_SwordCount = Label("SwordCount", stats.gameObject);
        player.Text_SwordSPD = Label("SwordSPD", stats.gameObject);
        player.Text_RemainDayDetail = Label("RemainDayDetail", stats.gameObject);
        player.Text_STRDetail = Label("STRDetail", stats.gameObject);
        player.Text_CONDetail = Label("CONDetail", stats.gameObject);
        player.Text_DEXDetail = Label("DEXDetail", stats.gameObject);
        player.Text_INTDetail = Label("INTDetail", stats.gameObject);
        player.Text_WISDetail = Label("WISDetail", stats.gameObject);
        return player;
    }

    // ---- prefabs
    static GameObject TextBox()
    {
        // Each call makes a new TextBox prefab carrying only a Text component.
        var box = Host.Prefab("TextBox");
        box.AddComponent<Text>();
        return box;
    }

    /// <summary>
    /// A blank model with an Animator and a two-level child chain, Root_M and then Spine1_M.
    /// </summary>
    static GameObject Model(string name)
    {
        var model = Host.Prefab(name);
        model.AddComponent<Animator>();
        Obj("Spine1_M", Obj("Root_M", model));
        return model;
    }

    static GameObject EnemyChar()
    {
        var go = Host.Prefab("EnemyChar");
        go.tag = "EnemyUnit";
        var enemy = go.AddComponent<EnemyUnit>();
        // A solid body 1.5 by 2.4 by 1.5, raised 1.2 so it rests on the origin. Two trigger boxes
        // follow: a cube of side 3 tagged EnemyRayRecicever and a unit cube tagged EnemyPoint.
        Box(go, new Vector3(0, 1.2f, 0), new Vector3(1.5f, 2.4f, 1.5f), false);
        go.AddComponent<Rigidbody>().isKinematic = true;
        Box(Obj("RayReceiver", go, true, "EnemyRayRecicever"), new Vector3(0, 1.5f, 0), new Vector3(3, 3, 3), true);
        Box(Obj("Point", go, true, "EnemyPoint"), new Vector3(0, 0.5f, 0), Vector3.one, true);
        enemy.m_UILocal = Obj("UILocal", go);
        enemy.m_HPBar = Obj("HPBar", enemy.m_UILocal);
        enemy.TextName = Label("Name", enemy.m_UILocal);
        enemy.m_TargetArrow = Obj("TargetArrow", go, false);
        // Six damage-text labels, built inactive.
        enemy.m_TextBoxs = Enumerable.Range(0, 6).Select(i => Label("DamageText" + i, enemy.m_UILocal, false).gameObject).ToList();
        enemy.m_AudioSources = Sounds(go, 11);
        // The item sack starts inactive and carries a unit trigger box.
        var sack = Obj("ItemSack", go, false);
        Box(sack, new Vector3(0, 0.5f, 0), Vector3.one, true);
        enemy.m_ItemSack = sack.AddComponent<ItemSack>();
        return go;
    }

    /// <summary>
    /// Civilians also use PlayerUnit. They get a kinematic Rigidbody but no collider, two audio
    /// sources, and the same trade window the player has.
    /// </summary>
    static GameObject CivilChar()
    {
        var go = Host.Prefab("CivilChar");
        var civil = go.AddComponent<PlayerUnit>();
        go.AddComponent<Rigidbody>().isKinematic = true;
        civil.m_UILocal = Obj("UILocal", go);
        civil.m_HPBar = Obj("HPBar", civil.m_UILocal);
        civil.TextName = Label("Name", civil.m_UILocal);
        civil.m_TextBoxPrefab = TextBox();
        civil.m_AudioSources = Sounds(go, 2);
        Trade(civil, go);
        return go;
    }

    // The trade window: the merchant's item for sale and the two slots it buys the player's items in.
    static void Trade(PlayerUnit unit, GameObject go)
    {
        unit.m_TradeUI = Obj("TradeUI", go, false);
        unit.m_SelectedArrow = Obj("SelectedArrow", go, false);
        // One item for sale at order 0, and two buy slots numbered 0 and 1 through iBuySideOrder.
        unit.m_SellItems = new List<TradeItemGroup> { TradeSlot(unit, "SellItem", false, 0) };
        unit.m_BuyItems = new List<TradeItemGroup> { TradeSlot(unit, "BuyItem1", true, 0), TradeSlot(unit, "BuyItem2", true, 1) };
    }

    static TradeItemGroup TradeSlot(PlayerUnit unit, string name, bool buySide, int order)
    {
        var slot = Obj(name, unit.m_TradeUI, false).AddComponent<TradeItemGroup>();
        slot.m_ProtoCivilUnit = unit;
        slot.bIsBuySide = buySide;
        slot.iBuySideOrder = order;
        slot.Text_ItemName = Label("ItemName", slot.gameObject);
        slot.Text_Price = Label("Price", slot.gameObject);
        // Made with a RectTransform and parented with worldPositionStays false, so it keeps its
        // local layout under the slot.
        var image = new GameObject("ItemImage", typeof(RectTransform));
        image.transform.SetParent(slot.transform, false);
        slot.IMG_Item = image.AddComponent<Image>();
        return slot;
    }

    /// <summary>
    /// Unlike the units, the arrow's Rigidbody is left non-kinematic. Its solid box is 0.1 by 0.1
    /// and 1 long along z.
    /// </summary>
    static GameObject Arrow()
    {
        var go = Host.Prefab("Arrow");
        var arrow = go.AddComponent<Arrow>();
        arrow.m_RigidBody = go.AddComponent<Rigidbody>();
        Box(go, Vector3.zero, new Vector3(0.1f, 0.1f, 1f), false);
        return go;
    }

    /// <summary>
    /// The number comes from the Enumerable.Range index, so names run from Sword0 upward. Each
    /// sword gets a non-kinematic Rigidbody, a solid box 0.2 by 3 by 0.2, and four audio sources.
    /// </summary>
    static Projectile Sword(int number)
    {
        var go = Host.Prefab("Sword" + number);
        var sword = go.AddComponent<Projectile>();
        sword.m_RigidBody = go.AddComponent<Rigidbody>();
        Box(go, Vector3.zero, new Vector3(0.2f, 3f, 0.2f), false);
        sword.m_AudioSources = Sounds(go, 4);
        return sword;
    }

    static FX_HitSpawner Magic()
    {
        var go = Host.Prefab("Magic");
        go.AddComponent<FX_Mover>();
        return go.AddComponent<FX_HitSpawner>();
    }

    // A gate lies flat: its scale's z is its thickness, turned upright.
    static GameObject Gate(string name)
    {
        var go = Host.Prefab(name);
        // Euler(90, 0, 0) turns local z onto the vertical. The 1 by 1 by 10 trigger box therefore
        // spans 10 units up and down, centred on the origin, and 1 unit across.
        go.transform.localRotation = Quaternion.Euler(90, 0, 0);
        Box(go, Vector3.zero, new Vector3(1, 1, 10), true);
        return go;
    }

    static GameObject LevelUpWindow()
    {
        var go = Host.Prefab("LvUpDisplay");
        var window = go.AddComponent<UnitLvUpDisplay>();
        // Three perk slots, each built inactive with 14 sword icons, matching the 14 swords of the
        // main scene.
        window.m_PerkSlots = Enumerable.Range(0, 3).Select(i =>
        {
            var slot = Obj("PerkSlot" + i, go, false).AddComponent<UnitPerkSlot>();
            slot.m_PerkStat = Obj("PerkStat", slot.gameObject);
            slot.m_PerkSword = Obj("PerkSword", slot.gameObject);
            slot.Text_PerkName = Label("PerkName", slot.gameObject);
            slot.Text_PerkDes = Label("PerkDes", slot.gameObject);
            slot.m_Swords = Enumerable.Range(0, 14).Select(s => Obj("Sword" + s, slot.m_PerkSword)).ToArray();
            return slot;
        }).ToArray();
        return go;
    }

    // Town pieces: ten kinds of houses (scenery tagged "Env") and the castle, on the generator.
    static void Generator(GameObject root)
    {
        Obj("EnvironmentRoot", root);
        var generator = root.AddComponent<MapGenerator>();
        // Ten pieces, EnvUnit0 to EnvUnit9, each with iEnvNum equal to its index. Each has a solid
        // House child, 8 by 6 by 8, raised 3 so it stands on the ground.
        generator.m_EnvUnits = Enumerable.Range(0, 10).Select(i =>
        {
            var piece = Host.Prefab("EnvUnit" + i);
            Box(Obj("House", piece, true, "Env"), new Vector3(0, 3, 0), new Vector3(8, 6, 8), false);
            var env = piece.AddComponent<EnvUnit>();
            env.iEnvNum = i;
            return env;
        }).ToArray();
        // The castle is the only second-list piece and has no collider.
        generator.m_EnvUnits2 = new[] { Host.Prefab("Castle").AddComponent<EnvUnit>() };
        // Starts empty.
        generator.m_EnvUnitsMemory = new List<EnvUnit>();
    }

    static void Land(GameObject root, float halfSize)
    {
        // The side is twice halfSize, so 1000 gives a slab 2000 by 2000. Its height of 1 is
        // centred at −0.5, which puts the top face at y = 0.
        Box(Obj("Land", root, true, "Land"), new Vector3(0, -0.5f, 0), new Vector3(2 * halfSize, 1, 2 * halfSize), false);
    }

    /// <summary>
    /// Every out value is set here. The dome's renderer gets one material using the Standard shader
    /// that Install registered.
    /// </summary>
    static void Sky(GameObject root, out GameObject light, out Light info, out GameObject dome, out GameObject stars, out GameObject moons, out MeshRenderer renderer)
    {
        light = Obj("Sun", root);
        info = light.AddComponent<Light>();
        dome = Obj("SkyDome", root);
        renderer = dome.AddComponent<MeshRenderer>();
        renderer.materials = new[] { new Material(Shader.Find("Standard")) };
        stars = Obj("Stars", root);
        moons = Obj("Moons", root);
    }

    // ---- pieces
    static GameObject Obj(string name, GameObject parent, bool active = true, string tag = null)
    {
        // Passing active false gives an object that stays inactive even after its parent is
        // activated, as the pop-ups need. A null tag leaves the tag unchanged.
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    static GameObject Instantiate(GameObject prefab, GameObject parent)
    {
        // The cast is needed because Object.Instantiate(Object, Transform) returns Object.
        return (GameObject)Object.Instantiate(prefab, parent.transform);
    }

    static Text Label(string name, GameObject parent, bool active = true)
    {
        return Obj(name, parent, active).AddComponent<Text>();
    }

    /// <summary>
    /// Adds an Image and a child label named name + "Text", then returns the AnimatedButton added
    /// last.
    /// </summary>
    static AnimatedButton Button(string name, GameObject parent)
    {
        var go = Obj(name, parent);
        go.AddComponent<Image>();
        Label(name + "Text", go);
        return go.AddComponent<AnimatedButton>();
    }

    /// <summary>
    /// Returns a Slider whose ColorSwapper child points at the slider's own Image, white when
    /// enabled and half grey when disabled.
    /// </summary>
    static Slider Toggle(string name, GameObject parent)
    {
        var slider = Obj(name, parent).AddComponent<Slider>();
        slider.gameObject.AddComponent<Image>();
        var swapper = Obj("ColorSwapper", slider.gameObject).AddComponent<ColorSwapper>();
        swapper.m_image = slider.GetComponent<Image>();
        swapper.enabledColor = new Color(1, 1, 1, 1);
        swapper.disabledColor = new Color(0.5f, 0.5f, 0.5f, 1);
        return slider;
    }

    /// <summary>
    /// All count sources go on the one object given.
    /// </summary>
    static AudioSource[] Sounds(GameObject go, int count)
    {
        return Enumerable.Range(0, count).Select(i => go.AddComponent<AudioSource>()).ToArray();
    }

    static void Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        var box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
    }

    static void Sphere(GameObject go, float radius, bool trigger)
    {
        var sphere = go.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.isTrigger = trigger;
    }
}

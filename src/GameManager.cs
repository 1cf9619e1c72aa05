/*
 * Drives a play session. Awake fills the enemy, companion, item, skill and sword tables, with text
 * chosen by BGMManager.bIsKorean, and starts the coroutines that run for the rest of the scene.
 * Update turns taps or clicks on land or on an enemy into SummonSwords calls, which spend the
 * player's MP and launch Projectile copies that GarbageChecker later prunes. DayTimeController
 * turns the light and sky every 0.15 s and, inside set angle windows, runs SunRiseOrSunSet, which
 * raises iStageLv and spawns civilians at dawn or monsters at dusk through SummonCivil and
 * SummonMonster. SecCounter advances score, hours, days and weeks once a second and ends the round
 * on a loss, or on a cleared enemy list once bLastMode is set. Messages go through a ring of
 * reusable text boxes that DisplayMSG and DisplayMSGStat share.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MagicalFX;
using JsonFx.Json;

public class GameManager : MonoBehaviour {

	public GameObject m_WorldRoot;
	public GameObject m_WeaponRoot;
	public GameObject m_EnemyRoot;
	public GameObject m_MagicRoot;

	/// <summary>
	/// Every sword launched by SummonSwordsIEnum is appended here. GarbageChecker removes entries,
	/// and only those flagged bThisWillbeDestroyed.
	/// </summary>
	public List<Projectile> m_ProjectileList;
	public List<FX_HitSpawner> m_MagicList;
/// <summary>
/// Enemies currently in play. ShootingAIMChecker scans it, and the win check in SecCounter needs it
/// empty once bLastMode is set.
/// </summary>
public List<EnemyUnit> m_CurrEnemyList;
    /// <summary>
    /// Enemy templates. SummonMonster reads them by 1-based position and copies their stats onto
    /// each spawned enemy.
    /// </summary>
    public List<EnemyUnit> m_EnemyList;
    /// <summary>
    /// Companion templates read by 1-based position. Position 1 is the one SummonPrince copies, and
    /// positions 2–17 are the only ones an army call in SummonCivil can draw.
    /// </summary>
    public List<PlayerUnit> m_CompanionList;
  	/// <summary>
  	/// Companions in play. SecCounter scores by its count and fails the round when it falls below
  	/// 2. GenerateMoreItem and MassRefreshTradeItemInfo walk it.
  	/// </summary>
  	public List<PlayerUnit> m_CurrCompanionList;
  
  /// <summary>
  /// Sword prototypes indexed by sword number. Awake writes stats into entries 0–13, so the list
  /// must already hold at least 14 entries when Awake runs. A SummonSwords call with a number other
  /// than 99 indexes it directly.
  /// </summary>
  public List<Projectile> m_SwordList;
public List<UnitItem> m_ItemList;
public List<UnitSkill> m_SkillList;
  public List<int> m_WorldMaxDistList;
  public Camera m_MainCamera;
  public Camera m_SubCamera;
  public PlayerUnit m_PlayerUnit;
  public SkillBlackHole m_SkillBlackHole;
public ItemSlowGate m_ItemSlowGate;
public ItemSack m_ItemSack;

public ItemReturnGate m_ReturnGate;


  // local
  MapGenerator m_MapGenerator;


/// <summary>
/// Feeds companion HP and damage, enemy HP, and every spawn count. It starts at 1 (4 in world 1)
/// and rises by 1 at every sunrise.
/// </summary>
public int iStageLv;
public int iKillMonster;
/// <summary>
/// Grows once a second in SecCounter while the player's iState is not 2, and gets the win bonus at
/// the end.
/// </summary>
public int iSurvivedScore;

/// <summary>
/// Set by SecCounter once the seventh week has passed. It stops dusk from starting MonsterCaller
/// and arms the win check.
/// </summary>
public bool bLastMode;

/// <summary>
/// Indices into m_SwordList that SelectSword may draw from. Every entry must be a valid index into
/// that list.
/// </summary>
public List<int> iPlayerOwnSwordGroup;

/// <summary>
/// While true, Update returns at once, so neither Escape nor taps are handled. The coroutines keep
/// running.
/// </summary>
public bool bIsGlobalPaused;
public int iMotherZombieCount;

// Auto On
public AutoAttackAntenna m_AutoAntenna;
public GameObject m_AutoBtn;
public Image m_AutoColor;

public GameObject m_UIRoot;
public GameObject m_LvUpDisplay;
public UIMenuPopUp m_UIMenuPopUp;

	/// <summary>
	/// Hands control to BGMManager so it can reset its stored game data when the application quits.
	/// </summary>
	private void OnApplicationQuit ()
	{
	BGMManager.Instance.ResetGameData ();
	}

 // Here, Initialize Game Config 
  void Awake () {
    // With 0, Update takes its touch branch. Only a value of -1 sends input through the mouse
    // branch.
    pointerID = 0;
    
    // Text fades and the spacing between swords count frames, so their speed follows this frame
    // rate.
    Application.targetFrameRate = 60;
    
    // These lists are recreated here, so inspector contents for them are replaced by the tables
    // below. m_SwordList and iPlayerOwnSwordGroup are not recreated and keep their serialized
    // contents.
    m_ProjectileList = new List<Projectile>();
    
    m_CurrEnemyList = new List<EnemyUnit>();
    m_EnemyList = new List<EnemyUnit>();
    m_CompanionList = new List<PlayerUnit>();
    m_CurrCompanionList = new List<PlayerUnit>();
    m_ItemList = new List<UnitItem>();
    m_SkillList = new List<UnitSkill> ();
    m_WorldMaxDistList = new List<int> ();
    m_MapGenerator = GetComponent<MapGenerator> ();




    BGMManager.Instance.GetGameManager ();


    // Stage starts at 1. The world-1 check near the end of Awake raises it to 4.
    iStageLv = 1;
    bLastMode = false;

    // Both gates start open, so the first tap can fire swords and the first sun event can run.
    bSummonSwordAvailable = true;
    bCanSunRiseOrSet = true;


    // Both branches add the same entries in the same order with the same numbers; only the display
    // names differ. Any change to a stat or to list order has to be made in both branches.
    if (BGMManager.bIsKorean) {
            // The float argument is drawn by Random.Range once per template when Awake runs, not
            // once per spawn. Every copy made from a template in this session shares that drawn
            // value.
            m_EnemyList.Add(new EnemyUnit(1, "좀비", "Zombie",  400, 50,  60,  30, Random.Range(0.25f, 0.28f), 1));
            m_EnemyList.Add(new EnemyUnit(2, "좀비", "Zombie",  400, 150, 70,  20, Random.Range(0.25f, 0.28f), 1));
            m_EnemyList.Add(new EnemyUnit(3, "좀비", "Zombie",  500, 100, 90,  25, Random.Range(0.21f, 0.24f), 1));
            m_EnemyList.Add(new EnemyUnit(4, "좀비", "Zombie",  450, 150, 70,  20, Random.Range(0.20f, 0.28f), 1));
            m_EnemyList.Add(new EnemyUnit(5, "좀비", "Zombie",  400, 100, 60,  30, Random.Range(0.21f, 0.25f), 1));
            m_EnemyList.Add(new EnemyUnit(6, "좀비", "Zombie",  500, 150, 80,  35, Random.Range(0.25f, 0.28f), 1));
            m_EnemyList.Add(new EnemyUnit(7, "좀비", "Zombie",  400, 100, 100, 25, Random.Range(0.19f, 0.22f), 1));
            m_EnemyList.Add(new EnemyUnit(8, "좀비", "Zombie",  500, 200, 120, 30, Random.Range(0.20f, 0.28f), 1));
            m_EnemyList.Add(new EnemyUnit(9, "좀비", "Zombie",  400, 100, 70,  34, Random.Range(0.25f, 0.29f), 1));
            m_EnemyList.Add(new EnemyUnit(10, "좀비", "Zombie",  500, 200, 60,  30, Random.Range(0.22f, 0.38f), 1));

            // SummonPrince always copies this first entry. Positions are 1-based for SummonPrince
            // and SummonCivil, so inserting an entry shifts every later position and changes which
            // template an index picks.
            m_CompanionList.Add(new PlayerUnit(false, 1,   "왕자",     "S01Prince",          500, 220, 70, 90, Random.Range(0.21f, 0.24f), 1));
            m_CompanionList.Add(new PlayerUnit(false, 2,   "가드", "S02KnightYellow",  450, 100, 90, 10,  Random.Range(0.21f, 0.24f), 1));
            m_CompanionList.Add(new PlayerUnit(false, 3,   "가드", "S03Wind",          350, 100, 60, 10,  Random.Range(0.21f, 0.24f), 1));
            m_CompanionList.Add(new PlayerUnit(false, 4,   "가드", "S04Ninja",         400, 100, 140, 10, Random.Range(0.21f, 0.24f), 1));
            m_CompanionList.Add(new PlayerUnit(false, 5,   "가드", "S05KnightCH",      490, 100, 160, 10, Random.Range(0.21f, 0.24f), 1));
            m_CompanionList.Add(new PlayerUnit(false, 6,   "가드", "S06Ranger",        320, 100, 100, 30, Random.Range(0.21f, 0.24f), 2));
            m_CompanionList.Add(new PlayerUnit(false, 7,   "가드", "S07MooGongHae",    290, 50, 90, 10,  Random.Range(0.21f, 0.24f), 1));
            m_CompanionList.Add(new PlayerUnit(false, 8,   "가드", "S08Gladiator",     453, 60, 140, 10, Random.Range(0.21f, 0.24f), 1));
            m_CompanionList.Add(new PlayerUnit(false, 9,   "가드", "S09FighterLeaf",    500, 60, 170, 10,  Random.Range(0.21f, 0.24f), 1));
            m_CompanionList.Add(new PlayerUnit(false, 10,  "가드", "S10KnightPing",    600, 200, 80, 10,  Random.Range(0.21f, 0.24f), 1));
            m_CompanionList.Add(new PlayerUnit(false, 11,  "가드", "S11TT",            330, 150, 3, 15,   Random.Range(0.15f, 0.18f), 2));
            m_CompanionList.Add(new PlayerUnit(false, 12,  "가드", "S12MaWang",        500, 200, 150, 80, Random.Range(0.21f, 0.24f), 1));
            // Positions 13–17 hold entries built with 113–117 as their second argument.
            // SummonCivil stores the drawn list position in iNum, not that argument.
            m_CompanionList.Add(new PlayerUnit(false, 113, "가드", "S13KnightLynn",    300, 200, 300, 80, Random.Range(0.21f, 0.24f), 1));
            m_CompanionList.Add(new PlayerUnit(false, 114, "가드", "S14DragonKnight",  400, 100, 200, 50, Random.Range(0.21f, 0.24f), 1));
            m_CompanionList.Add(new PlayerUnit(false, 115, "가드", "S15Penguin",       450, 100, 300, 80, Random.Range(0.21f, 0.24f), 1));
            m_CompanionList.Add(new PlayerUnit(false, 116, "가드", "S16GuardCheek",    350, 100, 120, 80, Random.Range(0.21f, 0.24f), 1));
            m_CompanionList.Add(new PlayerUnit(false, 117, "가드", "S17SecretWoman",   750, 100, 500, 80, Random.Range(0.21f, 0.24f), 1));

            // These 25 entries take positions 18–42. They are reached only by SummonCivil's
            // general draw, which picks from positions 2 to 41.
            m_CompanionList.Add(new PlayerUnit(false, 13,  "생존자",  "NPC01", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 14,  "생존자",  "NPC02", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 15,  "생존자",  "NPC03", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 16,  "생존자",  "NPC04", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 17,  "생존자",  "NPC05", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 18,  "생존자",  "NPC06", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 19,  "생존자",  "NPC07", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 20,  "생존자",  "NPC08", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 21,  "생존자",  "NPC09", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 22,  "생존자",  "NPC10", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 23,  "생존자",  "NPC11", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 24,  "생존자",  "NPC12", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 25,  "생존자",  "NPC13", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 26,  "생존자",  "NPC14", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 27,  "생존자",  "NPC15", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 28,  "생존자",  "NPC17", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 29,  "생존자",  "NPC18", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 30,  "생존자",  "NPC19", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 31,  "생존자",  "NPC20", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 32,  "생존자",  "NPC21", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 33,  "생존자",  "NPC22", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 34,  "생존자",  "NPC23", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 35,  "생존자",  "NPC24", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 36,  "생존자",  "NPC25", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));
            m_CompanionList.Add(new PlayerUnit(false, 37,  "생존자",  "NPC26", 50, 40, 0, 10, Random.Range(0.08f, 0.12f), 5));

            m_ItemList.Add(new UnitItem(1, "포션(HP)",         "PotionPink", 50, 99));
            m_ItemList.Add(new UnitItem(2, "포션(SPD)",        "PotionGreen", 70, 99));
            m_ItemList.Add(new UnitItem(3, "포션(MP)",  "PotionBlue", 100, 99));
            m_ItemList.Add(new UnitItem(4, "시간포탈", "Clock", 400, 99));
            m_ItemList.Add(new UnitItem(5, "차원폭탄", "Bomb", 70, 99));
            // Three entries have an empty third argument and share their names and the values 15,
            // 63 and 78 with the three skills added below.
            m_ItemList.Add(new UnitItem(10, "검의땅","", 300, 15));
            m_ItemList.Add(new UnitItem(11, "비행", "", 300, 63));
            m_ItemList.Add(new UnitItem(12, "차원균열자", "", 300, 78));
            m_ItemList.Add(new UnitItem(20, "헬프박스", "Box", 120, 99));
            m_ItemList.Add(new UnitItem(21, "헬프메일", "Mail", 210, 99));
            m_ItemList.Add(new UnitItem(40, "장비:무기", "Sword", 200, 99));
            m_ItemList.Add(new UnitItem(41, "장비:방패", "Shield", 120, 99));
            m_ItemList.Add(new UnitItem(30, "Turquoise", "GemTurquoise", 20,  99));
            m_ItemList.Add(new UnitItem(31, "Yellow", "GemYellow", 30,  99));
            m_ItemList.Add(new UnitItem(32, "Purple", "GemPurple", 50,  99));
            m_ItemList.Add(new UnitItem(33, "Blue", "GemBlue", 100,  99));
            m_ItemList.Add(new UnitItem(34, "Pink", "GemPink", 300,  99));

            m_SkillList.Add(new UnitSkill (false , 0, "검의땅", 15, 300, 0));
            m_SkillList.Add(new UnitSkill (false , 1, "비행", 63, 250, 0));
            m_SkillList.Add(new UnitSkill (false , 2, "차원균열자", 78, 400, 0));

            m_WorldMaxDistList.Add (400);
            m_WorldMaxDistList.Add (1000);
            m_WorldMaxDistList.Add (1000);
            m_WorldMaxDistList.Add (1000);
            m_WorldMaxDistList.Add (1000);
            m_WorldMaxDistList.Add (1000);

        } else {
            m_EnemyList.Add (new EnemyUnit (1, "Zombie",      "Zombie",  400, 50,  60,  30, Random.Range (0.25f, 0.28f), 1));

            m_EnemyList.Add (new EnemyUnit (2, "Zombie",      "Zombie",  400, 150, 70,  20, Random.Range (0.25f, 0.28f), 1));

            m_EnemyList.Add (new EnemyUnit (3, "Zombie",      "Zombie",  500, 100, 90,  25, Random.Range (0.21f, 0.24f), 1));

            m_EnemyList.Add (new EnemyUnit (4, "Zombie",      "Zombie",  450, 150, 70,  20, Random.Range (0.20f, 0.28f), 1));
            m_EnemyList.Add (new EnemyUnit (5, "Zombie",      "Zombie",  400, 100, 60,  30, Random.Range (0.21f, 0.25f), 1));

            m_EnemyList.Add (new EnemyUnit (6, "Zombie",      "Zombie",  500, 150, 80,  35, Random.Range (0.25f, 0.28f), 1));
            m_EnemyList.Add (new EnemyUnit (7, "Zombie",      "Zombie",  400, 100, 100, 25, Random.Range (0.19f, 0.22f), 1));
            m_EnemyList.Add (new EnemyUnit (8, "Zombie",      "Zombie",  500, 200, 120, 30, Random.Range (0.20f, 0.28f), 1));
            m_EnemyList.Add (new EnemyUnit (9, "Zombie",      "Zombie",  400, 100, 70,  34, Random.Range (0.25f, 0.29f), 1));
            m_EnemyList.Add (new EnemyUnit (10, "Zombie",      "Zombie",  500, 200, 60,  30, Random.Range (0.22f, 0.38f), 1));

            m_CompanionList.Add (new PlayerUnit (false, 1, "Prince",   "S01Prince", 500, 220, 70, 90, Random.Range (0.21f, 0.24f), 1));
            m_CompanionList.Add (new PlayerUnit (false, 2, "Guard", "S02KnightYellow",  450, 100, 90, 10, Random.Range (0.21f, 0.24f), 1));
            m_CompanionList.Add (new PlayerUnit (false, 3, "Guard", "S03Wind",          350, 100, 60, 10, Random.Range (0.21f, 0.24f), 1));
            m_CompanionList.Add (new PlayerUnit (false, 4, "Guard", "S04Ninja",         400, 100, 140, 10, Random.Range (0.21f, 0.24f), 1));
            m_CompanionList.Add (new PlayerUnit (false, 5, "Guard", "S05KnightCH",      490, 100, 160, 10, Random.Range (0.21f, 0.24f), 1));
            m_CompanionList.Add (new PlayerUnit (false, 6, "Guard", "S06Ranger",        320, 100, 100, 30, Random.Range (0.21f, 0.24f), 2));
            m_CompanionList.Add (new PlayerUnit (false, 7, "Guard", "S07MooGongHae",    290, 50, 90, 10, Random.Range (0.21f, 0.24f), 1));
            m_CompanionList.Add (new PlayerUnit (false, 8, "Guard", "S08Gladiator",     453, 60, 140, 10, Random.Range (0.21f, 0.24f), 1));
            m_CompanionList.Add (new PlayerUnit (false, 9, "Guard", "S09FighterLeaf",   500, 60, 170, 10, Random.Range (0.21f, 0.24f), 1));
            m_CompanionList.Add (new PlayerUnit (false, 10, "Guard", "S10KnightPing",   600, 200, 80, 10, Random.Range (0.21f, 0.24f), 1));
            m_CompanionList.Add (new PlayerUnit (false, 11, "Guard", "S11TT",           330, 150, 3, 15, Random.Range (0.15f, 0.18f), 2));
            m_CompanionList.Add (new PlayerUnit (false, 12, "Guard", "S12MaWang",       500, 200, 150, 80, Random.Range (0.21f, 0.24f), 1));
            m_CompanionList.Add (new PlayerUnit (false, 113, "Guard", "S13KnightLynn",   300, 200, 300, 80, Random.Range (0.21f, 0.24f), 1));
            m_CompanionList.Add (new PlayerUnit (false, 114, "Guard", "S14DragonKnight", 400, 100, 200, 50, Random.Range (0.21f, 0.24f), 1));
            m_CompanionList.Add (new PlayerUnit (false, 115, "Guard", "S15Penguin",      450, 100, 300, 80, Random.Range (0.21f, 0.24f), 1));
            m_CompanionList.Add (new PlayerUnit (false, 116, "Guard", "S16GuardCheek",   350, 100, 120, 80, Random.Range (0.21f, 0.24f), 1));
            m_CompanionList.Add (new PlayerUnit (false, 117, "Guard", "S17SecretWoman",  750, 100, 500, 80, Random.Range (0.21f, 0.24f), 1));

            m_CompanionList.Add (new PlayerUnit (false, 13, "Survivor", "NPC01", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 14, "Survivor", "NPC02", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 15, "Survivor", "NPC03", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 16, "Survivor", "NPC04", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 17, "Survivor", "NPC05", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 18, "Survivor", "NPC06", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 19, "Survivor", "NPC07", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 20, "Survivor", "NPC08", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 21, "Survivor", "NPC09", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 22, "Survivor", "NPC10", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 23, "Survivor", "NPC11", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 24, "Survivor", "NPC12", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 25, "Survivor", "NPC13", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 26, "Survivor", "NPC14", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 27, "Survivor", "NPC15", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 28, "Survivor", "NPC17", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 29, "Survivor", "NPC18", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 30, "Survivor", "NPC19", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 31, "Survivor", "NPC20", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 32, "Survivor", "NPC21", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 33, "Survivor", "NPC22", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 34, "Survivor", "NPC23", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 35, "Survivor", "NPC24", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 36, "Survivor", "NPC25", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));
            m_CompanionList.Add (new PlayerUnit (false, 37, "Survivor", "NPC26", 50, 40, 0, 10, Random.Range (0.08f, 0.12f), 5));

            m_ItemList.Add (new UnitItem (1, "Potion(HP)", "PotionPink", 50, 99));
            m_ItemList.Add (new UnitItem (2, "Potion(SPD)", "PotionGreen", 70, 99));
            m_ItemList.Add (new UnitItem (3, "Potion(MP)", "PotionBlue", 100, 99));
            m_ItemList.Add (new UnitItem (4, "TimeRewinder", "Clock", 400, 99));
            m_ItemList.Add (new UnitItem (5, "D.Bomber", "Bomb", 70, 99));
            m_ItemList.Add (new UnitItem (10, "SwordLand", "", 300, 15));
            m_ItemList.Add (new UnitItem (11, "Aviation", "", 300, 63));
            m_ItemList.Add (new UnitItem (12, "D.Breaker", "", 300, 78));
            m_ItemList.Add (new UnitItem (20, "HelpBox", "Box", 120, 99));
            m_ItemList.Add (new UnitItem (21, "HelpMail", "Mail", 210, 99));
            m_ItemList.Add (new UnitItem (40, "Sword", "Sword", 200, 99));
            m_ItemList.Add (new UnitItem (41, "Shield", "Shield", 120, 99));
            m_ItemList.Add(new UnitItem(30, "Turquoise", "GemTurquoise", 20,  99));
            m_ItemList.Add(new UnitItem(31, "Yellow", "GemYellow", 30,  99));
            m_ItemList.Add(new UnitItem(32, "Purple", "GemPurple", 50,  99));
            m_ItemList.Add(new UnitItem(33, "Blue", "GemBlue", 100,  99));
            m_ItemList.Add(new UnitItem(34, "Pink", "GemPink", 300,  99));

            m_SkillList.Add(new UnitSkill (false, 0, "SwordLand", 15, 300, 0));
            m_SkillList.Add(new UnitSkill (false, 1, "Avitation", 63, 250, 0));
            m_SkillList.Add(new UnitSkill (false, 2, "D.Breaker", 78, 400, 0));

            m_WorldMaxDistList.Add (400);
            m_WorldMaxDistList.Add (1000);
            m_WorldMaxDistList.Add (1000);
            m_WorldMaxDistList.Add (1000);
            m_WorldMaxDistList.Add (1000);
			m_WorldMaxDistList.Add (1000);

        }

// Sword 0 is owned from the start, so SelectSword always has at least one index to draw from.
iPlayerOwnSwordGroup.Add (0);




// These writes change the prototype objects themselves. SummonSwordsIEnum copies these four fields
// onto each instance after Instantiate, so edits here reach every sword fired later.
m_SwordList[0].iSwordNum = 0;
m_SwordList[0].iAddedDMG = 1;
m_SwordList[0].iAddedMana = 3;
m_SwordList[0].fEliteDmgMultiple = 0.8f;
m_SwordList[1].iSwordNum = 1;
m_SwordList[1].iAddedDMG = 2;
m_SwordList[1].iAddedMana = 4;
m_SwordList[1].fEliteDmgMultiple = 1f;
m_SwordList[2].iSwordNum = 2;
m_SwordList[2].iAddedDMG = 3;
m_SwordList[2].iAddedMana = 4;
m_SwordList[2].fEliteDmgMultiple = 1.2f;
m_SwordList[3].iSwordNum = 3;
m_SwordList[3].iAddedDMG = 4;
m_SwordList[3].iAddedMana = 5;
m_SwordList[3].fEliteDmgMultiple = 0.9f;
m_SwordList[4].iSwordNum = 4;
m_SwordList[4].iAddedDMG = 6;
m_SwordList[4].iAddedMana = 5;
m_SwordList[4].fEliteDmgMultiple = 1.7f;
m_SwordList[5].iSwordNum = 5;
m_SwordList[5].iAddedDMG = 8;
m_SwordList[5].iAddedMana = 6;
m_SwordList[5].fEliteDmgMultiple = 1.9f;
m_SwordList[6].iSwordNum = 6;
m_SwordList[6].iAddedDMG = 10;
m_SwordList[6].iAddedMana = 9;
m_SwordList[6].fEliteDmgMultiple = 3.8f;
m_SwordList[7].iSwordNum = 7;
m_SwordList[7].iAddedDMG = 14;
m_SwordList[7].iAddedMana = 7;
m_SwordList[7].fEliteDmgMultiple = 2.8f;
m_SwordList[8].iSwordNum = 8;
m_SwordList[8].iAddedDMG = 15;
m_SwordList[8].iAddedMana = 9;
m_SwordList[8].fEliteDmgMultiple = 4.8f;
m_SwordList[9].iSwordNum = 9;
m_SwordList[9].iAddedDMG = 20;
m_SwordList[9].iAddedMana = 7;
m_SwordList[9].fEliteDmgMultiple = 4.3f;
m_SwordList[10].iSwordNum = 10;
m_SwordList[10].iAddedDMG = 25;
m_SwordList[10].iAddedMana = 10;
m_SwordList[10].fEliteDmgMultiple = 1.6f;



m_SwordList[11].iSwordNum = 11;
m_SwordList[11].iAddedDMG = 18;
m_SwordList[11].iAddedMana = 9;
m_SwordList[11].fEliteDmgMultiple = 4.8f;
m_SwordList[12].iSwordNum = 12;
m_SwordList[12].iAddedDMG = 25;
m_SwordList[12].iAddedMana = 8;
m_SwordList[12].fEliteDmgMultiple = 7.8f;
m_SwordList[13].iSwordNum = 13;
m_SwordList[13].iAddedDMG = 40;
m_SwordList[13].iAddedMana = 11;
m_SwordList[13].fEliteDmgMultiple = 1.3f;






    // StartCoroutine runs each coroutine up to its first yield right away. SecCounter reads
    // m_PlayerUnit.iINT during that first step, so m_PlayerUnit must be assigned before Awake.
    StartCoroutine (GarbageChecker ());
    StartCoroutine (SecCounter ());
    StartCoroutine (DayTimeController ());

    // Scene number 3 selects what MusicStart plays for normal play. CallResultDisplay switches it
    // to 5 and the win path in SecCounter to 6.
    if (BGMManager.Instance != null) {
      BGMManager.iSceneNum = 3;
      if (BGMManager.bMusicOn) {
        BGMManager.Instance.MusicStart ();
      }
    }


// AutoOnBtn
  if (TollAutoBtnRef != null) {
					StopCoroutine (TollAutoBtnRef);
				}

				// Starts the pulsing animation of the auto button, the same one AutoToggle shows
				// while auto attack is off.
				TollAutoBtnRef = TollAutoBtn (true);
				StartCoroutine (TollAutoBtnRef);

bIsGlobalPaused = false;
iCurrentTextBoxIndex = 0;

// World 1 starts three levels higher, so its first enemies and civilians are built with iStageLv
// 4.
if (BGMManager.iWorldNum == 1) {
iStageLv+=3;
}
// Opens a return gate after 40 s and again every 80 s after that.
StartCoroutine (TimeWindCaller());
  }
  // Here, Initialize Game Config - End

int pointerID;
Vector3 touchedPos;

Ray ray;

  /// <summary>
  /// Each frame, a touch or a held mouse button that is not over UI becomes a sword volley. The ray
  /// is cast 5000 units, an enemy receiver wins over land, and the target point goes to
  /// SummonSwords with 99 so the MP cost and cooldown apply.
  /// </summary>
  void Update () {

if (bIsGlobalPaused) {
return ;
}

      if (Input.GetKeyUp (KeyCode.Escape)) {
          if (BGMManager.bSoundOn) {
            BGMManager.Instance.SoundPlay (0);
          }
      	  m_UIMenuPopUp.CallMenuBTN ();
      }
    
    // Every touch is checked each frame. Because SummonSwords has a 0.1 s gate, at most one volley
    // starts per 0.1 s however many fingers are down.
    if (pointerID != -1) {
      if (Input.touchCount >0) {
        for (int i=0; i< Input.touchCount; i++) {
          Touch touch = Input.GetTouch(i);
          // Touches that land on UI elements are skipped so buttons don't also fire swords.
          if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(touch.fingerId)) {
           // Began, Moved and Stationary all count, so a held finger keeps firing at the cooldown
           // rate. Ended and Canceled touches do nothing.
           if ( touch.phase == TouchPhase.Began || 
              touch.phase == TouchPhase.Moved || 
              touch.phase == TouchPhase.Stationary) {
            ray = Camera.main.ScreenPointToRay(touch.position);
              
         RaycastHit[] hits = Physics.RaycastAll(ray, 5000);
         // With a single hit, its tag alone decides the target. A hit on a collider with any other
         // tag fires nothing.
         if (hits.Length == 1) {
         if (hits[0].collider.CompareTag ("EnemyRayRecicever")) {
            // Leads a moving enemy by aiming at its position plus 20 times its adj_currVel on x
            // and z. For example, at x 10 with adj_currVel.x 0.5 the aim x is 20. The Vector2's y
            // carries world z.
            SummonSwords (new Vector2 (hits[0].transform.position.x + hits[0].collider.gameObject.GetComponentInParent<EnemyUnit> ().adj_currVel.x * 20 , hits[0].transform.position.z + hits[0].collider.gameObject.GetComponentInParent<EnemyUnit> ().adj_currVel.z * 20), 99);    
          } else if (hits[0].collider.CompareTag ("Land")) {
            SummonSwords (new Vector2 (hits[0].point.x, hits[0].point.z), 99);    
          }
         } else {


    // With several hits, the first enemy receiver in the array is the target. The return leaves
    // Update entirely, so any remaining touches are not handled this frame.
    foreach (RaycastHit hit in hits) {
         if (hit.collider.CompareTag ("EnemyRayRecicever")) {
            SummonSwords (new Vector2 (hit.transform.position.x + hit.collider.gameObject.GetComponentInParent<EnemyUnit> ().adj_currVel.x * 20 , hit.transform.position.z + hit.collider.gameObject.GetComponentInParent<EnemyUnit> ().adj_currVel.z * 20), 99);    
          	return ;
          }
    }

         
       // Reached only when no enemy receiver was hit. The first Land hit in the array is used, at
       // its exact hit point and with no lead.
       foreach (RaycastHit hit in hits) {
            if (hit.collider.CompareTag ("Land")) {
            SummonSwords (new Vector2 (hit.point.x, hit.point.z), 99);    
            break;
          }
      }

      }

      }  
    }}}
  } else {
      // In the mouse branch, firing is suppressed while either joystick is active, so dragging a
      // stick doesn't also summon swords.
      if (UltimateJoystick.GetJoystickState ("CAMERAJoystick") || UltimateJoystick.GetJoystickState ("WASDJoystick")) {
          return ;
      }
      
        if (Input.GetMouseButton (0)) {
        	if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(pointerID)) {
	      ray = Camera.main.ScreenPointToRay(Input.mousePosition);
  
 RaycastHit[] hits = Physics.RaycastAll(ray, 5000);
 		if (hits.Length == 1) {
         if (hits[0].collider.CompareTag ("EnemyRayRecicever")) {
            SummonSwords (new Vector2 (hits[0].transform.position.x + hits[0].collider.gameObject.GetComponentInParent<EnemyUnit> ().adj_currVel.x * 20 , hits[0].transform.position.z + hits[0].collider.gameObject.GetComponentInParent<EnemyUnit> ().adj_currVel.z * 20), 99);    
          } else if (hits[0].collider.CompareTag ("Land")) {
            SummonSwords (new Vector2 (hits[0].point.x, hits[0].point.z), 99);    
          }
         } else {


  	  foreach (RaycastHit hit in hits) {
         if (hit.collider.CompareTag ("EnemyRayRecicever")) {
            SummonSwords (new Vector2 (hit.transform.position.x + hit.collider.gameObject.GetComponentInParent<EnemyUnit> ().adj_currVel.x * 20 , hit.transform.position.z + hit.collider.gameObject.GetComponentInParent<EnemyUnit> ().adj_currVel.z * 20), 99);    
          	return ;
          }
    }

          
	 foreach (RaycastHit hit in hits) {
            if (hit.collider.CompareTag ("Land")) {
            SummonSwords (new Vector2 (hit.point.x, hit.point.z), 99);    
            break;
          }
      }
          }
          }
          }
          
        }
        

return;
  }


	/// <summary>
	/// Every 11 s, once more than 30 swords are tracked, each flagged sword has a 70% chance of
	/// being destroyed and dropped from the list, so cleanup is spread over several passes.
	/// UnloadUnusedAssets runs on every pass, even when nothing is removed.
	/// </summary>
	private IEnumerator GarbageChecker () {

		for (;;) {
			
			if (m_ProjectileList.Count > 30) {
				

				// The loop walks backwards so that removing an entry doesn't shift entries that
				// have not been visited yet.
				for (int i=m_ProjectileList.Count-1; i>=0; i--) {
				if (m_ProjectileList[i].bThisWillbeDestroyed && (Random.Range (0,100) < 70)) {
					m_ProjectileList[i].DestructSelf (2);
					m_ProjectileList.Remove (m_ProjectileList[i]);
				}
				}
			}

			Resources.UnloadUnusedAssets ();

			yield return new WaitForSeconds (11f);
		}
	}



  
  // count per second
  private IEnumerator SecCounter () {
    // Game clock for the round: each pass refreshes sword stats, waits a second, and then updates
    // score, time and end checks. Either ending breaks the loop for good. The world number is read
    // once here, so later changes to BGMManager.iWorldNum don't affect the score rate.
    int tempWorldNum = BGMManager.iWorldNum;
    for (;;) {
    	
    	// Integer division: iINT 7 gives (7+3)/5+2 = 4 swords per volley, and iINT 2 gives 3.
    	// Sword speed is 10 plus iINT, for example 17.
    	iSwordCount = (m_PlayerUnit.iINT + 3) / 5 + 2;
    	iSwordSPD = 10 + m_PlayerUnit.iINT;
      // Check over per second
      yield return new WaitForSeconds (1f);
      if ((m_PlayerUnit.iState != 2)) {
        // The product is an integer before the float divide: 6 companions in world 1 give 6·3/3 =
        // 6 points, and 5 companions in world 0 give 10/3, truncated to 3.
        iSurvivedScore += (int)(m_CurrCompanionList.Count * (tempWorldNum + 2) / 3f);
      }
		// Counts seconds without reset. Every 126 s, one full light cycle in DayTimeController,
		// DayLightCalibrator turns the sun the rest of the way round and then zeroes lightTimeNum.
		iHourPermanent++;

		if (iHourPermanent % 126 == 0) {
		StartCoroutine (DayLightCalibrator ( 360 - lightTimeNum / 126 * 126 ));
		}

		// An in-game day lasts 18 s: iHour runs 0 to 17, and on the 18th second it resets and iDay
		// goes up.
		if ((iHour + 1) == 18) {
		iHour = 0;


		  // A week counts only at a rollover where iDay is a multiple of 7 after the ready flag
		  // was set. The first count is at rollover 8 (iDay 7), the next at rollover 15, and the
		  // seventh at rollover 50, about 900 s in. From then on, each further week calls the army
		  // again.
		  if (iDay % 7 == 0 && IsReadyForNewWeek) {
          IsReadyForNewWeek = false;
          iRealDay ++;
          if (iRealDay >= 7) {
          DisplayMSG (CallKingdomArmy());
			bLastMode = true;
          }
          }

		iDay++;

		} else {
		iHour ++;
		}

		// Checked every second, so the flag is set during day 6 of each week and is waiting for
		// the next rollover at a multiple of 7.
		if ((iDay%7) == 6) {
		IsReadyForNewWeek = true;
		}



      // The round is lost when fewer than 2 companions remain. The restart coroutine is stored on
      // the player before it starts, and this loop ends.
      if (m_CurrCompanionList.Count < 2) {
        if (BGMManager.bIsKorean) {
          DisplayMSG ("실패. 당신은 모든 생존자들을 잃었어요...");
        } else {
          DisplayMSG ("Mission Failed. You Lost All Survivors... ");
        }
        m_PlayerUnit.RestartSceneRef = m_PlayerUnit.RestartScene();
				StartCoroutine(m_PlayerUnit.RestartSceneRef);
        break;
      }


      // The win check runs only once the army has been called. It needs the live enemy list to be
      // completely empty.
      if (bLastMode && m_CurrEnemyList.Count == 0) {
        if (BGMManager.bIsKorean) {
          DisplayMSG ("승리! 당신은 좀비들을 모두 무찌르고 사람들을 구했어요!");

        } else {
          DisplayMSG("Win! You Deafeated All Zombies And Saved the World!");
        }
        yield return new WaitForSeconds (2f);
 if (BGMManager.Instance != null) {
      BGMManager.iSceneNum = 6;
      if (BGMManager.bMusicOn) {
        BGMManager.Instance.MusicStart ();
      }
    }


     if (BGMManager.bIsKorean) {
          DisplayMSG ("축하드려요!");
        } else {
          DisplayMSG ("Conglatuation!");
        }
        yield return new WaitForSeconds (2f);

        if (BGMManager.bIsKorean) {
          DisplayMSG ("최종 점수: " + iSurvivedScore);

        } else {
          DisplayMSG ("Final Score: " + iSurvivedScore);
        }

        yield return new WaitForSeconds (1f);
        // The bonus is 100000 times (world number + 1) and is added after the final score message,
        // so the figure shown doesn't include it.
        iSurvivedScore += 100000 * (BGMManager.iWorldNum + 1);
        yield return new WaitForSeconds (1f);

        StartCoroutine(m_PlayerUnit.RestartSceneInWin());
        break;
      }
      



    }


  }




/// <summary>
/// Returns true exactly once per change of bIsDay. It copies the new value into bIsDaySaved, so the
/// next call returns false until bIsDay flips again.
/// </summary>
public bool DayNightVarChecker () {
bool bReturn = false;
if (bIsDaySaved != bIsDay) {
bReturn = true;
bIsDaySaved = bIsDay;
} else { bReturn = false;}

return bReturn;
}



/// <summary>
/// Moves lightTimeNum by the given amount in 40 steps of 0.05 s (2 s in all), moving the sky offset
/// by the matching fraction of a turn. It then puts both back to their values at the start of the
/// cycle.
/// </summary>
private IEnumerator DayLightCalibrator (float lightTimeNumDiff) {
for (int i=0; i<40; i++) {
lightTimeNum += lightTimeNumDiff / 40;
fxSky += lightTimeNumDiff / 40 / 360;
yield return new WaitForSeconds (0.05f);
}
lightTimeNum = 0;
fxSky = - 0.25f;
}


public bool bIsDay;
public int iHourPermanent; // to calibrate lighttimenum
/// <summary>
/// Hour within the in-game day, 0 to 17. SecCounter advances it once a second.
/// </summary>
public int iHour;
/// <summary>
/// Number of 18-second days since the scene began. Its value mod 7 marks where the current week
/// stands.
/// </summary>
public int iDay;
public int iRealDay; // evey 7, day passed
/// <summary>
/// Latches between day 6 of a week and the next rollover, so each week is counted once.
/// </summary>
bool IsReadyForNewWeek;

/// <summary>
/// Last value of bIsDay seen by DayNightVarChecker.
/// </summary>
bool bIsDaySaved;

/// <summary>
/// fANGvelocity is in degrees per second. fxSky is the sky texture's horizontal offset, where a
/// full turn of 360° moves it by 1.
/// </summary>
float fFramex, fANGvelocity, fxSky;
public GameObject m_Light;
public Light m_LightInfo;
/// <summary>
/// Sun angle in degrees, allowed to grow past 360. Users take it modulo 360.
/// </summary>
public float lightTimeNum;
public GameObject m_SkyDome;
public GameObject m_Stars;
public GameObject m_Moons;
public MeshRenderer m_SkyDomeRenderer;
/// <summary>
/// Drives the day and night cycle on real time: every 0.15 s it scrolls the sky dome texture and
/// turns the light. Each time the angle enters the sunset or sunrise window, it hands off to
/// SunRiseOrSunSet.
/// </summary>
private IEnumerator DayTimeController () {
yield return new WaitForSeconds (0.001f);
lightTimeNum = 0;
fxSky = -0.25f; 
bIsDay = true;
m_Stars.gameObject.SetActive (false);
m_Moons.gameObject.SetActive (false);

// pers 1 sec, Degree 360 (day), 180 (half day, day, or night)
fANGvelocity = 360 / 126f; // 360 : Max Motion Degree; one day = 126 sec
fFramex = 0.15f; // per 0.15sec
for (;;) {
	// Real-time waits keep the sky moving even when the time scale is changed.
	yield return new WaitForSecondsRealtime (fFramex);
	m_SkyDomeRenderer.materials[0].mainTextureOffset = new Vector2(fxSky, 0f);
	fxSky += fANGvelocity * fFramex / 360f;
	lightTimeNum += fANGvelocity * fFramex;
	m_Light.transform.localRotation = Quaternion.Euler (lightTimeNum % 360, -30, 0);
  
	// Sunset fires while the angle mod 360 is within 145–155 during the day. That window lasts
	// about 3.5 s, and the 10-second lockout in bCanSunRiseOrSet stops it firing again within it.
	if ((lightTimeNum % 360  - 150) <= 5 && (lightTimeNum % 360  - 150) >= -5 && bIsDay && bCanSunRiseOrSet) {
    StartCoroutine (SunRiseOrSunSet(false));
	}

	// Sunrise uses the 325–335 window at night. Each companion also gets GenerateMoreItem at every
	// sunrise.
	if ((lightTimeNum % 360 - 330) <= 5 && (lightTimeNum % 360 - 330) >= -5 && !bIsDay && bCanSunRiseOrSet) {
    StartCoroutine (SunRiseOrSunSet (true));
    GenerateMoreItem ();
	}
	}
	
}

bool bCanSunRiseOrSet;

/// <summary>
/// Closes the sun gate for 10 s. That is longer than either angle window and longer than the light
/// fade, so one crossing causes one event.
/// </summary>
private IEnumerator SunRiseDelayer()
{
    bCanSunRiseOrSet = false;
    yield return new WaitForSeconds(10f);
    bCanSunRiseOrSet = true;
}

/// <summary>
/// Dawn raises the stage level, hides stars and moons, spawns civilians, and raises light intensity
/// from 0. Dusk starts MonsterCaller, fades the light out and disables it, and only then marks
/// night and spawns monsters.
/// </summary>
private IEnumerator SunRiseOrSunSet (bool bIsRising) {
    // The lockout starts only if the gate is still open. If the gate is already closed, the event
    // still runs, just without a new lockout.
    if (bCanSunRiseOrSet)
    {
    StartCoroutine(SunRiseDelayer());
    }
if (bIsRising) {
iStageLv++;
bIsDay = true;
m_Stars.gameObject.SetActive (false);
m_Moons.gameObject.SetActive (false);
DisplayMSG (CivilGroupPool ());
m_Light.SetActive (true);
m_LightInfo.intensity = 0;
yield return new WaitForSeconds (0.001f);
	// Intensity rises 0.005 every 0.02 s and stops above 0.9, which takes about 181 steps, or
	// roughly 3.6 s.
	while (true) {
	yield return new WaitForSeconds (0.02f);
	if (m_LightInfo.intensity <= 0.9f) {
	m_LightInfo.intensity += 0.005f;
	} else {break;}
	}
} else {
yield return new WaitForSeconds (0.001f);
	// Once bLastMode is set, dusk brings no MonsterCaller waves. Dusk still spawns its own group
	// through MonsterGroupPool below.
	if (!bLastMode) {
	StartCoroutine (MonsterCaller ());
	}
	while (true) {
        yield return new WaitForSeconds (0.02f);
        // Intensity drops 0.005 every 0.02 s. Clamping to 0 before disabling the light keeps the
        // next sunrise ramp starting from an exact 0.
        if (m_LightInfo.intensity > 0) {
            m_LightInfo.intensity -= 0.005f;
        } else {
        	m_LightInfo.intensity = 0f;
			m_Light.SetActive (false);
            break;
        }
	}
// bIsDay stays true for the whole fade, so the sunrise check can't match until the fade has
// finished.
bIsDay = false;
m_Stars.gameObject.SetActive (true);
m_Moons.gameObject.SetActive (true);
DisplayMSG (MonsterGroupPool ());
}

}



/// <summary>
/// Picks a spawn pattern and spawns it at once, then returns the message for the caller to show.
/// The chained rolls give mode 6 1.5%, mode 5 3.5%, mode 2 8.55%, mode 1 19.95%, mode 4 19.95% and
/// mode 3 46.55%.
/// </summary>
private string MonsterGroupPool () {
int iMode;
string strTemp = null;
if (Random.Range (0,100) < 5) {
if (Random.Range (0,100) < 30) {
iMode = 6;
} else { iMode = 5; }
} else if (Random.Range (0,100) < 30) {
if (Random.Range (0,100) < 30) {
iMode = 2;
} else { iMode = 1; }
} else if (Random.Range (0,100) < 30) {
iMode = 4;
} else { iMode = 3; }

if (iMode == 1) {
// Modes 1 and 3 spawn iStageLv + 4 enemies, for example 7 at stage 3. Modes 1, 2 and 6 place them
// anywhere within x and z of −150 to 149.
for (int i=0; i<(iStageLv + 4); i++) {
SummonMonster (m_EnemyRoot.transform, new Vector3 (Random.Range (- 150, 150), 0, Random.Range (- 150, 150)), false, true);
}

if (BGMManager.bIsKorean) {
strTemp = "막 일어난 좀비 몇마리가 사냥감을 찾아 나타났습니다. "; 
} else {
strTemp = "Some hiding zombies crawled over the ground..."; 
}
} else if (iMode == 2) {
// Modes 2, 4 and 6 spawn 2 + (int)(1.5 × iStageLv), for example 6 at stage 3 and 8 at stage 4.
for (int i=0; i<(2 + (int)(iStageLv * 1.5f)); i++) {
SummonMonster (m_EnemyRoot.transform, new Vector3 (Random.Range (- 150, 150), 0, Random.Range (- 150, 150)), false, true);
}

if (BGMManager.bIsKorean) {
strTemp = "막 일어난 좀비 무리가 사냥감을 찾아 나타났습니다. "; 
} else {
strTemp = "Hiding zombie group crawled over the ground..."; 
}
} else if (iMode == 3) {
for (int i=0; i<(iStageLv + 4); i++) {
if (Random.Range (0,100) < 50) {
// Mode 3 puts each enemy, on a coin flip, in one of two opposite corner squares 200–299 units out
// on both axes.
SummonMonster (m_EnemyRoot.transform, new Vector3 (Random.Range (200, 300), 0, Random.Range (200, 300)), false, true);
} else {
SummonMonster (m_EnemyRoot.transform, new Vector3 (Random.Range (- 300, - 200), 0, Random.Range (- 300, - 200)), false, true);
}
}

if (BGMManager.bIsKorean) {
strTemp = "옆마을에서 좀비 몇마리가 사냥감을 찾아 난입하였습니다. ";
} else {
strTemp = "Some zombies in the neighboring village came over here..."; 
}
} else if (iMode == 4) {
for (int i=0; i<(2 + (int)(iStageLv * 1.5f)); i++) {

// The chained rolls split enemies about evenly over four corners: 25%, then 0.75×0.33 ≈ 24.75%,
// then about 25.1%, and about 25.1% for the last.
if (Random.Range(0,100) < 25) {
SummonMonster (m_EnemyRoot.transform, new Vector3 (Random.Range (200, 300), 0, Random.Range (200, 300)), false, true);
} 
else if (Random.Range(0,100) < 33) {
SummonMonster (m_EnemyRoot.transform, new Vector3 (Random.Range (200, 300), 0, Random.Range (- 300, - 200)), false, true);
} 
else if (Random.Range(0,100) < 50) {
SummonMonster (m_EnemyRoot.transform, new Vector3 (Random.Range (- 300, - 200), 0, Random.Range (200, 300)), false, true);
} 
else {
SummonMonster (m_EnemyRoot.transform, new Vector3 (Random.Range (- 300, - 200), 0, Random.Range (- 300, - 200)), false, true);
}

}

if (BGMManager.bIsKorean) {
strTemp = "조심하세요! 옆마을에서 좀비 무리가 사냥감을 찾아 여기로 왔습니다. ";
} else {
strTemp = "Be careful!, a zombie group in the next village have found this place...."; 
}
} else if (iMode == 5) {
// Mode 5 spawns iStageLv + 1 elite enemies in the two opposite corners. Mode 6 spawns its larger
// count of elites near the centre.
for (int i=0; i<(1 + iStageLv); i++) {
if (Random.Range (0,100) < 50) {
SummonMonster (m_EnemyRoot.transform, new Vector3 (Random.Range (200, 300), 0, Random.Range (200, 300)), true, true);
} else {
SummonMonster (m_EnemyRoot.transform, new Vector3 (Random.Range (- 300, - 200), 0, Random.Range (- 300, - 200)), true, true);
}
}

if (BGMManager.bIsKorean) {
strTemp = "끔찍하네요. 강력한 엘리트 좀비가 마을로 건너왔습니다. "; 
} else {
strTemp = "Horrible! Powerful zombies have crossed the village!"; 
}
} else if (iMode == 6) {
for (int i=0; i<(2 + (int)(iStageLv * 1.5f)); i++) {
SummonMonster (m_EnemyRoot.transform, new Vector3 (Random.Range (- 150, 150), 0, Random.Range (- 150, 150)), true, true);
}

if (BGMManager.bIsKorean) {
strTemp = "신이시여... 강력한 엘리트 좀비가 땅에서 일어났습니다. "; 
} else {
strTemp = "Oh My God, Hidden Elite zombies have crawled over the ground!";
}
}


return strTemp;
}



/// <summary>
/// Spawns 15 army-only companions in a band at x 100–149 and z −50–49, and queues a follow-up
/// message 3 s later. The return value is displayed right away by SecCounter.
/// </summary>
private string CallKingdomArmy () {
// kingdom elite
for (int i=0; i<15; i++) {
SummonCivil (m_EnemyRoot.transform, new Vector3 (Random.Range (100, 150), 0, Random.Range (- 50, 50)), true);

}
StartCoroutine (KingDomArmyArrivedMSG());

if (BGMManager.bIsKorean) {
return "마침내, 강력한 왕국의 군대가 마을에 도착하였습니다. 당신은 해냈어요!"; 
} else {
 return "Finally, a mighty army of the kingdom came to save the village. You did it!"; 
}
}

	private IEnumerator KingDomArmyArrivedMSG () {
		yield return new WaitForSeconds (3f);

		if (BGMManager.bIsKorean) {
				DisplayMSG("저들과 함께 모든 좀비들을 제거하고, 이곳을 정화하세요!");
			} else {
				DisplayMSG("Kill All Zombies With Them, So You Can Clear this stage!");
			}
	}


/// <summary>
/// Dawn spawns. The chained rolls give mode 2 9%, mode 1 21%, mode 4 21% and mode 3 49%. Civilians
/// are parented under m_EnemyRoot, the same as monsters.
/// </summary>
private string CivilGroupPool () {
int iMode;
string strTemp = null;

if (Random.Range (0,100) < 30) {
if (Random.Range (0,100) < 30) {
iMode = 2;
} else { iMode = 1; }
} else if (Random.Range (0,100) < 30) {
iMode = 4;
} else { iMode = 3; }


if (iMode == 1) {
// Integer Random.Range excludes the maximum, so mode 1 spawns iStageLv+1 to iStageLv+3, for
// example 3–5 at stage 2.
for (int iCount = Random.Range (1 + iStageLv, 4 + iStageLv), i=0; i< iCount; i++) {
SummonCivil (m_EnemyRoot.transform, new Vector3 (Random.Range (- 100, 100), 0, Random.Range (- 100, 100)), false);
}

if (BGMManager.bIsKorean) {
strTemp = "아침이 되자 숨어있던 사람들이 용기를 내서 나왔습니다."; 
} else {
strTemp = "Those who were hiding came out of courage."; 
}
} else if (iMode == 2) {
// The float overload is truncated: at stage 2, Random.Range(3, 5) gives 3 or 4, and 5 only when
// the draw hits the maximum exactly.
for (int iCount = (int)Random.Range (1 + iStageLv, 2 + iStageLv * 1.5f), i=0; i<iCount; i++) {
SummonCivil (m_EnemyRoot.transform, new Vector3 (Random.Range (- 150, 150), 0, Random.Range (- 150, 150)), false);
}

if (BGMManager.bIsKorean) {
strTemp = "아침이 되자 집에 숨어있던 많은 사람들이 용기를 냈습니다."; 
} else {
strTemp = "Many people who were hiding came out...."; 
}
} else if (iMode == 3) {
// Mode 3 spawns iStageLv+1 or iStageLv+2 people, each placed at the east or west edge (x 200–249
// or −250 to −201, z −20 to 19).
for (int iCount = Random.Range (1 + iStageLv, 3 + iStageLv), i=0; i<iCount; i++) {
if (Random.Range (0,100) < 50) {
SummonCivil (m_EnemyRoot.transform, new Vector3 (Random.Range (200, 250), 0, Random.Range (- 20, 20)), false);
} else {
SummonCivil (m_EnemyRoot.transform, new Vector3 (Random.Range (- 250, - 200), 0, Random.Range (- 20, 20)), false);
}
}

if (BGMManager.bIsKorean) {
strTemp = "옆 마을의 사람들이 도와주러 왔습니다!"; 
} else {
strTemp = "The people of the next village came to help!"; 
}
} else if (iMode == 4) {
for (int iCount = (int)Random.Range (1 + iStageLv, 2 + iStageLv * 1.5f), i=0; i<iCount; i++) {
if (Random.Range (0,100) < 50) {
SummonCivil (m_EnemyRoot.transform, new Vector3 (Random.Range (200, 250), 0, Random.Range (- 20, 20)), false);
} else {
SummonCivil (m_EnemyRoot.transform, new Vector3 (Random.Range (- 250, - 200), 0, Random.Range (- 20, 20)), false);
}
}

if (BGMManager.bIsKorean) {
strTemp = "옆 마을의 많은 사람들이 도와주러 왔습니다!"; 
} else {
strTemp = "Many people in the village next door come to help!"; 
}
}

return strTemp;
}


/// <summary>
/// Holds only the most recently opened gate; each new gate replaces the reference.
/// </summary>
private ItemReturnGate ReturnGate;
private void OpenReturnGateSomeWhere () {

	if (BGMManager.bIsKorean) {
  	DisplayMSG ("이벤트: 시간의 문이 맵 어딘가에 열렸습니다.");
  	} else {
  	DisplayMSG ("Event: Time Winding Warp Gate has been opened SomeWhere");
  	}

	// The gate is parented under m_MagicRoot, scaled to 30 and placed at a random spot within ±350
	// on x and z.
	ReturnGate = Instantiate (m_ReturnGate, m_MagicRoot.transform);

	ReturnGate.transform.localScale = new Vector3 (30, 30, 30);

	ReturnGate.transform.position = new Vector3 (Random.Range (- 350, 350), 0, Random.Range (- 350, 350));

	
}

private IEnumerator TimeWindCaller () {

for (;;) {
yield return new WaitForSeconds (40f);
OpenReturnGateSomeWhere ();
yield return new WaitForSeconds (40f);
}

}


/// <summary>
/// Runs once per dusk, over 110 s: three chances of an extra monster wave, then one chance of
/// civilians. At stage 3 the chances are 14%, 21%, 24% and 12%.
/// </summary>
private IEnumerator MonsterCaller () {
yield return new WaitForSeconds (30f);
if (Random.Range (0,100) < (10 + (iStageLv - 1) * 2)) {
DisplayMSG (MonsterGroupPool ());
}
yield return new WaitForSeconds (20f);
if (Random.Range (0,100) < (15 + iStageLv * 2)) {
DisplayMSG (MonsterGroupPool ());
}
yield return new WaitForSeconds (30f);
if (Random.Range (0,100) < (15 + iStageLv * 3)) {
DisplayMSG (MonsterGroupPool ());
}
yield return new WaitForSeconds (30f);
if (Random.Range (0,100) < (10 + (iStageLv - 1) * 1)) {
DisplayMSG (CivilGroupPool ());
}
}
  

  // Summoning

public EnemyUnit SummonMonster (Transform m_Transform, Vector3 m_LocalPosition, bool bAsElite, bool bCallLively) {
    // The integer range excludes the maximum, so this is a 1-based position from 1 to
    // m_EnemyList.Count. It is also stored as iNum.
    int selectedEnemyNum = Random.Range (1, m_EnemyList.Count + 1);
    EnemyUnit m_EnemyTemp = (EnemyUnit)Instantiate (Resources.Load ("Prefab/EnemyChar", typeof (EnemyUnit) ), m_Transform);
    m_EnemyTemp.transform.position = m_LocalPosition;
    m_EnemyTemp.transform.localScale = new Vector3 (2f, 2f, 2f);
m_EnemyTemp.iNum = selectedEnemyNum;
    m_EnemyTemp.strName = m_EnemyList [selectedEnemyNum-1].strName;
    // A number from 11 to 40 is appended to the template's prefab name, so each spawn can take a
    // different look.
    m_EnemyTemp.strPrefabName = m_EnemyList [selectedEnemyNum-1].strPrefabName + Random.Range (11, 41);
    m_EnemyTemp.fVelocity = m_EnemyList [selectedEnemyNum-1].fVelocity;
    m_EnemyTemp.iATKType = m_EnemyList [selectedEnemyNum-1].iATKType;
    m_EnemyTemp.iMaxHPa = m_EnemyList [selectedEnemyNum-1].iMaxHPa;
    m_EnemyTemp.iMaxHPb = m_EnemyList [selectedEnemyNum-1].iMaxHPb;
    // HP is the base plus the per-level part times iStageLv, then scaled by 0.8–1.2 and truncated.
    // A template with 400 and 50 at stage 3 gives 550, ending between 440 and 659.
    m_EnemyTemp.iMaxHp = m_EnemyTemp.iMaxHPa + m_EnemyTemp.iMaxHPb * iStageLv;
    m_EnemyTemp.iMaxHp = (int)(Random.Range (0.8f, 1.2f) * m_EnemyTemp.iMaxHp);
    m_EnemyTemp.iCurrHP = m_EnemyTemp.iMaxHp;
    m_EnemyTemp.iDMGa = m_EnemyList [selectedEnemyNum-1].iDMGa;
    // Enemy damage takes only the base value, with no stage term, unlike companions.
    m_EnemyTemp.iDMG = m_EnemyTemp.iDMGa;
    m_EnemyTemp.iCurrLv = iStageLv;

    if (bAsElite) {
      m_EnemyTemp.bAsElite = true;
    } else {
      m_EnemyTemp.bAsElite = false;
    }
    m_EnemyTemp.bCallLively = bCallLively;

return m_EnemyTemp;
  }


 /// <summary>
 /// Always copies template position 1. HP and damage scale with the stage in the same way as in
 /// SummonCivil.
 /// </summary>
 public PlayerUnit SummonPrince (Transform m_Transform, Vector3 m_LocalPosition) {
    int selectedCompanionNum = 1;
    PlayerUnit m_CompanionTemp = (PlayerUnit)Instantiate (Resources.Load ("Prefab/CivilChar", typeof (PlayerUnit) ), m_Transform);
    m_CompanionTemp.transform.position = m_LocalPosition;
    m_CompanionTemp.transform.localScale = new Vector3 (2f, 2f, 2f);
    m_CompanionTemp.iNum = 1;
    m_CompanionTemp.strName = m_CompanionList [selectedCompanionNum-1].strName;
    m_CompanionTemp.strPrefabName = m_CompanionList [selectedCompanionNum-1].strPrefabName;
    m_CompanionTemp.fVelocity = m_CompanionList [selectedCompanionNum-1].fVelocity;
    m_CompanionTemp.iATKType = m_CompanionList [selectedCompanionNum-1].iATKType;
    m_CompanionTemp.iMaxHPa = m_CompanionList [selectedCompanionNum-1].iMaxHPa;
    m_CompanionTemp.iMaxHPb = m_CompanionList [selectedCompanionNum-1].iMaxHPb;
    m_CompanionTemp.iMaxHP = m_CompanionTemp.iMaxHPa + m_CompanionTemp.iMaxHPb * iStageLv;
    m_CompanionTemp.iMaxHP = (int)(Random.Range (0.8f, 1.2f) * m_CompanionTemp.iMaxHP);
    m_CompanionTemp.iCurrHP = m_CompanionTemp.iMaxHP;
    m_CompanionTemp.iDMGa = m_CompanionList [selectedCompanionNum-1].iDMGa;
    m_CompanionTemp.iDMGb = m_CompanionList [selectedCompanionNum-1].iDMGb;
    m_CompanionTemp.iDMG = m_CompanionTemp.iDMGa + m_CompanionTemp.iDMGb * iStageLv;
    // This coroutine runs on this manager, not on the companion, so it is tied to the manager's
    // lifetime.
    StartCoroutine (m_CompanionTemp.bTradeAvailableTimer());
    return m_CompanionTemp;
  }

public PlayerUnit SummonCivil (Transform m_Transform, Vector3 m_LocalPosition, bool bOnlyArmy) {
int selectedCompanionNum;
     if (bOnlyArmy) {
     // Army calls draw positions 2–17, the 16 entries after the first.
     selectedCompanionNum = Random.Range (2, 18);
     } else {
    // The general draw picks 2 to Count−1, that is positions 2 to 41 with the 42 entries Awake
    // adds.
    selectedCompanionNum = Random.Range (2, m_CompanionList.Count);
    }
    PlayerUnit m_CompanionTemp = (PlayerUnit)Instantiate (Resources.Load ("Prefab/CivilChar", typeof (PlayerUnit) ), m_Transform);
    m_CompanionTemp.transform.position = m_LocalPosition;
    m_CompanionTemp.transform.localScale = new Vector3 (2f, 2f, 2f);
    m_CompanionTemp.iNum = selectedCompanionNum;
    m_CompanionTemp.strName = m_CompanionList [selectedCompanionNum-1].strName;
    m_CompanionTemp.strPrefabName = m_CompanionList [selectedCompanionNum-1].strPrefabName;
    m_CompanionTemp.fVelocity = m_CompanionList [selectedCompanionNum-1].fVelocity;
    m_CompanionTemp.iATKType = m_CompanionList [selectedCompanionNum-1].iATKType;
    m_CompanionTemp.iMaxHPa = m_CompanionList [selectedCompanionNum-1].iMaxHPa;
    m_CompanionTemp.iMaxHPb = m_CompanionList [selectedCompanionNum-1].iMaxHPb;
    // Worked example: a template with 450 and 100 at stage 2 gives 650 before the 0.8–1.2 scale.
    // Damage gets its own per-level term too.
    m_CompanionTemp.iMaxHP = m_CompanionTemp.iMaxHPa + m_CompanionTemp.iMaxHPb * iStageLv;
    m_CompanionTemp.iMaxHP = (int)(Random.Range (0.8f, 1.2f) * m_CompanionTemp.iMaxHP);
    m_CompanionTemp.iCurrHP = m_CompanionTemp.iMaxHP;
    m_CompanionTemp.iDMGa = m_CompanionList [selectedCompanionNum-1].iDMGa;
    m_CompanionTemp.iDMGb = m_CompanionList [selectedCompanionNum-1].iDMGb;
    m_CompanionTemp.iDMG = m_CompanionTemp.iDMGa + m_CompanionTemp.iDMGb * iStageLv;

    StartCoroutine (m_CompanionTemp.bTradeAvailableTimer());

    return m_CompanionTemp;
  }

  /// <summary>
  /// Each companion in play generates its own items at sunrise.
  /// </summary>
  private void GenerateMoreItem () {
    for (int i=0; i<m_CurrCompanionList.Count; i++) {
      m_CurrCompanionList [i].GenerateMoreItem ();
    }
  }

public int iSwordCount;
int iProjectileNum;


public int iSwordSPD;





/// <summary>
/// Cooldown gate for player volleys; SummonSwordTimer closes it for 0.1 s after each volley.
/// </summary>
bool bSummonSwordAvailable;
private IEnumerator SummonSwordTimer () {
	bSummonSwordAvailable = false;
	yield return new WaitForSeconds (0.1f);
	bSummonSwordAvailable = true;
}
	private IEnumerator SummonSwordTimerRef;
/// <summary>
/// Sword number 99 is a player volley. It needs the gate open and at least 2 MP, spends 2 MP up
/// front, fires iSwordCount random owned swords, and restarts the 0.1 s cooldown. Any other number
/// fires one copy of that exact sword, with no MP check, no cooldown, and marked as skill-summoned.
/// </summary>
public void SummonSwords (Vector2 m_TargetVec2, int iSwordNum) {

if (iSwordNum == 99) {
if (bSummonSwordAvailable) {
if (m_PlayerUnit.iCurrMP - 2 >= 0) {
StartCoroutine (SummonSwordsIEnum (iSwordCount, m_TargetVec2, iSwordNum));
m_PlayerUnit.iCurrMP -= 2;

	// Stopping the previous timer before starting a new one keeps a stale timer from reopening the
	// gate early.
	if (SummonSwordTimerRef != null) {
		StopCoroutine (SummonSwordTimerRef);
	}

	SummonSwordTimerRef = SummonSwordTimer ();
	StartCoroutine (SummonSwordTimerRef);

}
}
} else {

    StartCoroutine (SummonSwordsIEnum (1, m_TargetVec2, iSwordNum));

}

}

    /// <summary>
    /// Launches iCount swords one at a time from a point above and near the player, pushing each
    /// toward a scattered target. A few frames pass between swords, so a volley is spread out
    /// rather than instant.
    /// </summary>
    private IEnumerator SummonSwordsIEnum (int iCount, Vector2 m_TargetVec2, int iSwordNum) {
    // The origin is drawn once per volley: player x −20 to 19, a fixed height of 60, and player z
    // +0 to 9.
    float SummonOriginX = m_PlayerUnit.transform.position.x + Random.Range (- 20, 20);
    float SummonOriginY = 60;
    float SummonOriginZ = m_PlayerUnit.transform.position.z + Random.Range (0, 10);

      for (int i=0; i<iCount; i++) {

      // Scatter is an integer from −2 to 1 divided by (DEX + level)/5. With DEX 8 and level 2 the
      // divisor is 2, so the offsets are −1, −0.5, 0 or 0.5. DEX plus level must be positive for a
      // finite offset.
      float iX = m_TargetVec2.x + Random.Range(-2,2) / ((m_PlayerUnit.iDEX + m_PlayerUnit.iCurrLevel) / 5f);
	  float iZ = m_TargetVec2.y + Random.Range(-2,2) / ((m_PlayerUnit.iDEX + m_PlayerUnit.iCurrLevel) / 5f);

    Projectile m_Projectile;
    if (iSwordNum == 99) {
    Projectile m_RandomSword = SelectSword ();
    m_Projectile = Instantiate (m_RandomSword, m_WeaponRoot.transform);
	m_Projectile.transform.position = new Vector3 (SummonOriginX, SummonOriginY, SummonOriginZ);
	// The sword faces the unscattered target at ground level, then is tipped 90° on x. The push
	// below aims at the scattered point.
	m_Projectile.transform.LookAt (new Vector3 (m_TargetVec2.x, 0, m_TargetVec2.y));
	m_Projectile.transform.Rotate (new Vector3 (90, 0, 0));
  	m_Projectile.iSwordNum = m_RandomSword.iSwordNum;
  	m_Projectile.iAddedDMG = m_RandomSword.iAddedDMG;
  	m_Projectile.iAddedMana = m_RandomSword.iAddedMana;
  	m_Projectile.fEliteDmgMultiple = m_RandomSword.fEliteDmgMultiple;
	m_Projectile.bIsSummonedBySkill = false;
  	// Each random sword costs iAddedMana − 2 more MP, with the result clamped at 0. With 18 MP and
  	// a cost-4 sword, 18 becomes 16.
  	if (m_PlayerUnit.iCurrMP - m_Projectile.iAddedMana + 2 > 0) {
  	m_PlayerUnit.iCurrMP -= (m_Projectile.iAddedMana - 2);
  	} else {
  	m_PlayerUnit.iCurrMP = 0;
  	}
    } else {
    m_Projectile = Instantiate (m_SwordList[iSwordNum], m_WeaponRoot.transform);
	m_Projectile.transform.position = new Vector3 (SummonOriginX, SummonOriginY, SummonOriginZ);
	m_Projectile.transform.LookAt (new Vector3 (m_TargetVec2.x, 0, m_TargetVec2.y));
	m_Projectile.transform.Rotate (new Vector3 (90, 0, 0));
    m_Projectile.iSwordNum = m_SwordList[iSwordNum].iSwordNum;
    m_Projectile.iAddedDMG = m_SwordList[iSwordNum].iAddedDMG;
    m_Projectile.iAddedMana = m_SwordList[iSwordNum].iAddedMana;
    m_Projectile.fEliteDmgMultiple = m_SwordList[iSwordNum].fEliteDmgMultiple;
	m_Projectile.bIsSummonedBySkill = true; 
	  	
    } 
	
	// Force is the unit direction from the origin to the scattered ground point times
	// 1000·iSwordSPD, for example 17000 with iSwordSPD 17.
	m_Projectile.m_RigidBody.AddForce (new Vector3 (iX - SummonOriginX, 0 - SummonOriginY, iZ - SummonOriginZ).normalized
	  *(1000 * iSwordSPD), ForceMode.Force);
      m_ProjectileList.Add (m_Projectile);
      // There is always one frame between swords, one more with 80% chance and two more with 50%,
      // so the gap is 1 to 4 frames.
      yield return new WaitForEndOfFrame ();
	  if (Random.Range (0,100) < 80) {
	  yield return new WaitForEndOfFrame ();
	  }
	  if (Random.Range (0,100) < 50) {
      yield return new WaitForEndOfFrame ();
      yield return new WaitForEndOfFrame ();
	  }
    }
    }

private Projectile SelectSword () {
	Projectile SelectedSword = m_SwordList [0];

        // Uniform pick among owned indices. A duplicate index in iPlayerOwnSwordGroup makes that
        // sword more likely.
        SelectedSword = m_SwordList[iPlayerOwnSwordGroup[Random.Range(0, iPlayerOwnSwordGroup.Count)]];
        return SelectedSword;
    }
    
    /// <summary>
    /// Flips auto attack. Turning it off switches the button to the pulse animation, sets the idle
    /// colour and stops the player's AI and movement coroutines. Turning it on switches to the spin
    /// animation, sets the active colour and starts a fresh AIBrain.
    /// </summary>
    public void AutoToggle () {
if (BGMManager.bSoundOn) {
  BGMManager.Instance.SoundPlay (0);
}
    	if (m_AutoAntenna.bIsAutoAttackingGo) {
    	// off
	    	if (TollAutoBtnRef != null) {
					StopCoroutine (TollAutoBtnRef);
				}

				TollAutoBtnRef = TollAutoBtn (true);
				StartCoroutine (TollAutoBtnRef);
    		m_AutoAntenna.bIsAutoAttackingGo = false; m_AutoColor.color = new Color (0.94117647058824f, 0.80784313725490f, 0.68627450980392f, 1f);
    		if (m_PlayerUnit.AIBrainRef != null) {
				StopCoroutine (m_PlayerUnit.AIBrainRef);
				}
if (m_PlayerUnit.MovetoTargetRef != null) {
				StopCoroutine (m_PlayerUnit.MovetoTargetRef);
				}    		
    	} else {
    	// on
    	    	if (TollAutoBtnRef != null) {
					StopCoroutine (TollAutoBtnRef);
				}

				TollAutoBtnRef = TollAutoBtn (false);
				StartCoroutine (TollAutoBtnRef);

    		m_AutoAntenna.bIsAutoAttackingGo = true; m_AutoColor.color = new Color (0.98431372549019f, 0.51764705882353f, 0.09411764705882f, 1f);
    		m_PlayerUnit.AIBrainRef = m_PlayerUnit.AIBrain ();
				StartCoroutine (m_PlayerUnit.AIBrainRef);
    	}

    }
    
    private IEnumerator TollAutoBtnRef;
    /// <summary>
    /// Passing true pulses the button scale between about 1.01 and 1.11, with a period of about 42
    /// steps (0.84 s). Passing false spins the colour image 15° every 0.02 s, a full turn in about
    /// 0.48 s. Neither ends on its own.
    /// </summary>
    private IEnumerator TollAutoBtn (bool bIsOn) {
			yield return new WaitForSeconds (0.01f);
			int iFrame = 0;
			// Rotation is reset on each start. Scale is not reset, so the pulse continues from
			// whatever scale the button had.
			m_AutoColor.transform.localRotation = Quaternion.Euler (new Vector3 (0,0,0));
    		if (bIsOn) {
    		// Button On
				for (;;) {
				m_AutoBtn.transform.localScale = new Vector3(1f,1f,1f) * (1.06f + 0.05f * Mathf.Sin (iFrame * 0.15f));

				yield return new WaitForSeconds (0.02f);
				iFrame ++;
				}
    		} else {
    		   	for (;;) {
				m_AutoColor.transform.localRotation = Quaternion.Euler (new Vector3 (0,0,1) * (iFrame * -15));
				yield return new WaitForSeconds (0.02f);
				iFrame ++;
				}
    		}


    	
    }
    
public UIEndDisplay UI_EndDisplay;
/// <summary>
/// Shows the end panel and switches BGMManager to scene 5 music.
/// </summary>
public void CallResultDisplay () {
UI_EndDisplay.gameObject.SetActive (true);

 if (BGMManager.Instance != null) {

      BGMManager.iSceneNum = 5;

      if (BGMManager.bMusicOn) {
        BGMManager.Instance.MusicStart ();
      }
    }
}

public bool bNowCameraAdjusterTakeControl;
/// <summary>
/// Raises bNowCameraAdjusterTakeControl for 10 s so other code can see that a camera effect is
/// active.
/// </summary>
private IEnumerator CameraAdjusterTakeControl () {
bNowCameraAdjusterTakeControl = true;
yield return new WaitForSeconds (10f);
bNowCameraAdjusterTakeControl = false;
}
public IEnumerator CameraAdjusterRef;
/// <summary>
/// Runs one camera effect by type: 1 wobbles the player's rotation, 21 bobs the cameras with
/// joystick input, and 90, 91 and 92 are shakes of rising strength. Other values return at once.
/// </summary>
public IEnumerator CameraAdjuster(int iType)
{
    var currX = m_MainCamera.transform.localRotation.eulerAngles.x;
    var currY = m_MainCamera.transform.localRotation.eulerAngles.y;
    var currZ = m_MainCamera.transform.localRotation.eulerAngles.z;
    // Rotation of the main camera at the start. The bob and shake types put both cameras back to
    // it at the end.
    Quaternion tempQuaternion = m_MainCamera.transform.localRotation;

    if (iType == 1)
    {
        // Type 1 turns the player, not the camera, over 60 steps of 0.02 s. The step size grows 2%
        // per step, about 3.3 times by the end, and the final rotation is kept.
        float dVel = 0.2f;
        StartCoroutine(CameraAdjusterTakeControl());
        float tempAccX = 1f, tempAccY = 0.5f, tempAccZ = 0.1f;

        for (int i = 0; i < 60; i++)
        {
            currX = m_PlayerUnit.transform.localRotation.eulerAngles.x;
            currY = m_PlayerUnit.transform.localRotation.eulerAngles.y;
            currZ = m_PlayerUnit.transform.localRotation.eulerAngles.z;
            yield return new WaitForSeconds(0.02f);

            currX += -tempAccX;
            tempAccX -= dVel * Random.Range(-0.5f, 1f);
            currY += -tempAccY;
            tempAccY += dVel * Random.Range(-0.5f, 0.5f);
            currZ += -tempAccZ;
            tempAccZ += dVel * Random.Range(-0.1f, 0.1f);
            m_PlayerUnit.transform.localRotation = Quaternion.Euler(currX, currY, currZ);

            dVel *= 1.02f;
        }
    }

    if (iType == 21)
    {
        // Type 21 runs 99999 fixed steps, roughly 33 minutes at the default 0.02 s step. Pitch
        // follows cos(0.42·i) times the joystick's y times 0.133, while yaw stays at the camera's
        // starting value.
        for (int i = 0; i < 99999; i++)
        {
            currX = m_MainCamera.transform.localRotation.eulerAngles.x;
            currZ = m_MainCamera.transform.localRotation.eulerAngles.z;

            currX = Mathf.Cos(i * 0.42f) * ((UltimateJoystick.GetPosition("WASDJoystick")).y) * 0.133f;

            m_MainCamera.transform.localRotation = Quaternion.Euler(currX, currY, currZ);

            m_SubCamera.transform.localRotation = Quaternion.Euler(currX, currY, currZ);

            yield return new WaitForFixedUpdate();
        }
        m_MainCamera.transform.localRotation = tempQuaternion;
        m_SubCamera.transform.localRotation = tempQuaternion;
    }


    // The shake alternates a decaying offset on pitch and yaw. Type 90 takes 7 steps of 0.03 s
    // starting from 0.3–0.5 scaled by 0.9 each step, for example 0.4 becomes 0.36 on the first
    // step.
    if (iType == 90)
    {
        float dampingX = Random.Range(0.3f, 0.5f);
        for (int i = 0; i < 7; i++)
        {
            dampingX *= 0.9f;
            currX = m_MainCamera.transform.localRotation.eulerAngles.x;
            currY = m_MainCamera.transform.localRotation.eulerAngles.y;
            currZ = m_MainCamera.transform.localRotation.eulerAngles.z;
            yield return new WaitForSeconds(0.03f);

            if (i % 2 == 0)
            {
                currX += dampingX * -1.0f;
                currY += dampingX * -1.0f;
            }
            else
            {
                currX += dampingX * 1.0f;
                currY += dampingX * 1.0f;
            }
            m_MainCamera.transform.localRotation = Quaternion.Euler(currX, currY, currZ);
            m_SubCamera.transform.localRotation = Quaternion.Euler(currX, currY, currZ);
        }
        // The sub camera also gets the main camera's starting rotation, so both cameras end up
        // aligned.
        m_MainCamera.transform.localRotation = tempQuaternion;
        m_SubCamera.transform.localRotation = tempQuaternion;
    }

    if (iType == 91)
    {
        // Type 91 runs 20 steps (0.6 s) from 0.5–0.7. Type 92 runs 25 steps (0.75 s) from 1.1–1.3
        // with a slower 0.95 decay.
        float dampingX = Random.Range(0.5f, 0.7f);
        for (int i = 0; i < 20; i++)
        {
            dampingX *= 0.9f;
            currX = m_MainCamera.transform.localRotation.eulerAngles.x;
            currY = m_MainCamera.transform.localRotation.eulerAngles.y;
            currZ = m_MainCamera.transform.localRotation.eulerAngles.z;
            yield return new WaitForSeconds(0.03f);

            if (i % 2 == 0)
            {
                currX += dampingX * -1.0f;
                currY += dampingX * -1.0f;
            }
            else
            {
                currX += dampingX * 1.0f;
                currY += dampingX * 1.0f;
            }
            m_MainCamera.transform.localRotation = Quaternion.Euler(currX, currY, currZ);
            m_SubCamera.transform.localRotation = Quaternion.Euler(currX, currY, currZ);
        }
        m_MainCamera.transform.localRotation = tempQuaternion;
        m_SubCamera.transform.localRotation = tempQuaternion;
    }

    if (iType == 92)
    {
        float dampingX = Random.Range(1.1f, 1.3f);
        for (int i = 0; i < 25; i++)
        {
            dampingX *= 0.95f;
            currX = m_MainCamera.transform.localRotation.eulerAngles.x;
            currY = m_MainCamera.transform.localRotation.eulerAngles.y;
            currZ = m_MainCamera.transform.localRotation.eulerAngles.z;
            yield return new WaitForSeconds(0.03f);

            if (i % 2 == 0)
            {
                currX += dampingX * -1.0f;
                currY += dampingX * -1.0f;
            }
            else
            {
                currX += dampingX * 1.0f;
                currY += dampingX * 1.0f;
            }
            m_MainCamera.transform.localRotation = Quaternion.Euler(currX, currY, currZ);
            m_SubCamera.transform.localRotation = Quaternion.Euler(currX, currY, currZ);
        }
        m_MainCamera.transform.localRotation = tempQuaternion;
        m_SubCamera.transform.localRotation = tempQuaternion;

    }

}



/// <summary>
/// Refreshes trade info only for companions that are not the player and whose trade UI is open.
/// </summary>
public void MassRefreshTradeItemInfo () {
  for (int i=0; i<m_CurrCompanionList.Count; i++) {
   
    if (m_CurrCompanionList [i].bIsPlayerSelf == false) {
      if (m_CurrCompanionList [i].bOnTradeUI) {
      m_CurrCompanionList [i].RefreshTradeItemInfo ();      
      }
    }
  }
  
}

/// <summary>
/// The shooting button is usable only while at least one live enemy shows its target arrow.
/// </summary>
public void ShootingAIMChecker () {

bool bAimed = false;
foreach (EnemyUnit enemyUnit in m_CurrEnemyList) {
	if (enemyUnit.m_TargetArrow.activeSelf) {
	bAimed = true;
	break;
	}
}
	if (bAimed) {
		m_PlayerUnit.m_ShootingSwordBTN.enabled = true;
		
		m_PlayerUnit.m_ShootingSwordCoverIMG.SetActive (false);
	} else {
			// OnPointerUpAlter runs while the button component is still enabled, and only then is
			// the button disabled and covered.
			m_PlayerUnit.m_ShootingSwordBTN.OnPointerUpAlter ();
			m_PlayerUnit.m_ShootingSwordBTN.enabled = false;
			m_PlayerUnit.m_ShootingSwordCoverIMG.SetActive (true);
	}

}





public GameObject[] m_TextBox;
  /// <summary>
  /// Next slot in the m_TextBox ring, shared by DisplayMSG and DisplayMSGStat.
  /// </summary>
  int iCurrentTextBoxIndex;
  /// <summary>
  /// Each box maps to its running fade, so reusing a box can stop that exact coroutine.
  /// </summary>
  Dictionary<GameObject, IEnumerator> m_TextBoxFadeRefs = new Dictionary<GameObject, IEnumerator>();

/// <summary>
/// m_TextBox is a ring of reusable boxes. When more messages come than there are boxes, the oldest
/// box still showing is overwritten, and its old fade is stopped. The array must not be empty.
/// </summary>
public void DisplayMSGStat (string strText) {
GameObject m_Text = m_TextBox[iCurrentTextBoxIndex];
m_Text.SetActive (true);
iCurrentTextBoxIndex++;
if (iCurrentTextBoxIndex >= m_TextBox.Length) {
iCurrentTextBoxIndex = 0;
} else {}
m_Text.transform.SetParent (m_PlayerUnit.m_InfoDisplay.transform); // UI Position
m_Text.transform.localScale = new Vector3 (1, 1, 1); // Size
m_Text.GetComponent<Text>().text = strText; // msg input
// The font size is an integer from 50 to 64. The position is jittered from −50 to 49 on both axes
// around the DisplayMSG spot.
m_Text.GetComponent<Text>().fontSize = UnityEngine.Random.Range (50, 65);
m_Text.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
m_Text.GetComponent<Text>().color = new Color (1f, 1f, 1f);

m_Text.transform.localPosition = new Vector3 (-90 + UnityEngine.Random.Range (-50, 50), 200 + UnityEngine.Random.Range (-50, 50), 0);
if (m_TextBoxFadeRefs.ContainsKey (m_Text)) StopCoroutine (m_TextBoxFadeRefs[m_Text]);
m_TextBoxFadeRefs[m_Text] = AfterTextBbongDisplayMSG(m_Text);
StartCoroutine (m_TextBoxFadeRefs[m_Text]);
}


/// <summary>
/// Same ring and fade handling as DisplayMSGStat, but with a fixed 75-point font at (−90, 200)
/// under the player's info display.
/// </summary>
public void DisplayMSG (string strText) {
GameObject m_Text = m_TextBox[iCurrentTextBoxIndex];
m_Text.SetActive (true);
iCurrentTextBoxIndex++;
if (iCurrentTextBoxIndex >= m_TextBox.Length) {
iCurrentTextBoxIndex = 0;
} else {}
m_Text.transform.SetParent (m_PlayerUnit.m_InfoDisplay.transform); // UI Position
m_Text.transform.localScale = new Vector3 (1, 1, 1); // Size
m_Text.GetComponent<Text>().text = strText; // msg input
m_Text.GetComponent<Text>().fontSize = 75;
m_Text.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
m_Text.GetComponent<Text>().color = new Color (1f, 1f, 1f);

m_Text.transform.localPosition = new Vector3 (-90, 200, 0);
if (m_TextBoxFadeRefs.ContainsKey (m_Text)) StopCoroutine (m_TextBoxFadeRefs[m_Text]);
m_TextBoxFadeRefs[m_Text] = AfterTextBbongDisplayMSG(m_Text);
StartCoroutine (m_TextBoxFadeRefs[m_Text]);
}





/// <summary>
/// Creates a one-off text from the TextBox prefab under m_UIRoot. It drifts up (isUp) or right and
/// is destroyed after sec seconds.
/// </summary>
public void TextBbong (string strText, float x, float y, int size, float sec, bool isUp, float red, float green, float blue, float alpha) {
GameObject textTemp = (GameObject)Instantiate (Resources.Load ("Prefabs/UI/TextBox"));
textTemp.transform.SetParent (m_UIRoot.transform);
textTemp.transform.localScale = new Vector3 (1, 1, 1);
textTemp.GetComponent<Text>().text = strText;
textTemp.GetComponent<Text>().fontSize = size;
textTemp.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
// All four channels are assigned before use, which C# requires for a local struct.
Color tempColor;
tempColor.r = red;
tempColor.b = blue;
tempColor.g = green;
tempColor.a = alpha;
textTemp.GetComponent<Text>().color = tempColor;
textTemp.transform.localPosition = new Vector3 (x, y, 0);
if (isUp) {
StartCoroutine (AfterTextBbongUp (textTemp, false));
} else {
StartCoroutine (AfterTextBbongRight (textTemp));
}
// Destroy may run before the 250-frame animation ends, which is why the animation loops check for
// null.
Destroy (textTemp, sec);
}



/// <summary>
/// Waits 0.02–1 s, then fades for 250 frames. The fade speeds up: vSec grows 0.1 per frame and
/// alpha drops 0.0004·vSec, so a box at alpha 1 is clear after about 223 frames. The box is then
/// hidden for reuse, not destroyed.
/// </summary>
public IEnumerator AfterTextBbongDisplayMSG(GameObject TextBbong) {
float vSec = 0;
yield return new WaitForSeconds (Random.Range(0.02f, 1f));
		for(int i = 0; i < 250; i++){
		yield return new WaitForEndOfFrame();
		vSec += 0.1f;
			if(TextBbong != null){
			TextBbong.transform.Translate(new Vector3(0f, 0.04f * vSec / 1000, 0f));
			Color tempColor = TextBbong.GetComponent<Text>().color;
			tempColor.a -= 0.0004f * vSec;
			TextBbong.GetComponent<Text>().color = tempColor;
			}
		}
vSec = 0;
TextBbong.SetActive (false);
	}


/// <summary>
/// Waits 1.02 s, then sinks 0.005 per frame and loses 0.007 alpha per frame, so an opaque text is
/// gone after about 143 of its 250 frames.
/// </summary>
public IEnumerator AfterTextBbongDialogue(GameObject TextBbong) {
yield return new WaitForSeconds (1.02f);
		for(int i = 0; i < 250; i++){
		yield return new WaitForEndOfFrame();
			if(TextBbong != null){
			TextBbong.transform.Translate(new Vector3(0f, -0.005f, 0f));
			Color tempColor = TextBbong.GetComponent<Text>().color;
			tempColor.a -= 0.007f;
			TextBbong.GetComponent<Text>().color = tempColor;
			}
		}	
	}


/// <summary>
/// Same sink and fade as the dialogue variant, without the starting delay.
/// </summary>
public IEnumerator AfterTextBbongDown(GameObject TextBbong) {
		for(int i = 0; i < 250; i++){
		yield return new WaitForEndOfFrame();
			if(TextBbong != null){
			TextBbong.transform.Translate(new Vector3(0f, -0.005f, 0f));
			Color tempColor = TextBbong.GetComponent<Text>().color;
			tempColor.a -= 0.007f;
			TextBbong.GetComponent<Text>().color = tempColor;
			}
		}	
	}

/// <summary>
/// Rises 0.007 per frame when bByPlayer is true and 0.05 otherwise, fading 0.007 alpha per frame.
/// </summary>
public IEnumerator AfterTextBbongUp(GameObject TextBbong, bool bByPlayer) {
		for(int i = 0; i < 250; i++){
		yield return new WaitForEndOfFrame();
			if(TextBbong != null){
					if (bByPlayer) {
					TextBbong.transform.Translate(new Vector3(0f, 0.007f, 0f));
			} else {
			TextBbong.transform.Translate(new Vector3(0f, 0.05f, 0f));
			}
			Color tempColor = TextBbong.GetComponent<Text>().color;
			tempColor.a -= 0.007f;
			TextBbong.GetComponent<Text>().color = tempColor;
			}
		}	
	}

/// <summary>
/// Drifts right 0.03 per frame while fading at the same rate as the other variants.
/// </summary>
public IEnumerator AfterTextBbongRight(GameObject TextBbong) {
		for(int i = 0; i < 250; i++){
		yield return new WaitForEndOfFrame();
			if(TextBbong != null){
			TextBbong.transform.Translate(new Vector3(0.03f, 0f, 0f));
			Color tempColor = TextBbong.GetComponent<Text>().color;
			tempColor.a -= 0.007f;
			TextBbong.GetComponent<Text>().color = tempColor;
			}
		}	
	}





}

/*
 * Drives one enemy in the field: it rolls whether the enemy is a mother zombie or an elite, builds
 * its model from a prefab, scales its stats by stage level, and then runs a coroutine AI that
 * finds the nearest living companion, chases it, attacks it, and wanders when there is none.
 * Movement goes through m_CurrVelocity, which the AI coroutines raise through Accelerator or zero
 * directly, and which Update clamps and applies every frame. iState ties the coroutines together:
 * 1 lets AIBrain pick a new action, 3 marks a chase or walk in progress, and 2 marks death, which
 * ends chases and attacks. Damage enters through DMGReciever, which updates HP, plays hit or death
 * animations through the priority-gated PlayAnimation, awards experience and shows pooled damage
 * text. Enemies not spawned lively stay inactive after Init until KickStart is called.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class EnemyUnit : MonoBehaviour {

    public GameManager m_GameManager;
    public GameObject m_UILocal;
    public GameObject m_HPBar;
    public GameObject m_SpineBody;
    public GameObject m_TargetArrow;

    /// <summary>
    /// Pool of floating text objects reused by GetTextBox. It must hold at least one entry, because
    /// the first one is the fallback when all are busy.
    /// </summary>
    public List <GameObject> m_TextBoxs;

    /// <summary>
    /// The unit this enemy chases and attacks. Null means no target, in which case AIBrain searches
    /// again or wanders.
    /// </summary>
    public PlayerUnit m_CurrentCompanion;
    /// <summary>
    /// Indexed by fixed slots in this class: 0 to 2 are hit sounds, 5 the KickStart sound, 6 the
    /// chase cry, 7 and 8 attack sounds, and 9 and 10 ambient sounds. It therefore needs at least
    /// eleven entries.
    /// </summary>
    public AudioSource[] m_AudioSources;

    /// <summary>
    /// When true, Init registers the enemy and starts its AI at once; when false, Init deactivates
    /// the object and waits for KickStart.
    /// </summary>
    public bool bCallLively;
    public ItemSack m_ItemSack;
    /// <summary>
    /// Hidden and released when the death animation with code 6 finishes.
    /// </summary>
    public GameObject m_MyMimip;

    /// <summary>
    /// Set by CancleAttack for 0.792 seconds. While it is true, an attack animation that reaches
    /// its hit point deals no damage.
    /// </summary>
    bool bIsAborted;

    #region basic variable for enemy unit

    public int iNum;
    public string strName;
    public Text TextName;
    public string strPrefabName;
    /// <summary>
    /// AI state read by every coroutine: 1 means ready for a new decision, 3 means a chase or walk
    /// is running, and 2 means dead.
    /// </summary>
    public int iState;
    /// <summary>
    /// Priority of each animator "animation" code, indexed by that code. PlayAnimation only
    /// switches to a code whose priority is higher than the one playing.
    /// </summary>
    public int[] iAnimPriority;
    public int iCurrentAnimPriority;
    /// <summary>
    /// Duration of the last attack animation. AttackUnit waits fCoolTime minus this value before
    /// the next swing.
    /// </summary>
    public float fCurrentATKCoolTime;
    public int iCurrLv;
    public int iGiveExp;
    public int iCurrHP;
    public int iMaxHp;
    public int iDMG;
    public float fCoolTime;
    public float fSearchRange;
    public float fATKRange;
    public float fVelocity;
    public int iATKType;
    public bool bIsMotherZombie;
    /// <summary>
    /// Read once in Init. It makes bIsElite true only when the enemy also rolled as a mother
    /// zombie; that enemy then gets the elite damage multiplier in DMGReciever and the lower
    /// attack-cancel chance in PlayAnimation, while keeping mother zombie stats and name.
    /// </summary>
    public bool bAsElite;
    public bool bIsElite;

    public int iMaxHPa;
    public int iMaxHPb;
    public int iDMGa;
    public int iDMGb;

    #endregion

    #region not necessary variable
    private Vector3 adj_prePos;
    /// <summary>
    /// World-space movement in the last frame, computed at the end of Update from the previous
    /// position.
    /// </summary>
    public Vector3 adj_currVel;
    #endregion

    public GameObject MonsterObject;
    public Text NameText;
    public Canvas m_TextCanvas;
    public Text LvText;

    public Animator m_Animator;
    BoxCollider m_Collider;

    public EnemyUnit ()
    {
    }

    /// <summary>
    /// Only copies the given values into fields. Derived stats such as HP, damage and range are set
    /// later in Init and AdjustLevel.
    /// </summary>
    public EnemyUnit (int iNum, string strName, string strPrefabName, int iMaxHPa, int iMaxHPb, int iDMGa, int iDMGb, float fVelocity, int iATKType)
    {
        this.iNum = iNum;
        this.strName = strName;
        this.strPrefabName = strPrefabName;
        this.iMaxHPa = iMaxHPa;
        this.iMaxHPb = iMaxHPb;
        this.iDMGa = iDMGa;
        this.iDMGb = iDMGb;
        this.fVelocity = fVelocity;
        this.iATKType = iATKType;
    }
	
    /// <summary>
    /// Set once a fall starts. It stops the HP bar updates in Update and blocks further falls.
    /// </summary>
    bool bIsFalling;
    /// <summary>
    /// Half-width of the square play area on x and z. Init replaces this default with the world's
    /// own limit.
    /// </summary>
    int iMaxDistance;

	// Use this for initialization
	void Awake () {
        // Awake rolls the enemy's rank and resets its state, then hands the rest of the setup to
        // Init and starts the boundary check.
        bIsFalling = false;
        iMaxDistance = 400;

        m_GameManager = GameObject.Find("GameManager").gameObject.GetComponent <GameManager> ();
        // There are twenty-two entries, so any animation code passed to PlayAnimation must be
        // below 22.
        iAnimPriority = new int[22] { 0,0,1,0,0,5,13,12,0,0,0,4,4,4,4,3,0,0,3,0,0,0 };
        iCurrentAnimPriority = 0;
        iState = 1;
        // Randomized per enemy: a cooldown between 1.1 and 1.3 seconds, and a base search range of
        // 90 to 99, since the integer overload of Random.Range excludes its maximum.
        fCoolTime = Random.Range(1.1f, 1.3f);
        fSearchRange = Random.Range(90, 100);

        // A mother zombie is rolled only while the manager's count is zero. From world 1 onward,
        // each new enemy has a 10 percent chance to become one, and it raises the count so later
        // spawns skip this roll.
        if (m_GameManager.iMotherZombieCount == 0 && BGMManager.iWorldNum >= 1 && Random.Range(0, 100) < 10)
        {
            bIsMotherZombie = true;
            m_GameManager.iMotherZombieCount++;
        }
        // Other enemies then have a 4 percent chance of being elite. A mother zombie leaves
        // bIsElite at its default here.
        if (bIsMotherZombie == false)
        {
            if (Random.Range(0, 100) < 4)
            {
                bIsElite = true;
            } else
            {
                bIsElite = false;
            }
        }
        iMaxHp = 0;
        iCurrHP = iMaxHp;
        bIsAborted = false;
        bIsDeath = false;
        bIsFalling = false;
        StartCoroutine(Init());
        StartCoroutine(SlowUpdate());
    }
    IEnumerator Init()
    {
        // Waits briefly so that values assigned to public fields right after the object is
        // created, such as strPrefabName, bCallLively and bAsElite, are in place before they are
        // read.
        yield return new WaitForSeconds (0.01f);

        if (bAsElite == true && bIsMotherZombie == true)
        {
            bIsElite = true;
        }

        // The model is loaded by prefab name and parented under this object at scale 6. The prefab
        // must contain Root_M/Spine1_M, or the spine lookup below throws.
        MonsterObject = (GameObject)Instantiate(Resources.Load("Prefab/Characters/Enemy/" + strPrefabName));
        MonsterObject.transform.SetParent(gameObject.transform);
        MonsterObject.transform.localPosition = new Vector3(0, 0, 0);
        MonsterObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        MonsterObject.transform.localScale = new Vector3(6, 6, 6);
   
        m_Animator = gameObject.GetComponentInChildren<Animator>();

        m_SpineBody = MonsterObject.transform.Find("Root_M").transform.Find("Spine1_M").gameObject;

        // The sphere collider tagged EnemyBody is added to the model at runtime. Zombie18 gets a
        // lower center than every other prefab.
        MonsterObject.AddComponent<SphereCollider>();
        if (strPrefabName == "Zombie18")
        {
            MonsterObject.GetComponent<SphereCollider>().center = new Vector3(0, 0.1f, 0);
        } else
        {
            MonsterObject.GetComponent<SphereCollider>().center = new Vector3(0, 0.36f, 0);
        }
        MonsterObject.GetComponent<SphereCollider>().radius = 0.045f;
        MonsterObject.tag = "EnemyBody";

        // Base damage gets a flat 20 percent boost before rank and level scaling, so 10 becomes
        // 12.
        iDMG = (int)(iDMG * 1.2f);

        // Mother zombie and elite bonuses are exclusive. Mother zombies get 100 times HP, a 30
        // percent smaller search range and 20 percent more speed; elites get 12 times HP, triple
        // damage and double speed.
        if (bIsMotherZombie == true)
        {
            iMaxHp = iMaxHp * 100;
            iCurrHP = iMaxHp;
            fSearchRange = fSearchRange * 0.7f;
            fVelocity = fVelocity * 1.2f;
        } else if (bIsElite == true)
        {
            iMaxHp = iMaxHp * 12;
            iCurrHP = iMaxHp;
            iDMG = iDMG * 3;
            fVelocity = fVelocity * 2.0f;
        }

        // Either attack type ends with an attack range of 13 units.
        if (iATKType==1)
        {
            fATKRange = 13.0f;
        } else
        {
            fATKRange = 13.0f;
        }

        // Seeds the previous position so the first adj_currVel in Update is not measured from the
        // origin.
        adj_prePos = gameObject.transform.position;

        // Units not spawned lively stay inactive until KickStart activates them, levels them and
        // starts their AI.
        if (bCallLively == true)
        {
            AdjustLevel();
            m_Animator.SetInteger("animation", 1);
            m_GameManager.m_CurrEnemyList.Add(this);
            AIBrainRef = AIBrain();
            StartCoroutine(AIBrainRef);
        }
        else
        {
            gameObject.SetActive(false);
        }

        // Replaces the default 400 with the limit for the current world, indexed by
        // BGMManager.iWorldNum.
        iMaxDistance = m_GameManager.m_WorldMaxDistList[BGMManager.iWorldNum];
    }
    
    /// <summary>
    /// Activates an enemy that Init left inactive and gives it the same leveling and AI start as a
    /// lively spawn, plus a spawn sound.
    /// </summary>
    public void KickStart()
    {
        gameObject.SetActive(true);
        AdjustLevel();
        StartCoroutine(KickInit());
        StartCoroutine(SlowUpdate());
    }

    IEnumerator KickInit()
    {
        // The short wait lets the newly activated object run a frame before the animator is driven
        // and the enemy joins the manager's list.
        yield return new WaitForSeconds(0.01f);
        m_Animator.SetInteger("animation", 1);
        m_GameManager.m_CurrEnemyList.Add(this);
        AIBrainRef = AIBrain();
        StartCoroutine(AIBrainRef);
        if (BGMManager.bSoundOn == true)
        {
            m_AudioSources[5].Play();
        }
    }

    /// <summary>
    /// Runs every 0.1 seconds for the enemy's lifetime. Each tick has a 1 percent chance of ambient
    /// sound 9 or 10 and checks the square bounds.
    /// </summary>
    IEnumerator SlowUpdate()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if (Random.Range(0, 1000) < 10 && BGMManager.bSoundOn == true)
            {
                int iRand = Random.Range(9, 11);
                m_AudioSources[iRand].Play();
            }           

            // Leaving the square on x or z starts a fall. Repeated starts on later ticks return at
            // once, because SlowlyFallen checks bIsFalling.
            if (gameObject.transform.position.x > iMaxDistance)
            {
                StartCoroutine(SlowlyFallen());
            } else if (gameObject.transform.position.x < -iMaxDistance)
            {
                StartCoroutine(SlowlyFallen());
            }
            if (gameObject.transform.position.z > iMaxDistance)
            {
                StartCoroutine(SlowlyFallen());
            }
            else if (gameObject.transform.position.z < -iMaxDistance)
            {
                StartCoroutine(SlowlyFallen());
            }
        }
    }

	// Update is called once per frame
    public Vector3 m_CurrVelocity;

    int iMaxVel;
	/// <summary>
	/// Each frame applies the clamped velocity. The whole body is skipped while the game is
	/// globally paused, so movement and HP bar updates freeze.
	/// </summary>
	void Update () {
        if (m_GameManager.bIsGlobalPaused == true)
        {
            return;
        }
        if (bIsFalling == false)
        {
            // The HP bar's x scale is the remaining HP fraction; for example, 30 of 120 gives
            // 0.25. The label then turns toward the player.
            m_HPBar.transform.localScale = new Vector3((float)iCurrHP / (float)iMaxHp, 1, 1);
            m_UILocal.transform.LookAt(m_GameManager.m_PlayerUnit.transform.position);
        }

        // The speed cap per axis is fVelocity times 100 by day and times 130 by night.
        if (m_GameManager.bIsDay == true)
        {
            iMaxVel = 100;
        }
        else
        {
            iMaxVel = 130;
        }

        // Each of x and z is clamped separately, so with fVelocity 0.5 at night the cap is 65 per
        // axis. The y component is never clamped.
        if (m_CurrVelocity.x > (fVelocity * iMaxVel))
        {
            m_CurrVelocity.x = (fVelocity * iMaxVel);
        }
        if (m_CurrVelocity.x < -(fVelocity * iMaxVel))
        {
            m_CurrVelocity.x = -(fVelocity * iMaxVel);
        }
        if (m_CurrVelocity.z > (fVelocity * iMaxVel))
        {
            m_CurrVelocity.z = (fVelocity * iMaxVel);
        }
        if (m_CurrVelocity.z < -(fVelocity * iMaxVel))
        {
            m_CurrVelocity.z = -(fVelocity * iMaxVel);
        }
        // Translate uses the object's local axes, so the z component, built up by Accelerator
        // after LookAt, moves the enemy forward. The 0.01 factor turns a cap of 65 into at most
        // 0.65 units per frame on each axis.
        transform.Translate(m_CurrVelocity * 0.01f);


        adj_currVel = gameObject.transform.position - adj_prePos;
        adj_prePos = gameObject.transform.position;
    }

    /// <summary>
    /// Velocity only builds up here and nothing decays it, so callers zero m_CurrVelocity when a
    /// move ends.
    /// </summary>
    void Accelerator(Vector3 dAcc)
    {
        m_CurrVelocity = m_CurrVelocity + dAcc;
    }

    /// <summary>
    /// Sets the name label and scale by rank, and grows HP and damage by 20 percent of the base for
    /// each stage level above 1.
    /// </summary>
    void AdjustLevel ()
    {
        iCurrLv = m_GameManager.iStageLv;
        if (bIsMotherZombie == true)
        {
            TextName.color = new Color(1, 0, 0);
            if (BGMManager.bIsKorean == true)
            {
                TextName.text = "마더 좀비";
            }
            else
            {
                TextName.text = "Mother Zombie";
            }

            transform.localScale = new Vector3(3, 3, 3);
        } else if (bIsElite == true)
        {
            TextName.color = new Color(1, 0, 1);
            if (BGMManager.bIsKorean == true)
            {
                TextName.text = "Lv." + iCurrLv + " 엘리트 " + strName + "";
            } else
            {
                TextName.text = "Lv." + iCurrLv + " Elite " + strName + "";
            }

            transform.localScale = new Vector3(2.6f, 2.6f, 2.6f);
        }
        else
        {
            TextName.text = "Lv." + iCurrLv + " " + strName + "";
        }

        // Integer truncation applies: base HP 100 at level 3 becomes 100 + (int)(100 * 0.2 * 2) =
        // 140, and current HP is refilled to match.
        iMaxHp = iMaxHp + (int)(iMaxHp * 0.2f * (iCurrLv - 1));
        iCurrHP = iMaxHp;
        iDMG = iDMG + (int)(iDMG * 0.2f * (iCurrLv - 1));
    }

    /// <summary>
    /// Plays animation code iNum only if its priority beats the animator's current code. It then
    /// waits out the clip, applies the clip's side effect and restores the previous code.
    /// </summary>
    public IEnumerator PlayAnimation (int iNum)
    {
        int storedAnimNum = m_Animator.GetInteger("animation");

        float fATKActionDelay = 0.4f;

        yield return new WaitForSeconds(0.001f);

        // For example, attack code 11 (priority 4) interrupts the running code 15 (priority 3),
        // and hit code 5 (priority 5) interrupts an attack, but an attack started during a hit is
        // dropped.
        if (iAnimPriority[iNum] > iAnimPriority[storedAnimNum])
        {
            iCurrentAnimPriority = iAnimPriority[iNum];
            m_Animator.SetInteger("animation", iNum);
            if (iNum == 1)
            {
                yield return new WaitForSeconds(0.0009f);
                storedAnimNum = 1;
            }
            else if (iNum == 2)
            {
                yield return new WaitForSeconds(0.0009f);
                storedAnimNum = 2;
            }
            else if (iNum == 3)
            {
                yield return new WaitForSeconds(0.999f);
            }
            else if (iNum == 4)
            {
                yield return new WaitForSeconds(0.792f);
                storedAnimNum = 1;
            }
            else if (iNum == 5)
            {
                // Hit reaction: there is a 30 percent chance, or 10 percent for elites, that the
                // attack in progress is cancelled and deals no damage when it lands.
                if (bIsElite == true)
                {
                    if (Random.Range(0, 100) < 10)
                    {
                        CancleAttack();
                    }
                } else
                {
                    if (Random.Range(0, 100) < 30)
                    {
                        CancleAttack();
                    }
                }
                
                yield return new WaitForSeconds(0.792f);
                // Afterwards the enemy returns to the run code 15, unless it is in state 3, in
                // which case the code stored at the start is restored.
                if (iState != 3)
                    storedAnimNum = 15;
            }
            else if (iNum == 6)
            {
                // Death: there is a 45 percent chance to drop the item sack at this spot. The sack
                // is reparented to the magic root so it outlives the enemy. The enemy leaves the
                // manager's list at once and is destroyed after 1.9 seconds.
                if (Random.Range(0,100) < 45)
                {
                    m_ItemSack.gameObject.SetActive(true);
                    m_ItemSack.transform.SetParent(m_GameManager.m_MagicRoot.transform);
                    m_ItemSack.transform.localScale = new Vector3(10, 10, 10);
                    m_ItemSack.transform.position = gameObject.transform.position;
                }
                m_GameManager.m_CurrEnemyList.Remove(this);
                yield return new WaitForSeconds(1.9f);
                m_Animator.enabled = false;
                if (m_MyMimip != null)
                {
                    m_MyMimip.SetActive(false);
                    m_MyMimip = null;
                }
                Destroy(gameObject);
            }
            else if (iNum == 7)
            {
                // Alternate death with a shorter 1.1-second delay. Unlike code 6, it leaves
                // m_MyMimip untouched.
                if (Random.Range(0, 100) < 45)
                {
                    m_ItemSack.gameObject.SetActive(true);
                    m_ItemSack.transform.SetParent(m_GameManager.m_MagicRoot.transform);
                    m_ItemSack.transform.localScale = new Vector3(10, 10, 10);
                    m_ItemSack.transform.position = gameObject.transform.position;
                }
                m_GameManager.m_CurrEnemyList.Remove(this);
                yield return new WaitForSeconds(1.1f);
                m_Animator.enabled = false;
                Destroy(gameObject);
            }
            else if (iNum == 8)
            {
                yield return new WaitForSeconds(0.999f);
            }
            else if (iNum == 9)
            {
                yield return new WaitForSeconds(0.999f);
            }
            else if (iNum == 10)
            {
                yield return new WaitForSeconds(0.999f);
            }
            else if (iNum == 11)
            {
                // Attack: the hit lands fATKActionDelay before the clip ends, for example 0.792 -
                // 0.4 = 0.392 seconds in. It only lands if the target is still within fATKRange
                // and the attack was not cancelled.
                fCurrentATKCoolTime = 0.792f;
                if (BGMManager.bSoundOn == true && Random.Range(0, 100) < 20)
                {
                    int iRand = Random.Range(7, 9);
                    m_AudioSources[iRand].Play();
                }
                yield return new WaitForSeconds (fCurrentATKCoolTime - fATKActionDelay);
                storedAnimNum = 1;
                if (m_CurrentCompanion != null)
                {
                    if (DistBetween(m_CurrentCompanion.transform.position, gameObject.transform.position) < fATKRange && bIsAborted == false)
                    {
                        if (m_CurrentCompanion.bIsPlayerSelf == true)
                        {
                            // Hits on the player's own unit also start the manager's camera
                            // reaction, with a separate code per attack type.
                            m_GameManager.CameraAdjusterRef = m_GameManager.CameraAdjuster(90);
                            StartCoroutine(m_GameManager.CameraAdjusterRef);
                        }

                        m_CurrentCompanion.DMGReciever(iDMG, false);
                    }
                    yield return new WaitForSeconds(fATKActionDelay);
                }
            }
            else if (iNum == 12)
            {
                fCurrentATKCoolTime = 0.792f;
                if (BGMManager.bSoundOn == true && Random.Range(0, 100) < 20)
                {
                    int iRand = Random.Range(7, 9);
                    m_AudioSources[iRand].Play();
                }
                yield return new WaitForSeconds (fCurrentATKCoolTime - fATKActionDelay);
                storedAnimNum = 1;
                if (m_CurrentCompanion != null)
                {
                    if (DistBetween(m_CurrentCompanion.transform.position, gameObject.transform.position) < fATKRange && bIsAborted == false)
                    {
                        if (m_CurrentCompanion.bIsPlayerSelf == true)
                        {
                            m_GameManager.CameraAdjusterRef = m_GameManager.CameraAdjuster(91);
                            StartCoroutine(m_GameManager.CameraAdjusterRef);
                        }

                        m_CurrentCompanion.DMGReciever(iDMG, false);
                    }
                    yield return new WaitForSeconds(fATKActionDelay);
                }
            }
            else if (iNum == 13)
            {
                // The heavy attack runs for one second, lands after 0.6 seconds and deals double
                // damage flagged as critical.
                fCurrentATKCoolTime = 1f;
                if (BGMManager.bSoundOn == true && Random.Range(0, 100) < 20)
                {
                    int iRand = Random.Range(7, 9);
                    m_AudioSources[iRand].Play();
                }
                yield return new WaitForSeconds(fCurrentATKCoolTime - fATKActionDelay);
                storedAnimNum = 1;
                if (m_CurrentCompanion != null)
                {
                    if (DistBetween(m_CurrentCompanion.transform.position, gameObject.transform.position) < fATKRange && bIsAborted == false)
                    {
                        if (m_CurrentCompanion.bIsPlayerSelf == true)
                        {
                            m_GameManager.CameraAdjusterRef = m_GameManager.CameraAdjuster(92);
                            StartCoroutine(m_GameManager.CameraAdjusterRef);
                        }
                        m_CurrentCompanion.DMGReciever(iDMG*2, true);
                    }
                    yield return new WaitForSeconds(fATKActionDelay);
                }
            }
            else if (iNum == 14)
            {
                // Code 14 only holds the animation for 0.142 seconds and deals no damage.
                fCurrentATKCoolTime = 0.542f;
                yield return new WaitForSeconds(fCurrentATKCoolTime - fATKActionDelay);
                storedAnimNum = 1;
            }
            else if (iNum == 15)
            {
                yield return new WaitForSeconds(0.0009f);
                storedAnimNum = 15;
            }
            else if (iNum == 16)
            {
                yield return new WaitForSeconds(0.999f);
            }
            else if (iNum == 17)
            {
                yield return new WaitForSeconds(0.999f);
            }

            // Restores the code saved at the start, or the one a branch chose, unless a
            // higher-priority clip has since replaced this one.
            if ((iAnimPriority[iNum] >= iCurrentAnimPriority) && (iNum != storedAnimNum))
            {
                m_Animator.SetInteger("animation", storedAnimNum);
            }
            // Re-centers the model in case the clip moved it away from its parent.
            MonsterObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
            MonsterObject.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Sends an out-of-bounds enemy falling for 100 frames, then kills it. bIsFalling makes later
    /// calls do nothing.
    /// </summary>
    public IEnumerator SlowlyFallen()
    {
        if (bIsFalling == false)
        {
            bIsFalling = true;

            if (MovetoTargetRef != null)
            {
                StopCoroutine(MovetoTargetRef);
            }

            // Vertical speed drops by 0.38 each frame, so the per-frame step goes -0.28, -0.66 and
            // so on, totalling about 1909 units down over 100 frames. Horizontal motion continues
            // at the last velocity.
            float vY = 0.1f;
            float a = -0.38f;

            for (int i=0; i<100; i++)
            {
                vY += a;
                gameObject.transform.Translate(new Vector3(m_CurrVelocity.x * 0.01f, vY, m_CurrVelocity.z * 0.01f));
                yield return new WaitForEndOfFrame();
            }
            // The fall ends with an overwhelming hit counted as the player's kill. The multiplier
            // of 1 leaves elite scaling neutral.
            DMGReciever(999999, false, true, null, 1);
        }
    }

    IEnumerator AIBrainRef;

    /// <summary>
    /// Decision loop run every 0.1 seconds while iState is 1. It acquires a target, chases it,
    /// attacks while in range, or wanders when no target is found, and each action is awaited
    /// before the next decision.
    /// </summary>
    IEnumerator AIBrain ()
    {
        // Waits three frames before the first decision.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        while (true)
        {
            yield return new WaitForSeconds(0.1f);

            if (iState == 1)
            {
                if (m_CurrentCompanion == null)
                {
                    m_CurrentCompanion = FindTargetUnit();
                }
                else
                {
                    MonsterObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    MonsterObject.transform.localPosition = new Vector3(0, 0, 0);
                }
                yield return new WaitForSeconds(0.1f);

                // A target with zero HP is neither chased nor attacked.
                if (m_CurrentCompanion != null && m_CurrentCompanion.iCurrHP != 0)
                {
                    TraceTheUnitRef = TraceTheUnit(m_CurrentCompanion);
                    yield return StartCoroutine(TraceTheUnitRef);
                }

                if (m_CurrentCompanion != null)
                {
                    if (m_CurrentCompanion.iCurrHP != 0)
                    {
                        if (DistBetween(m_CurrentCompanion.transform.position, transform.position) < fATKRange)
                        {
                            AttackUnitRef = AttackUnit();
                            yield return StartCoroutine(AttackUnitRef);
                        }
                    }
                }
                else
                {
                    // Without a target, the enemy sometimes wanders. By day there is a 15 percent
                    // chance per decision of an offset from -10 to 9 on x and z; by night the
                    // chance is 30 percent with an offset from -50 to 49.
                    if (m_GameManager.bIsDay)
                    {
                        if (Random.Range(0,100) < 15)
                        {
                            Vector3 currPos = transform.position;
                            float randX = Random.Range(-10, 10);
                            float randZ = Random.Range(-10, 10);
                            Vector3 tempTargetPos = new Vector3(currPos.x + randX, currPos.y, currPos.z + randZ);
                            AIWalkActionRef = AIWalkAction(tempTargetPos);
                            yield return StartCoroutine(AIWalkActionRef);
                        }
                    }
                    else
                    {
                        if (Random.Range(0,100) < 30)
                        {
                            Vector3 currPos = transform.position;
                            float randX = Random.Range(-50, 50);
                            float randZ = Random.Range(-50, 50);
                            Vector3 tempTargetPos = new Vector3(currPos.x + randX, currPos.y, currPos.z + randZ);
                            AIWalkActionRef = AIWalkAction(tempTargetPos);
                            yield return StartCoroutine(AIWalkActionRef);
                        }
                    }
                }
            }
        }
    }

    float fTempSearchRange;

    /// <summary>
    /// Returns the nearest companion that is alive and within the widened search range, or null
    /// when none qualifies.
    /// </summary>
    public PlayerUnit FindTargetUnit ()
    { 
        PlayerUnit tempUnit = new PlayerUnit();
        float tempDist;
        float tempDownDistance = 10000f;
        int iCount = 0;

        fTempSearchRange = fSearchRange;

        // The search range grows with stage level and is wider at night: a base of 95 at stage
        // level 2 gives 950 at night and 380 by day. The result is kept in fTempSearchRange, which
        // MoveToTarget also uses to give up a chase.
        if (m_GameManager.bIsDay == false)
        {
            fTempSearchRange = fSearchRange * (8 + m_GameManager.iStageLv);
        }
        else
        {
            fTempSearchRange = fSearchRange * (2 + m_GameManager.iStageLv);
        }

        for (int i=0; i<m_GameManager.m_CurrCompanionList.Count; i++)
        {
            tempDist = DistBetween(m_GameManager.m_CurrCompanionList [i].gameObject.transform.position, gameObject.transform.position);
            if (tempDist <= fTempSearchRange && m_GameManager.m_CurrCompanionList[i].iCurrHP != 0)
            {
                if (tempDist < tempDownDistance)
                {
                    tempUnit = m_GameManager.m_CurrCompanionList[i];
                    tempDownDistance = tempDist;
                    iCount++;
                }
            }
        }
       
        // iCount only rises when a closer candidate is found, so zero means no companion passed
        // the filter.
        if (iCount == 0)
        {
            tempUnit = null;
        }
        return tempUnit;
    }

    IEnumerator TraceTheUnitRef;

    /// <summary>
    /// Adds a 20 percent chance of the chase cry, then runs MoveToTarget to completion.
    /// </summary>
    IEnumerator TraceTheUnit(PlayerUnit m_Unit)
    {
        yield return new WaitForEndOfFrame();
        if (Random.Range(0,100) < 20 && BGMManager.bSoundOn == true)
        {
            m_AudioSources[6].Play();
        }
        MovetoTargetRef = MoveToTarget(m_Unit);
        yield return StartCoroutine(MovetoTargetRef);
    }

    float fDistBetweenValue;
    float currDistBefore;
    IEnumerator MovetoTargetRef;
    IEnumerator AIWalkActionRef;

    /// <summary>
    /// Chases only when starting from state 1, and marks state 3 until the chase ends for any
    /// reason.
    /// </summary>
    IEnumerator MoveToTarget(PlayerUnit m_Unit)
    {
        if (iState == 1)
        {
            iState = 3;
            yield return new WaitForEndOfFrame();

            float tempDownDistance = 0;
            float currDist = 100;
            float currDistBefore = 100;

            Vector3 tempVarVector = new Vector3(0, 0, 1);

            m_Animator.SetInteger("animation", 15);
            int iFollowCount = 0;
            // Each pass takes two frames, and the chase stops after just over 200 passes so that
            // AIBrain can decide again.
            while (true)
            {
                if (iFollowCount > 200)
                {
                    break;
                }
                iFollowCount++;
                // DMGReciever sets iState to 2 on death, which ends the chase here.
                if (iState == 2)
                {
                    break;
                }

                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();

                if (m_Unit == null)
                {
                    break;
                }
                // Faces the character model when there is one, aiming at ground height y 0.
                if (m_Unit.m_CharacterObject != null)
                {
                    transform.LookAt(new Vector3(m_Unit.m_CharacterObject.transform.position.x, 0, m_Unit.m_CharacterObject.transform.position.z));
                }
                else
                {
                    transform.LookAt(new Vector3(m_Unit.transform.position.x, 0, m_Unit.transform.position.z));
                }

                MonsterObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                MonsterObject.transform.localPosition = new Vector3(0, 0, 0);

                if (m_Animator.GetInteger("animation") == 1)
                {
                    m_Animator.SetInteger("animation", 15);
                }

                // Forward speed builds by 3 times fVelocity per pass by day and 9 times at night,
                // up to the cap applied in Update.
                if (m_GameManager.bIsDay == true)
                {
                    Accelerator(fVelocity * tempVarVector.normalized * 3);
                }
                else
                {
                    Accelerator(fVelocity * tempVarVector.normalized * 9);
                }

                tempDownDistance = tempDownDistance + fVelocity;
                currDistBefore = currDist;
                currDist = DistBetween(m_Unit.transform.position, gameObject.transform.position);

                // Stops 3 units inside the attack range (10 or less with the range of 13), so the
                // range check in AIBrain passes. Velocity is left as it is here; AttackUnit zeroes
                // it.
                if (currDist <= (fATKRange - 3))
                {
                    break;
                }

                // A target more than half the search range away is dropped: the enemy stops,
                // switches to animation code 2 and clears m_CurrentCompanion so that AIBrain
                // searches again.
                if (currDist > fTempSearchRange * 0.5f)
                {
                    m_CurrVelocity = new Vector3(0, 0, 0);
                    m_Animator.SetInteger("animation", 2);
                    if (m_CurrentCompanion != null)
                    {
                        m_CurrentCompanion = null;
                    }
                    break;
                }
            }
            iState = 1;
        }
    }

    IEnumerator AttackUnitRef;

    /// <summary>
    /// Repeats attacks while the target stays within range and alive and the enemy is not dead,
    /// leaving on the first check that fails.
    /// </summary>
    IEnumerator AttackUnit()
    {
        while (true)
        {
            if (m_CurrentCompanion != null)
            {
                if (m_CurrentCompanion.m_CharacterObject != null)
                {
                    transform.LookAt(new Vector3(m_CurrentCompanion.m_CharacterObject.transform.position.x, 0, m_CurrentCompanion.m_CharacterObject.transform.position.z));
                }
                else
                {
                    transform.LookAt(new Vector3(m_CurrentCompanion.transform.position.x, 0, m_CurrentCompanion.transform.position.z));
                }
            }
            yield return new WaitForEndOfFrame();

            if (m_CurrentCompanion != null)
            {
                if (DistBetween(m_CurrentCompanion.transform.position, transform.position) <= fATKRange)
                {
                    if (m_CurrentCompanion.iCurrHP != 0)
                    {
                        if (iState != 2)
                        {
                            if (m_CurrentCompanion.m_CharacterObject != null)
                            {
                                transform.LookAt(new Vector3(m_CurrentCompanion.m_CharacterObject.transform.position.x, 0, m_CurrentCompanion.m_CharacterObject.transform.position.z));
                            }
                            else
                            {
                                transform.LookAt(new Vector3(m_CurrentCompanion.transform.position.x, 0, m_CurrentCompanion.transform.position.z));
                            }

                            MonsterObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
                            MonsterObject.transform.localPosition = new Vector3(0, 0, 0);
                            m_CurrVelocity = new Vector3(0, 0, 0);

                            // Type 1 picks code 11, 12 or 13 at random, since the integer
                            // Random.Range excludes 14. Type 2 performs no attack but still waits
                            // out the cooldown.
                            if (iATKType == 1)
                            {
                                PlayAnimationRef11to13 = PlayAnimation(Random.Range(11, 14));
                                yield return StartCoroutine(PlayAnimationRef11to13);
                            } else if (iATKType == 2)
                            {

                            }
                            // The gap between swings is fCoolTime minus the clip length, for
                            // example 1.2 - 0.792 = 0.408 seconds after a light attack.
                            yield return new WaitForSeconds(fCoolTime - fCurrentATKCoolTime);
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }
    }
    IEnumerator PlayAnimationRef11to13;
    IEnumerator PlayAnimationRef5;

    /// <summary>
    /// Walks straight toward a point, accelerating by fVelocity every 1/30 second. It stops when
    /// within 0.1 units, or when the distance has grown by more than 0.03 since the last step,
    /// which means it passed the point.
    /// </summary>
    IEnumerator AIWalkAction(Vector3 target_Pos)
    {
        m_CurrVelocity = new Vector3(0, 0, 0);
        iState = 3;
        gameObject.transform.LookAt(new Vector3(target_Pos.x, 0, target_Pos.z));
        m_Animator.SetInteger("animation", 18);

        currDistBefore = fDistBetweenValue;
        fDistBetweenValue = DistBetween(target_Pos, transform.position);

        while (true)
        {
            currDistBefore = fDistBetweenValue;
            fDistBetweenValue = DistBetween(target_Pos, transform.position);

            if (fDistBetweenValue <= 0.1f)
            {
                break;
            }
            if (currDistBefore - fDistBetweenValue < -0.03f)
            {
                break;
            }
            Accelerator(new Vector3(0, 0, fVelocity));
            yield return new WaitForSeconds(0.0333333f);
        }
        // Stops and returns to idle and state 1, however the walk ended.
        m_CurrVelocity = new Vector3(0, 0, 0);
        m_Animator.SetInteger("animation", 1);
        MonsterObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
        iState = 1;
    }

    /// <summary>
    /// Plain Euclidean distance in three dimensions, including height.
    /// </summary>
    public float DistBetween (Vector3 target, Vector3 refer)
    {
        return Mathf.Sqrt((target.x - refer.x) * (target.x - refer.x) + (target.y - refer.y) * (target.y - refer.y) + (target.z - refer.z) * (target.z - refer.z));
    }    

    IEnumerator CancleAttackIEnumRef;

    /// <summary>
    /// Restarts the cancel timer, so bIsAborted stays true for 0.792 seconds after the latest call.
    /// </summary>
    void CancleAttack()
    {
        if (CancleAttackIEnumRef != null)
        {
            StopCoroutine(CancleAttackIEnumRef);
        }
        CancleAttackIEnumRef = CancleAttackIEnum();
        StartCoroutine(CancleAttackIEnumRef);
    }

    IEnumerator CancleAttackIEnum()
    {
        bIsAborted = true;
        yield return new WaitForSeconds(0.792f);
        bIsAborted = false;
    }
    
    bool bIsDeath;

    /// <summary>
    /// Applies one hit and returns whether the enemy is dead, which stays true for every later hit.
    /// bByPlayer routes experience to the player unit; otherwise m_AttackerUnit receives it.
    /// </summary>
    public bool DMGReciever (int iDMG, bool bCritical, bool bByPlayer, PlayerUnit m_AttackerUnit, float fEliteMultiple)
    {
        if (BGMManager.bSoundOn == true)
        {
            int iRand = Random.Range(0, 3);
            m_AudioSources[iRand].Play();
        }

        // Aggro: an untargeted enemy hit by the player widens its base range to 1000 so the next
        // search reaches far. An enemy chasing the player's own unit switches to the attacker half
        // the time.
        if (m_CurrentCompanion == null)
        {
            if (bByPlayer == true)
            {
                fSearchRange = 1000;
            }
        } else if (m_CurrentCompanion.bIsPlayerSelf == true)
        {
            if (Random.Range(0,100) < 50)
            {
                m_CurrentCompanion = m_AttackerUnit;
            }
        }

        // Elites scale incoming damage by fEliteMultiple before it is applied, so the number shown
        // later is the scaled one.
        if (bIsElite == true)
        {
            iDMG = (int)(iDMG * fEliteMultiple);
        }

        // Non-lethal hits only reduce HP. A critical one also plays hit reaction 5, which may
        // cancel the enemy's attack.
        if (iCurrHP - iDMG > 0)
        {
            iCurrHP = iCurrHP - iDMG;
            if (bCritical == true)
            {
                PlayAnimationRef5 = PlayAnimation(5);
                StartCoroutine(PlayAnimationRef5);
            }
        }
        else
        {
            iCurrHP = 0;

            // Death handling runs once, guarded by bIsDeath.
            if (bIsDeath == false)
            {
                if (AIBrainRef != null)
                {
                    StopCoroutine(AIBrainRef);
                }
                if (AttackUnitRef != null)
                {
                    StopCoroutine(AttackUnitRef);
                }
                // If iState was already 2, the visuals below are skipped. Otherwise the attack
                // clip is stopped, two box colliders are disabled, an active target arrow is
                // hidden while the manager rechecks aiming, and death code 6 plays.
                if (iState != 2)
                {
                    if (PlayAnimationRef11to13 != null)
                    {
                        StopCoroutine(PlayAnimationRef11to13);
                    }

                    GetComponent<BoxCollider>().enabled = false;
                    GetComponentsInChildren<BoxCollider>()[1].enabled = false;
                    if (m_TargetArrow.activeSelf == true)
                    {
                        m_TargetArrow.SetActive(false);
                        m_GameManager.ShootingAIMChecker();
                    }
                    StartCoroutine(PlayAnimation(6));
                }
                bIsDeath = true;
                iState = 2;

                // Experience is 120 per enemy level, for example 360 at level 3, and the receiving
                // unit's level is recomputed from its total.
                if (bByPlayer == true)
                {
                    m_GameManager.m_PlayerUnit.iExp += (120 * iCurrLv);

                    GameObject tempTextBox1 = GetTextBox();
                    tempTextBox1.transform.SetParent(m_UILocal.transform);
                    tempTextBox1.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                    tempTextBox1.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                    tempTextBox1.transform.localPosition = new Vector3(0, 4.59f, 0);
                    tempTextBox1.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    tempTextBox1.GetComponent<Text>().text = "Exp +" + (120 * iCurrLv);
                    tempTextBox1.GetComponent<Text>().fontSize = 80;
                    StartCoroutine(m_GameManager.AfterTextBbongUp(tempTextBox1, true));
                    StartCoroutine(TurnOffBox(tempTextBox1));

                    m_GameManager.m_PlayerUnit.LevelDecider(m_GameManager.m_PlayerUnit.iExp, false);
                }
                else
                {
                    m_AttackerUnit.iExp += (120 * iCurrLv);
                    m_AttackerUnit.LevelDecider(m_AttackerUnit.iExp, false);
                }
            }
        }

        // Every hit, lethal or not, shows a pooled damage number: red at size 150 with "!" for
        // player criticals, orange at 90 for other player hits, and white at 65 otherwise.
        GameObject tempTextBox2 = GetTextBox();
        tempTextBox2.transform.SetParent(m_UILocal.transform);
        tempTextBox2.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        tempTextBox2.transform.localPosition = new Vector3(0, 4.59f, 0);
        tempTextBox2.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        if (bByPlayer == true)
        {
            if (bCritical == true)
            {
                tempTextBox2.GetComponent<Text>().text = " " + iDMG + "!";
                tempTextBox2.GetComponent<Text>().color = new Color(1, 0, 0, 1);
                tempTextBox2.GetComponent<Text>().fontSize = 150;
            }
            else
            {
                tempTextBox2.GetComponent<Text>().text = iDMG + "";
                tempTextBox2.GetComponent<Text>().color = new Color(1, 0.345f, 0.152f, 1);
                tempTextBox2.GetComponent<Text>().fontSize = 90;
            }
        } else
        {
            tempTextBox2.GetComponent<Text>().text = "" + iDMG;
            tempTextBox2.GetComponent<Text>().color = new Color(1, 1, 1, 1);
            tempTextBox2.GetComponent<Text>().fontSize = 65;
        }

        StartCoroutine(m_GameManager.AfterTextBbongUp(tempTextBox2, false));
        StartCoroutine(TurnOffBox(tempTextBox2));

        return bIsDeath;
    }
    /// <summary>
    /// Returns a text box to the pool 1.5 seconds after it was shown.
    /// </summary>
    IEnumerator TurnOffBox(GameObject m_DMGTextBox)
    {
        yield return new WaitForSeconds(1.5f);
        m_DMGTextBox.SetActive(false);
    }

    /// <summary>
    /// Takes the first inactive text box and activates it. When all are active, the first box is
    /// reused.
    /// </summary>
    GameObject GetTextBox()
    {
        GameObject tempTextBox = m_TextBoxs[0];

        int iBackUp = 0;
        for(int i=0; i<m_TextBoxs.Count; i++)
        {
            if (m_TextBoxs[i].activeSelf == false)
            {
                tempTextBox = m_TextBoxs[i];
                tempTextBox.SetActive(true);
                iBackUp++;
                break;
            }
        }

        if (iBackUp == 0)
        {
            tempTextBox = m_TextBoxs[0];
            tempTextBox.SetActive(true);
        }

        return tempTextBox;
    }
}

using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayerUnit : MonoBehaviour {

    //---------------------------------------------------------공통적으로 필요한 것
    // 게임 매니저
    [SerializeField]
    public GameManager m_GameManager;
    // 공통 팅 UI 
    [SerializeField]
    public GameObject m_UILocal;
    // 공통 정보창
    [SerializeField]
    public GameObject m_UIRootCanvas;
    [SerializeField]
    public GameObject m_InfoDisplay;
    // UnitObject
    [SerializeField]
    public GameObject m_CharacterObject;
    // 텍스트 박스 프리팹
    [SerializeField]
    public GameObject m_TextBoxPrefab;
    // 수탉이 되 유닛, 수탉 유닛
    private EnemyUnit m_BearedZombie;
    //---------------------------------------------------------플레이어 전용 UI주소값
    // 남은 시간 표시바
    [SerializeField]
    public GameObject m_BarSurviveDay;
    // 플레이어 HP 바
    [SerializeField]
    public GameObject m_PlayerHPBar;
    // 플레이어 HP Text
    [SerializeField]
    public Text Text_PlayerHP;
    // 플레이어 MP 바
    [SerializeField]
    public GameObject m_PlayerMPBar;
    // 플레이어 MP Text
    [SerializeField]
    public Text Text_PlayerMP;
    // 플레이어 레벨 Text
    [SerializeField]
    public Text Text_Level;
    // 플레이어 골드 Text
    [SerializeField]
    public Text Text_Gold;
    // 플레이어 경험치 바
    [SerializeField]
    public GameObject m_PlayerEXPBar;
    // 현재 생존인구 텍스트
    [SerializeField]
    public Text TextCurrentLivePerson;
    // 생존 점수 텍스트
    [SerializeField]
    public Text TextSurvivedScore;
    // 플레이어 유닛인지 구분하는 변수
    [SerializeField]
    public bool bIsPlayerSelf;
    //---------------------------------------------------------유닛 공통 변수
    // 적 공격 시 표시되는 텍스트 박스 리스트
    [SerializeField]
    public List<GameObject> m_TextBoxs;
    // 아이템 슬롯
    [SerializeField]
    public List<UnitItem> m_PocketItemList;
    // 현재 스킬
    [SerializeField]
    public UnitSkill m_CurrSkill;
    // 컨트롤러 캔버스
    [SerializeField]
    public GameObject m_JoystickCanvas;
    // 유닛 편성창
    [SerializeField] 
    public StatWindowDisplay m_StatWindow;
    // 편성창이 열려있는 상태인지 판단하는 변수
    [SerializeField]
    public bool bOnStatWindow;

    // 아이템 슬롯 1
    [SerializeField]
    public Text Text_Item1;
    // 아이템 슬롯 2
    [SerializeField]
    public Text Text_Item2;
    // 아이템 슬롯 1 이미지
    [SerializeField]
    public GameObject m_Item1;
    // 아이템 슬롯 2 이미지
    [SerializeField]
    public GameObject m_Item2;
    // 아이템 슬롯 1 배경 이미지
    [SerializeField]
    public GameObject m_Item1BackIMG;
    // 아이템 슬롯 2 배경 이미지
    [SerializeField]
    public GameObject m_Item2BackIMG;

    // 샤운드 소스
    [SerializeField]
    public AudioSource[] m_AudioSources;

    // 디테일 표시 텍스트
    [SerializeField]
    public Text Text_LevelDetail;
    [SerializeField]
    public Text Text_ExpDetail;
    [SerializeField]
    public Text Text_HPDetail;
    [SerializeField]
    public Text Text_MPDetail;
    [SerializeField]
    public Text Text_SPDDetail;
    [SerializeField]
    public Text Text_BaseDMGDetail;
    [SerializeField]
    public Text Text_SwordCount;
    [SerializeField]
    public Text Text_SwordSPD;
    [SerializeField]
    public Text Text_RemainDayDetail;
    [SerializeField]
    public Text Text_STRDetail;
    [SerializeField]
    public Text Text_CONDetail;
    [SerializeField]
    public Text Text_DEXDetail;
    [SerializeField]
    public Text Text_INTDetail;
    [SerializeField]
    public Text Text_WISDetail;

    // 유닛 거래 UI 오브젝트 주소값
    [SerializeField]
    public GameObject m_TradeUI;
    // 팔기 아이템 리스트
    [SerializeField]
    public List<TradeItemGroup> m_SellItems;
    // 사기 아이템 리스트
    [SerializeField]
    public List<TradeItemGroup> m_BuyItems;
    // 상태 선택 화살표
    [SerializeField]
    public GameObject m_SelectedArrow;

    // 시야 이미지
    [SerializeField]
    public GameObject m_SeeRange;
    // 미니맵 이미지
    [SerializeField]
    public GameObject m_MyMimip;
    // 자신의 좌표위치를 표시하는 텍스트
    [SerializeField]
    public Text Text_GPS;
    // 스킬 버튼 주소값
    [SerializeField]
    public AnimatedButton m_SkillBTN;
    // 스킬 버튼 이미지
    [SerializeField]
    public Image m_SkillBTNImage;
    // 스킬 재활용 이미지
    [SerializeField]
    public Image m_SkillCoverImage;
    // 스킬 이름 텍스트
    [SerializeField]
    public Text Text_SkillName;
    // 스킬 레벨 텍스트
    [SerializeField]
    public Text Text_SkillLevel;
    // 남은 사용 시간 텍스트
    [SerializeField]
    public Text Text_RemainTime;
    // 플레이어의 골드
    [SerializeField]
    public int iGold;
    // 스킬을 사용하기 위해 필요한 최대 마나
    [SerializeField]
    public int iMaxSP;
    // 현재 마나
    [SerializeField]
    public int iCurrSP;
    // 현재 체력
    [SerializeField]
    public int iCurrHP;
    // 최대 체력
    [SerializeField]
    public int iMaxHP;
    // 현재 기력
    [SerializeField]
    public int iCurrMP;
    // 최대 기력
    [SerializeField]
    public int iMaxMP;
    // 플레이어의 걷는 속도
    [SerializeField]
    public float fPlayerWalkSPD;
    // 현재 레벨
    [SerializeField]
    public int iCurrLevel;
    // 현재 경험치
    [SerializeField]
    public int iExp;
    // 레벨별 필요 경험치
    [SerializeField]
    public int[] iLevelExpTable;
    // 캐릭터 직업 선언형
    [SerializeField]
    public int iClass;
    // 힘 스텟
    [SerializeField]
    public int iSTR;
    // 민첩 스텟
    [SerializeField]
    public int iDEX;
    // 체력 스텟
    [SerializeField]
    public int iCON;
    // 지혜 스텟
    [SerializeField]
    public int iWIS;
    // 지능 스텟
    [SerializeField]
    public int iINT;
    // 중복 스텟 업 설정가능 횟수
    [SerializeField]
    public int iPotenSTR;
    [SerializeField]
    public int iPotenDEX;
    [SerializeField]
    public int iPotenCON;
    [SerializeField]
    public int iPotenWIS;
    [SerializeField]
    public int iPotenINT;
    // 기본 공격력
    [SerializeField]
    public int iBasicDMG;
    // HP 회복량
    [SerializeField]
    public int iHPRegen;
    // MP 회복량
    [SerializeField]
    public int iMPRegen;
    // 마법 공격력
    [SerializeField]
    public int iMagicDMG;
    // 마법 저항력
    [SerializeField]
    public int iMagicRES;
    // 유닛 상태 변수
    [SerializeField]
    public int iState;
    // 적 유닛 HP바
    [SerializeField]
    public GameObject m_HPBar;
    // 척추 몸통 오브젝트
    [SerializeField]
    public GameObject m_SpineBody;

    // 자신과 가장 가까운 적 유닛
    [SerializeField]
    public EnemyUnit m_CurrentEnemy;
    // 자신을 공격하는 적 유닛
    [SerializeField]
    public EnemyUnit m_AttackMeEnemy;

    // 공격 중단 상태 변수
    private bool bIsAborted;
    // 유닛 생성순 넘버링
    [SerializeField]
    public int iNum;
    // 유닛 이름
    [SerializeField]
    public string strName;
    // HP 바 이름 텍스트
    [SerializeField]
    public Text TextName;
    // 프리펩 네임
    [SerializeField]
    public string strPrefabName;
    // 애니메이션 별 우선순위 표
    [SerializeField]
    public int[] iAnimPriority;
    // 현재 애니메이션의 우선 순위
    [SerializeField]
    public int iCurrentAnimPriority;
    // 현재 애니메이션 재생 쿨타임 캐시
    [SerializeField]
    public float fCurrentATKCoolTime;
    // 유닛에게 주어지는 경험치
    [HideInInspector]
    public int iGiveExp;
    // 유닛의 공격력
    [SerializeField]
    public int iDMG;
	// 유닛의 공격 쿨타임
	[SerializeField]
	public float fCoolTime;
	// 유닛의 수색 범위
	[SerializeField]
	public float fSearchRange;
	// 유닛의 공격 범위
	[SerializeField]
	public float fATKRange;
	// 유닛의 이동 속도
	[SerializeField]
	public float fVelocity;
	// 유닛의 공격 타입
	[SerializeField]
	public int iATKType;
    // 용사 여부
    [SerializeField]
    public bool bIsHero;


    // 돌연변이 체력 범위 A-B
    [SerializeField]
    public int iMaxHPa;
    [SerializeField]
    public int iMaxHPb;
    // 돌연변이 공격력 범위 A-B
    [SerializeField]
    public int iDMGa;
    [SerializeField]
    public int iDMGb;
    // 몬스터 오브젝트 주소값
    [SerializeField]
    public GameObject MonsterObject;
    // 이름 텍스트 주소값
    [SerializeField]
    public Text NameText;
    // 텍스트 캔버스
    [SerializeField]
    public Canvas m_TextCanvas;
    // 레벨 텍스트
    [SerializeField]
    public Text LvText;
    // 애니메이터 주소값
	[SerializeField]
    public Animator m_Animator;
    // Box 콜라이더 주소값
	private BoxCollider m_Collider;

    //------------------------------------------------------ 플레이어 : 스텟 관련 변수
    private float fTempSearchRange;

    private float tempYrot;
    private Vector3 tempVec;

    private int iFrameCount;

    // 이동궤도 변수
    [SerializeField]
    public Vector3 m_CurrVelocity;
    private float fMultipleFlying;

    private int iMaxDistance;

    // 공속 변수
    [SerializeField]
    public AnimatedButtonPressing m_ShootingSwordBTN;
    [SerializeField]
    public GameObject m_ShootingSwordCoverIMG;
    private IEnumerator ShootingSwordIEnumRef;

    // 점프 버튼 텍스트
    [SerializeField]
    public Text Text_JumpTextGuide;

    // 점프 버튼 주소값
    [SerializeField]
    public AnimatedButton m_JumpBTN;

    // 점프 상태 변수
    private bool bIsJumping;

    // 미니맵 미니앱 리스트
    [SerializeField]
    public List<GameObject> m_MimipTeamList;
    [SerializeField]
    public List<GameObject> m_MimipEnemyList;
    // 미미맵 미미앱 프리팹
    [SerializeField]
    public GameObject m_MimipTeamPrefab;
    [SerializeField]
    public GameObject m_MimipEnemyPrefab;
    // 미니앱의 부모 개체
    [SerializeField]
    public GameObject m_MimipRoot;

    // 걷기 시 카메라 살랑거림 온오프 변수
    [SerializeField]
    public bool bMoveFrontShakingCameraSwitchOff;

    // 작동중인 애니메이션 코루틴
    private IEnumerator PlayAnimationRef11to13;
    private IEnumerator PlayAnimationRef5;
    private int iTradeAvailableTimerCount;

    //------------------------------------------------------ AI : 스텟 관련 변수
    // 낙하 중인지 판단하는 변수
    private bool bisFalling;
    // AI 기본 코루틴 별도선언
    [SerializeField]
    public IEnumerator AIBrainRef;
    // 적으로부터 도망친 코루틴을 위한 변수
    private IEnumerator RunAwayFromTheUnitRef;
    // 아군으로부터 도망친 코루틴을 위한 변수
    [SerializeField]
    public IEnumerator TraceTheOurUnitRef;
    // 아군 쫒아가기 코루틴을 위한 변수
    [SerializeField]
    public IEnumerator MovetoOurTargetRef;
    // 적 추격 코루틴을 위한 변수
    [SerializeField]
    public IEnumerator TraceTheUnitRef;
    // 적 쫒아가기 코루틴을 위한 변수
    [SerializeField]
    public IEnumerator MovetoTargetRef;
    // 공격 중 상태인지 판단하는 변수
    [SerializeField]
    public bool bIsAttackingNow;
    // 적 공격 코루틴을 위한 변수
    [SerializeField]
    public IEnumerator AttackUnitRef;
    // 실제 언월드 위에서 걷는거리
    private float fDistBetweenValue;
    // 실제 거리 변수
    private float currDistBefore;
    // AI 걷기 코루틴을 위한 변수
    [SerializeField]
    public IEnumerator AIWalkActionRef;
    // 공격 중단 코루틴을 위한 변수
    [SerializeField]
    public IEnumerator CancleAttackIEnumRef;
    // 사망 여부 판단 변수
    private bool bIsDeath;
    // 스킬시전여부 판단
    [SerializeField]
    public bool bIsSKillingNow;

    // 게임 내 게이트 오브젝트 주소값
    private ItemSlowGate SlowGate;
    private SkillBlackHole DBreaker;
    private ItemReturnGate ReturnGate;
    // 비행 중인지 판단하는 변수
    private bool bIsFlyingNow;

    //------------------------------------------------------ 기타 변수별 선언
    // 레벨업 창 생성 카운팅 변수
    public int iLvUpWindownCount;
    // 재시작 중인지 판단하는 변수
    private bool bIsRestartingNow;
    // 재시작 코루틴을 위한 변수
    [SerializeField]
    public IEnumerator RestartSceneRef;
    // 거래 가능 상태 여부
    private bool bTradeAvailableSwitch;
    // 거래창 상태 여부
    [SerializeField]
    public bool bOnTradeUI;


    // 플레이어 생성자
    public PlayerUnit()
    {
    }

    // 유닛 생성자, 콜론(:) 이옹 파라메터 초기
    public PlayerUnit(bool bIsPlayer, int iNum, string strName, string strPrefabName,int iMaxHPa,int iMaxHPb,
		int iDMGa,int iDMGb,float fVelocity,int iATKType)
    {
        bIsPlayerSelf = bIsPlayer;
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

    // 게임 시작 시 가장 먼저 실행되는 이벤트 함수
    void Awake()
    {
        m_GameManager = GetComponentInParent<GameManager>();
        m_PocketItemList = new List<UnitItem>();
        bisFalling = false;
        iMaxDistance = 400;
        // 플레이어 유닛인 경우
        if (bIsPlayerSelf)
        {
            iState = 1;
            bIsRestartingNow = false;
            bIsSKillingNow = false;
            // 스펙 입력
			/////////////////////////////////////
            iMaxSP = 100;
            iCurrSP = 0;
            /////////////////////////////////////
            iMaxHP = 200;
			iMaxMP = 300;
			iCurrMP = iMaxMP;
            iCurrHP = iMaxHP;
            fPlayerWalkSPD = 55;
            /////////////////////////////////////
            iClass = 1;
            /////////////////////////////////////
            iSTR = 5;
            iCON = 5;
            iDEX = 5;
            iWIS = 5;
            iINT = 5;
            /////////////////////////////////////
            iBasicDMG = 10;
            /////////////////////////////////////
            bMoveFrontShakingCameraSwitchOff = true;
        }
        // 적 유닛인 경우
        else
        {
            bIsHero = false;
            // 애니메이션 별 우선순위 설정 : 테이블을 이용한 정적 리스트이므로 초기에 선언 가능
            iAnimPriority = new int[22] { 0, 0, 1, 0, 0, 5, 13, 12, 0, 0, 0, 4,4,4,4, 3,0,0,3, 0,0,0 };
            // 초기 현재 애니메이션 우선순위 0으로 설정
            iCurrentAnimPriority = 0;
            /////////////////////////////////////
            iState = 1;
            /////////////////////////////////////
            iSTR = Random.Range(4, 7);
            iCON = Random.Range(4, 7);
            iDEX = Random.Range(4, 7);
            iWIS = Random.Range(4, 7);
            iINT = Random.Range(4, 7);
            /////////////////////////////////////
            iPotenSTR = Random.Range(10,30);
            iPotenCON = Random.Range(10,30);
            iPotenDEX = Random.Range(10,30);
            iPotenWIS = Random.Range(10,30);
            iPotenINT = Random.Range(10,30);
            /////////////////////////////////////
            bIsAborted = false;
            bIsDeath = false;
            /////////////////////////////////////
            bMoveFrontShakingCameraSwitchOff = false;
            bIsAttackingNow = false;
            /////////////////////////////////////
            bTradeAvailableSwitch = true;
            bOnTradeUI = false;
        }
        // 레벨 테이블 초기화
        iLevelExpTable = new int[24] { 0, 500, 1000, 2000, 3500, 6000, 9000, 13000,
                                            20000,30000,60000, 120000, 240000, 360000, 480000, 960000,
                                            1920000, 3840000, 7680000, 15360000, 30720000, 61440000, 122880000, 245760000};

        // 공통적으로 필요한 변수 선언

        // 유닛 상태 초기화
        iState = 1;
        // 초기 공통 시작 코루틴 실행
        StartCoroutine(Init());
        // 1초 간격 루틴 초기화
        StartCoroutine(SecCounter());

        // 플레이어 유닛인 경우
        if (bIsPlayerSelf)
        {
        }
        else
        {
            // AI를 돌리는 코루틴 실행
            AIBrainRef = AIBrain();
            StartCoroutine(AIBrainRef);
        }
        // 슬로우 업데이트 코루틴 초기화
        StartCoroutine(SlowUpdate());
    }

    // 가속도 함수
    private void Accelerator(Vector3 dAcc)
    {
        m_CurrVelocity += dAcc;
    }

    // 슬로우 업데이트 코루틴
    IEnumerator SlowUpdate()
    {
        while (true)
        {
            // 대기
            yield return new WaitForSeconds(0.1f);

            // 플레이어 유닛인 경우
            if (bIsPlayerSelf)
            {
                // 게임 매니저에 데이 입력
                if (!m_GameManager.bLastMode)
                    m_BarSurviveDay.transform.localScale = new Vector3(m_GameManager.iHourPermanent * 0.001134f, 1f, 1f);
                else
                    m_BarSurviveDay.transform.localScale = new Vector3(1f, 1f, 1f);

                // 체력 입력
                Text_PlayerHP.text = "HP " + iCurrHP + "";
                // Both bars divide by the maximum, so iMaxHP and iMaxMP must not be zero.
                m_PlayerHPBar.transform.localScale = new Vector3((float)(iCurrHP) / (float)(iMaxHP), 1f, 1f);
                // 마나 입력
                Text_PlayerMP.text = "MP " + iCurrMP + "";
                m_PlayerMPBar.transform.localScale = new Vector3((float)(iCurrMP) / (float)(iMaxMP), 1f, 1f);
                // 레벨 입력
                Text_Level.text = "" + iCurrLevel;
                // 경험치 입력
                Text_Gold.text = "" + iGold;
                // 경험치바에 경험치 입력
                if (iLevelExpTable != null && iCurrLevel != 0)
                {
                    // Fills the bar by progress inside the current level only. At level 3 with
                    // 1500 exp the fill is (1500 - 1000) / (2000 - 1000) = 0.5. It needs
                    // iCurrLevel to be between 1 and 23, because both iCurrLevel - 1 and
                    // iCurrLevel index the 24-entry table.
                    m_PlayerEXPBar.transform.localScale = new Vector3((float)(iExp - iLevelExpTable[iCurrLevel - 1]) / (float)(iLevelExpTable[iCurrLevel] - iLevelExpTable[iCurrLevel - 1]), 1f, 1f);
                }
                // 보유한 SKILL 이미지 연결
                if (m_CurrSkill != null)
                {
                    // Covers the part of the icon that has not been charged yet. 30 SP against a
                    // cost of 100 leaves 0.7 covered.
                    m_SkillCoverImage.fillAmount = 1f - ((float)(iCurrSP) / (float)(m_CurrSkill.iBasicCost));

                    // 스킬 레벨 표시하기
                    Text_SkillLevel.text = "" + m_CurrSkill.iCurrSkillLevel;
                    // 스킬 이름 표시하기
                    Text_SkillName.text = "" + m_CurrSkill.strName;
                }
                // 스킬 버튼 온 오프
                // 스킬 버튼 온
                if (iCurrSP >= iMaxSP)
                {
                    m_SkillBTN.enabled = true;
                    m_SkillCoverImage.gameObject.SetActive(false);
				}
                // 스킬 버튼 오프
                else
                {
                    m_SkillBTN.enabled = false;
                    m_SkillCoverImage.gameObject.SetActive(true);
                }
                // 고도에 따른 카메라 시야 거리 조절
                if (gameObject.transform.localPosition.y > 5f)
                {
                    // Above a height of 5 the view distance grows 2% per unit. At y = 50 it is 150
                    // × 2 = 300.
                    m_GameManager.m_MainCamera.farClipPlane = 150 * (1 + 0.02f * gameObject.transform.localPosition.y);
                } else
                {
                    m_GameManager.m_MainCamera.farClipPlane = 150;
                }
            }

            // 비행 상태가 아닌 경우
            if (!bIsFlyingNow)
            {
                // 이동 제한 낙하 코루틴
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
                } else if (gameObject.transform.position.z < -iMaxDistance)
                {
                    StartCoroutine(SlowlyFallen());
                }
            }
        }
    }


    // 프레임 업데이트 함수
    void Update()
    {
        // 플레이어 유닛인 경우
        if (bIsPlayerSelf)
         {
            // 스펙 윈도우가 켜져있을 경우
            if (bOnStatWindow)
            {
                // 레벨 표시
                if (BGMManager.bIsKorean)
                    Text_LevelDetail.text = "레벨." + iCurrLevel;
                else
                    Text_LevelDetail.text = "Level." + iCurrLevel;
                // 경험치 표시
                Text_ExpDetail.text = "" + (iExp - iLevelExpTable[iCurrLevel - 1]) + "" + "/ " + (float)(iLevelExpTable[iCurrLevel] - iLevelExpTable[iCurrLevel - 1]);
                // HP 표시
                Text_HPDetail.text = "" + iCurrHP + "/ " + iMaxHP;
                // MP 표시
                Text_MPDetail.text = "" + iCurrMP + "/ " + iMaxMP;
                // SPD 표시
                Text_SPDDetail.text = "" + (int)fPlayerWalkSPD + "";
                // base DMG 표시
                Text_BaseDMGDetail.text = "" + iBasicDMG + "";
                // 검 수 표시
                Text_SwordCount.text = "" + m_GameManager.iSwordCount + "";
                // 검 스피드 표시
                Text_SwordSPD.text = "" + m_GameManager.iSwordSPD + "";
                // 남은 일 수 표시
                if (BGMManager.bIsKorean)
                    Text_RemainDayDetail.text = (6 - m_GameManager.iRealDay) + "일 남음";
                else
                    Text_RemainDayDetail.text = "" + (6 - m_GameManager.iRealDay) + "days left";
                // 스탯 표시
                Text_STRDetail.text = "" + iSTR + "";
                Text_CONDetail.text = "" + iCON + "";
                Text_DEXDetail.text = "" + iDEX + "";
                Text_INTDetail.text = "" + iINT + "";
                Text_WISDetail.text = "" + iWIS + "";
            }

            // 비행 여부 판단
            if(bIsFlyingNow)
            {
                // While flying, the sky dome and the clip plane grow with height, so distant
                // ground stays drawn and stays inside the dome.
                m_GameManager.m_SkyDome.transform.localScale = new Vector3(20f, 20f, 20f) * (1 + (0.02f * gameObject.transform.localPosition.y));
                m_GameManager.m_MainCamera.farClipPlane = 150 * (1 + 0.02f * gameObject.transform.localPosition.y);
            }
            // 시야 범위 화면 회전 보정
            m_SeeRange.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -gameObject.transform.localRotation.eulerAngles.y));

            // GPS 수치 할당
            Text_GPS.text = "" + (int)(transform.localPosition.x / 10) + ", " + (int)(transform.localPosition.z / 10);

            // The frame counter only counts up here.
            iFrameCount++;

            // 미니앱 업데이트
            UpdateMimipLocation();
            //----------------------------------------------------------------------------
            // 매 프레임 유닛 상태가 제어 상태인지 판단
            if (m_GameManager.bIsGlobalPaused)
            {
                return;
            }
            // 사망중인 유닛 제어 배제
            if (iState == 2)
            {
                return;
            }
            // 비행 비행 중일 시 이동속도 상승
            if(bIsFlyingNow)
            {
                fMultipleFlying = 3f;
            }
            else
            {
                fMultipleFlying = 1f;
            }
            // 슈퍼 조이스틱 입력
            // FRONT 조작
            if (UltimateJoystick.GetPosition("WASDJoystick").y > 0)
            {
				// At full forward stick with speed 55 this moves 0.44 per frame forward, or 1.32
				// while flying. Sideways moves 0.33 per frame.
				gameObject.transform.Translate(new Vector3(UltimateJoystick.GetPosition("WASDJoystick").x * 0.006f * fPlayerWalkSPD, 0, UltimateJoystick.GetPosition("WASDJoystick").y * 0.008f * fPlayerWalkSPD * fMultipleFlying));
                // 움직일때 Shaking 꺼졌다면 작동
                if(bMoveFrontShakingCameraSwitchOff && !bIsFlyingNow)
                {
                    WalkFrontShakeCameraOn();
                }
            }
            // BACK 조작
            else if (UltimateJoystick.GetPosition("WASDJoystick").y < 0)
            {
                // Backing up uses 0.003 instead of 0.008, so it is less than half the forward
                // speed and is not boosted by flying.
                gameObject.transform.Translate(new Vector3(UltimateJoystick.GetPosition("WASDJoystick").x * 0.006f * fPlayerWalkSPD, 0, UltimateJoystick.GetPosition("WASDJoystick").y * 0.003f * fPlayerWalkSPD));
                // 및 Shaking 꺼지게 하기
                if (!bMoveFrontShakingCameraSwitchOff)
                {
                    WalkFrontShakeCameraOff();
                }
            }
            // FRONT/BACK 정지시 ㅣ Shaking 꺼지게 하기
            else
            {
                if (!bMoveFrontShakingCameraSwitchOff)
                {
                    WalkFrontShakeCameraOff();
                }
            }

            // INPUT SCALE에 따른 점프버튼 텍스트 조절
            if (UltimateJoystick.GetPosition("WASDJoystick").y < -0.7f)
            {
                m_JumpBTN.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -180f));
                if (BGMManager.bIsKorean)
                    Text_JumpTextGuide.text = "회피";
                else
                    Text_JumpTextGuide.text = "Avoid";
            }
            else
            {
                m_JumpBTN.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                if (BGMManager.bIsKorean)
                    Text_JumpTextGuide.text = "점프";
                else
                    Text_JumpTextGuide.text = "Jump";
            }
            // 카메라 회전에 따른 캐릭터 회전
            // 시작시 초기 보정
            if (!UltimateJoystick.GetJoystickState("CAMERAJoystick"))
            {
                // Records the heading while the camera stick is released. Turning is then relative
                // to the heading at the moment of grabbing: full right stick gives +130 degrees.
                tempYrot = gameObject.transform.localRotation.eulerAngles.y;
            }
            // 입력값이 있을 시
            if (UltimateJoystick.GetJoystickState("CAMERAJoystick"))
            {
                // 비행 상태일 경우 상하 회전까지 반영
                if (bIsFlyingNow)
                {
                    // Below ground while flying, the player is snapped back to y = 0 before
                    // turning.
                    if (gameObject.transform.position.y >= 0f)
                    {
                        // 기존 : 캐릭터 오브젝트를 회전
                        gameObject.transform.localRotation = Quaternion.Euler(new Vector3(-30f * UltimateJoystick.GetPosition("CAMERAJoystick").y,
                            tempYrot + 130f * UltimateJoystick.GetPosition("CAMERAJoystick").x, 0f));
                    }
                    else
                    {
                        // 예외처리 포지션
                        gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0, gameObject.transform.position.z);
                        // 기존 : 캐릭터 오브젝트를 회전
                        gameObject.transform.localRotation = Quaternion.Euler(new Vector3(-30f * UltimateJoystick.GetPosition("CAMERAJoystick").y,
                            tempYrot + 130f * UltimateJoystick.GetPosition("CAMERAJoystick").x, 0f));

                    }

                }
                // 비행상태가 아닌 경우 수평 회전만 반영
                else
                {
                    // 기존 : 캐릭터 오브젝트를 회전
                    gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f,
                        tempYrot + 130f * UltimateJoystick.GetPosition("CAMERAJoystick").x, 0f));
                }

            }

            // 단, Shaking Switch가 꺼져있을 시 카메라를 상하로 움직임
            if (bMoveFrontShakingCameraSwitchOff && !m_GameManager.bNowCameraAdjusterTakeControl)
            {
                if (bIsFlyingNow)
                {
                    m_GameManager.m_MainCamera.transform.localRotation = Quaternion.Euler(new Vector3(-30f * UltimateJoystick.GetPosition("CAMERAJoystick").y, 0f, 0f));
                    m_GameManager.m_SubCamera.transform.localRotation = Quaternion.Euler(new Vector3(-30f * UltimateJoystick.GetPosition("CAMERAJoystick").y, 0f, 0f));
                }
                else
                {
                    m_GameManager.m_MainCamera.transform.localRotation = Quaternion.Euler(new Vector3(-30f * UltimateJoystick.GetPosition("CAMERAJoystick").y, 0f, 0f));
                    m_GameManager.m_SubCamera.transform.localRotation = Quaternion.Euler(new Vector3(-30f * UltimateJoystick.GetPosition("CAMERAJoystick").y, 0f, 0f));
                }
            }

            //----------------------------------------------------------------------------
        }
        // 적 유닛인 경우
        else
        {
            // 체력바 스케일 조절
            m_HPBar.transform.localScale = new Vector3((float)(iCurrHP) / (float)(iMaxHP), 1f, 1f);

            // 체력바 카메라 조준
            m_UILocal.transform.LookAt(m_GameManager.m_PlayerUnit.transform.position);
        }
    }

    // 초기 설정 코루틴
    IEnumerator Init()
    {
        // Waits briefly so references such as the player unit on the game manager are assigned
        // first.
        yield return new WaitForSeconds(0.01f);      // 대기

        // 플레이어 유닛인 경우
        if (bIsPlayerSelf)
        {
            // 무한검 버튼 잠그기
            m_GameManager.m_PlayerUnit.m_ShootingSwordBTN.enabled = false;
            m_GameManager.m_PlayerUnit.m_ShootingSwordCoverIMG.SetActive(true);
            // 소환 마법사로 초기 스킬 설정
            m_CurrSkill = m_GameManager.m_SkillList[0];
            // 남은 시간 숨기기
            Text_RemainTime.gameObject.SetActive(false);

            // 초기 아이템 지급
            GenerateItem();
            // 미니앱 문지르기
            InstantiateMimips();

            // 유닛 리스트에 자신을 추가
            m_GameManager.m_CompanionList.Add(this);
            m_GameManager.m_CurrCompanionList.Add(this);

            // 초기 보유 골드 지정
            iGold = 100 + (UnityEngine.Random.Range(0, 5)) * 10;

            iCurrLevel = LevelDecider(0,true);

            // 기본 스킬지정
            ChangeCurrSkill(UnityEngine.Random.Range(0, 3));


            // 스탯 저장된 데이터 로드
            BGMManager.Instance.LoadCharData();

            // 체력, 마나 채우기
            iCurrMP = iMaxMP;
            iCurrHP = iMaxHP;
            // 체력/마나 회복량 지정
            iHPRegen = (int)(iMaxHP * 0.01f);
            iMPRegen = (int)(iMaxMP * 0.04f);

            // 아이템 슬롯에 표기될 IMG 및 코드 갱신
            ProcessItemSlotInfo();
            
            // 스킬 갱신
            SetCurrSkill(m_CurrSkill.iNum);

            // 시작시 주는 힌트
            yield return new WaitForSeconds(5f);
            if (BGMManager.bIsKorean)
                m_GameManager.DisplayMSG("당신은 7일 동안 버티셔야해요");
            else
                m_GameManager.DisplayMSG("Just 7 Days Left... Until,");
            yield return new WaitForSeconds(4f);
            if (BGMManager.bIsKorean)
                m_GameManager.DisplayMSG("왕국의 대군이 도착하는 그 때까지!");
            else
                m_GameManager.DisplayMSG("Kingdom Army To be arrived Here..");
            yield return new WaitForSeconds(7f);
            if (BGMManager.bIsKorean)
                m_GameManager.DisplayMSG("행운을 빕니다");
            else
                m_GameManager.DisplayMSG("Good Luck");
        }
        // 적 유닛인 경우
        else
        {
            // 텍스트 프리팹 할당
            MakeTextBoxs();

            // 적 유닛인 경우 수색범위/간격/공격범위 할당
            if (bIsPlayerSelf)
            {
                iATKType = 1;
                fSearchRange = Random.Range(50, 60);
                fCoolTime = Random.Range(1.2f, 2f);
                fATKRange = 15f;
            }
            else if (iATKType == 1)
            {
                fSearchRange = Random.Range(30, 40);
                fCoolTime = Random.Range(1.2f, 2f);
                fATKRange = 15f;
            }
            else if (iATKType == 2)
            {
                fSearchRange = Random.Range(30, 40);
                fCoolTime = Random.Range(1.2f, 2f);
                fATKRange = 50f;
            }
            else if (iATKType == 3)
            {
                fSearchRange = Random.Range(30, 40);
                fCoolTime = Random.Range(4f, 5f);
                fATKRange = 50f;
            }
            else if (iATKType == 4)
            {
                fSearchRange = Random.Range(30, 40);
                fCoolTime = Random.Range(1.2f, 2f);
                fATKRange = 15f;
            }
            else
            {
                fSearchRange = 7f;
                fCoolTime = Random.Range(1.2f, 2f);
                fATKRange = 15f;
            }

            // 각 유닛 프리팹 초기화 작업
            MonsterObject = Instantiate(Resources.Load("Prefab/Characters/Civil/" + strPrefabName)) as GameObject;

            MonsterObject.transform.SetParent(gameObject.transform);
            MonsterObject.transform.localPosition = new Vector3(0, 0, 0);
            MonsterObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            MonsterObject.transform.localScale = new Vector3(6, 6, 6);

            m_Animator = gameObject.GetComponentInChildren<Animator>();
            m_SpineBody = MonsterObject.transform.Find("Root_M").transform.Find("Spine1_M").gameObject;

            // 몸통 콜라이더 할당
			MonsterObject.AddComponent<SphereCollider>();
			MonsterObject.GetComponent<SphereCollider>().center = new Vector3(0, 0.36f, 0);
			MonsterObject.GetComponent<SphereCollider>().radius = 0.045f;
			MonsterObject.tag = "CivilBody";

            // 무투가인 경우 전장 기준 일부 무작위 용사로 변경
            if(iATKType != 5 && strName != "Prince" && strName != "왕자")
            {
                if (!m_GameManager.bLastMode)
                {
                    // Outside last mode each eligible unit has a 9% chance to be a hero. In last
                    // mode every eligible unit is one.
                    if (UnityEngine.Random.Range(0, 100) < 9)
                    {
                        bIsHero = true;
                    } else
                    {
                        bIsHero = false;
                    }
                }
                else
                    bIsHero = true;
            }

            

            /////////////////////////////////////
            iClass = iATKType;
            /////////////////////////////////////
            iBasicDMG = iDMG;
            /////////////////////////////////////
            if (iClass == 2)
            {
                iMaxMP = 200;
            }
            else
            {
                iMaxMP = 50;
            }
            // 레벨 판단
            iCurrLevel = LevelDecider(0,true);
            iCurrMP = iMaxMP;
            iCurrHP = iMaxHP;

            // Class 5 moves 20% faster. A hero then gets another 10% on top.
            if(iClass == 5)        // NPC 병사 이속 상승
                fVelocity = fVelocity * 1.2f;
            
            /////////////////////////////////////
            // 용사 분기
            if (bIsHero)
            {
                if (BGMManager.bIsKorean)
                    strName = "용사";
                else
                    strName = "Hero";
                // A hero with 100 base HP gets 100 + 1000..1499 + 500, so 1600 to 2099 HP.
                iMaxHP = iMaxHP + (Random.Range(1000, 1500)) + (iMaxHP * 5);
                iCurrHP = iMaxHP;
                iBasicDMG = iBasicDMG + (Random.Range(300, 700));
                fVelocity = fVelocity * 1.1f;
                iCON = iCON * 3;
                iSTR = iSTR * 3;
                iDEX = iDEX * 3;
                iINT = iINT * 3;
                iWIS = iWIS * 3;
            }

            /////////////////////////////////////
            // 유닛 초기 상태를 달리기로 정의
            m_Animator.SetInteger("animation", 1);
            // 이동 친구 초기화
            m_CurrVelocity = new Vector3(0f, 0f, 0f);

            // 유닛 리스트에 자신을 추가
            m_GameManager.m_CurrCompanionList.Add(this);
            // 아이템 코드 할당
            GenerateItem();

            // 왕자인 경우 검색 범위 좁게
            if (strName == "Prince" || strName == "왕자")
            {
                // The integer Range gives a search range of 3 to 9. There is also a 30% chance to
                // become class 5.
                fSearchRange = Random.Range(3, 10);
                fCoolTime = Random.Range(1.2f, 2f);
                fATKRange = 15f;
                if(Random.Range(0,100) < 30)
                {
                    iClass = 5;
                }
            }

            // 유닛의 수탉 좀비 변경본 소환
            m_BearedZombie = m_GameManager.SummonMonster(transform, gameObject.transform.position, false, false);
        }

        // 최대 수색 범위 갱신
        iMaxDistance = m_GameManager.m_WorldMaxDistList[BGMManager.iWorldNum];
    }

    // 1초 간격 코루틴
    IEnumerator SecCounter()
    {
        while (true)
        {
            // Ticks once per second of scaled time, so slow motion stretches regen and label
            // updates too.
            yield return new WaitForSeconds(1f);      // 대기

            // 공통 : HP 텍스트 갱신
            if (bIsPlayerSelf)
            {
                // Subtracts one because the player is on the companion list too.
                if (BGMManager.bIsKorean)
                    TextCurrentLivePerson.text = "남은인구: " + (m_GameManager.m_CurrCompanionList.Count-1);
                else
                    TextCurrentLivePerson.text = "Human: " + (m_GameManager.m_CurrCompanionList.Count-1);
                // 생존점수 표시
                if (m_GameManager.iRealDay == 7)
                {
                    if (BGMManager.bIsKorean)
                        TextSurvivedScore.text = "왕국군 도착\n점수: " + m_GameManager.iSurvivedScore;
                    else
                        TextSurvivedScore.text = "Kingdom Army Arrived!\nScore: " + m_GameManager.iSurvivedScore;
                } else
                {
                    if (BGMManager.bIsKorean)
                        TextSurvivedScore.text = (6 - m_GameManager.iRealDay) + " 일 남음\n점수: " + m_GameManager.iSurvivedScore;
                    else
                        TextSurvivedScore.text = (6 - m_GameManager.iRealDay) + " days left\nScore: " + m_GameManager.iSurvivedScore; 
                }
            }
            // 적 유닛인 경우 이름 표시
            else
            {
                if (iClass != 5)
                {
                    // 만약 용사인 경우 색칠하기
                    if (bIsHero)
                    {
                        TextName.color = new Color(0.2f, 0.1f, 0.9f);
                    }
                    // 만약 왕자인 경우 색칠하기
                    if (strName == "Prince" || strName == "왕자")
                    {
                        TextName.color = new Color(0.5f, 0.4f, 0.8f);
                    }
                    TextName.text = "Lv." + iCurrLevel + " " + strName + "";
                } else
                {
                    TextName.text = "" + strName + "";
                    // 만약 왕자인 경우 색칠하기
                    if (strName == "Prince" || strName == "왕자")
                    {
                        TextName.color = new Color(0.5f, 0.4f, 0.8f);
                        TextName.text = "Lv." + iCurrLevel + " " + strName + "";
                    }
                }
            }
            // HP 리젠 코루틴
            if (iState != 2)
            {
                // Regen is clamped so HP and MP never exceed their maximums. Dead units (iState 2)
                // do not regen.
                if (iCurrHP + iHPRegen <= iMaxHP)
                    iCurrHP += iHPRegen;
                else
                    iCurrHP = iMaxHP;
                // MP 리젠 코루틴
                if (iCurrMP + iMPRegen <= iMaxMP)
                    iCurrMP += iMPRegen;
                else
                    iCurrMP = iMaxMP;
            }
        }
    }

    // 무한비검술 코루틴
    public void ShootingSword()
    {
        // Restarting the routine keeps the attack switch on for exactly two frames after the
        // latest press.
        if (ShootingSwordIEnumRef != null)
        {
            StopCoroutine(ShootingSwordIEnumRef);
        }
        ShootingSwordIEnumRef = ShootingSwordIEnum();
        StartCoroutine(ShootingSwordIEnumRef);
    }

    // 무한비검술 코루틴
    IEnumerator ShootingSwordIEnum()
    {
        m_GameManager.m_AutoAntenna.bIsAttackOn = true;
        // 워크아웃 코루틴
        for (int i=0;i< 2;i++)
        {
            yield return new WaitForEndOfFrame();      // 대기
        }
        m_GameManager.m_AutoAntenna.bIsAttackOn = false;
    }

    // 회피 코루틴
    IEnumerator AvoidBack()
    {
        // 변수 초기화
        float vz = -0.2f * iDEX;
        float az = 0.2f;

        bIsJumping = true;
        m_JumpBTN.enabled = false;
        m_JumpBTN.GetComponent<Image>().color = new Color(1,1,1, 66f / 255f);
        // 100프레임간 작동
        for (int i = 0; i <100; i++)
        {
            gameObject.transform.Translate(new Vector3(0, 0, vz));
            // 속도에 가속도 더하기
            vz += az;

            if (vz > 0)
            {
                break;
            }
            // 대기
            yield return new WaitForEndOfFrame();
        }
        
        // 민첩에 따른 대기
        yield return new WaitForSeconds(1f - (0.03f * iDEX));
        bIsJumping = false;
        m_JumpBTN.enabled = true;
        m_JumpBTN.GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }

    // 점프 코루틴을 실행하는 함수
    public void JumpPlayer()
    {
        // Jumping and dodging share one flag, so neither can start while the other is running.
        if (!bIsJumping)
        {
            if (UltimateJoystick.GetPosition("WASDJoystick").y < -0.7f)
            {
                StartCoroutine(AvoidBack());
            }
            else
            {
                StartCoroutine(JumpIEnum());
            }
        }
    }
    // 점프 코루틴
    IEnumerator JumpIEnum()
    {
        // 변수 초기화
        float g = -0.05f;
        // The initial upward speed scales with STR: STR 5 gives 0.8. It loses 0.05 per frame, so
        // the peak comes after 16 frames.
        float v = 0.8f * (iSTR / 5f);

        // 점프 시작
        bIsJumping = true;
        m_JumpBTN.enabled = false;
        m_JumpBTN.GetComponent<Image>().color = new Color(1, 1, 1, 66f / 255f);
        // 기력 1 회복
        if (iCurrMP + 1 < iMaxMP)
            iCurrMP += 1;

        // 최대 9999프레임간 작동
        for (int i = 0; i < 9999; i++)
        {
            gameObject.transform.Translate(new Vector3(0, v, 0));
            // 중력 생성 코드 및 최저점 예외처리
            // 속도에 위치 저장
            v += g;
            // Landing counts only between 0 and -10. Falling further than 10 below ground skips
            // the snap, and the loop simply runs out.
            if (gameObject.transform.localPosition.y <= 0f)
            {
                if (gameObject.transform.localPosition.y >= -10f)
                {
                    // 바닥면 예외처리
                    gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x
                        , 0f, gameObject.transform.localPosition.z);
                    // 점프 종료
                    bIsJumping = false;
                    m_JumpBTN.enabled = true;
                    m_JumpBTN.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    // 착지 시 효과음
                    if (BGMManager.bSoundOn)
                        BGMManager.Instance.SoundPlay(13);

                    break;
                }
            }
            // 대기
            yield return new WaitForEndOfFrame();
        }
    }

    //-------------------------------------------------------------------------미니맵 관련 코드
    // 미니앱 초기화
    private void InstantiateMimips()
    {
        m_MimipEnemyList = new List<GameObject>();
        m_MimipTeamList = new List<GameObject>();
        // Pools 100 markers of each kind. The getters reuse and share the first one once all are
        // in use.
        for (int i = 0; i < 100; i++)
        {
            GameObject temp = Instantiate(m_MimipEnemyPrefab);
            temp.transform.SetParent(m_MimipRoot.transform);
            temp.SetActive(false);
            // 포맷 설정
            temp.transform.localScale = new Vector3(1f, 1f, 1f);
            // 리스트에 추가
            m_MimipEnemyList.Add(temp);

            GameObject temp2 = Instantiate(m_MimipTeamPrefab);
            temp2.transform.SetParent(m_MimipRoot.transform);
            temp2.SetActive(false);
            // 포맷 설정
            temp2.transform.localScale = new Vector3(1f, 1f, 1f);
            // 리스트에 추가
            m_MimipTeamList.Add(temp2);
        }
    }

    // 미니앱 로캘라이즈
    private void UpdateMimipLocation()
    {
        // 모든 적군 유닛에 대해 반복
        for (int i = 0; i < m_GameManager.m_CurrEnemyList.Count; i++)
        {
            // 일정 거리 내에 있을경우
            if (DistBetween(m_GameManager.m_CurrEnemyList[i].transform.position, gameObject.transform.position) < 200f)
            {
                // 만약 해당 유닛에 미니맵이 정의되어 있지 않으면
                if (m_GameManager.m_CurrEnemyList[i].m_MyMimip == null)
                {
                    // 리스트에서 하나 할당
                    m_GameManager.m_CurrEnemyList[i].m_MyMimip = GetMimipEnemy();
                }
                // 미니맵 위치 재조정
                m_GameManager.m_CurrEnemyList[i].m_MyMimip.transform.localPosition 
                    = new Vector3((m_GameManager.m_CurrEnemyList[i].transform.position.x - gameObject.transform.position.x) * 0.375f, 
                    (m_GameManager.m_CurrEnemyList[i].transform.position.z - gameObject.transform.position.z) * 0.375f, 0f);

                // 만약 타겟 유닛의 체력이 0일 경우 미니맵 반환
                if (m_GameManager.m_CurrEnemyList[i].iCurrHP == 0)
                {
                    m_GameManager.m_CurrEnemyList[i].m_MyMimip.SetActive(false);
                    m_GameManager.m_CurrEnemyList[i].m_MyMimip = null;
                }
            }
            else
            {
                if(m_GameManager.m_CurrEnemyList[i].m_MyMimip != null)
                {
                    // 미니맵 반환
                    m_GameManager.m_CurrEnemyList[i].m_MyMimip.SetActive(false);
                    m_GameManager.m_CurrEnemyList[i].m_MyMimip = null;
                }
            }
        }
        
        // 아군 리스트에 대해 반복
        for (int i = 0; i < m_GameManager.m_CurrCompanionList.Count; i++)
        {
            // 플레이어 객체는 제외
            if(!m_GameManager.m_CurrCompanionList[i].bIsPlayerSelf)
            {
                // 일정 거리 내에 있을경우
                if (DistBetween(m_GameManager.m_CurrCompanionList[i].transform.position, gameObject.transform.position) < 200f)
                {
                    // 만약 해당 유닛에 미니맵이 정의되어 있지 않으면
                    if (m_GameManager.m_CurrCompanionList[i].m_MyMimip == null)
                    {
                        // 리스트에서 하나 할당
                        m_GameManager.m_CurrCompanionList[i].m_MyMimip = GetMimipTeam();
                    }
                    // 미니맵 위치 재조정
                    m_GameManager.m_CurrCompanionList[i].m_MyMimip.transform.localPosition 
                        = new Vector3((m_GameManager.m_CurrCompanionList[i].transform.position.x - gameObject.transform.position.x) * 0.375f, 
                        ( m_GameManager.m_CurrCompanionList[i].transform.position.z - gameObject.transform.position.z) * 0.375f, 0f);
                    // 만약 타겟 유닛의 체력이 0일 경우 미니맵 반환
                    if (m_GameManager.m_CurrCompanionList[i].iCurrHP == 0)
                    {
                        m_GameManager.m_CurrCompanionList[i].m_MyMimip.SetActive(false);
                        m_GameManager.m_CurrCompanionList[i].m_MyMimip = null;
                    }
                }
                else
                {
                    if (m_GameManager.m_CurrCompanionList[i].m_MyMimip!= null)
                    {
                        // 미니맵 반환
                        m_GameManager.m_CurrCompanionList[i].m_MyMimip.SetActive(false);
                        m_GameManager.m_CurrCompanionList[i].m_MyMimip = null;
                    }
                }
            }
        }
    }

    // 적 유닛 목록에서 비활성화 된 개체 찾기
    private GameObject GetMimipEnemy()
    {
        GameObject returnValue = m_MimipEnemyList[0];
        // 넘버링 변수
        int iTemp = 0;

        for (int i = 0; i < m_MimipEnemyList.Count; i++)
        {
            if (!m_MimipEnemyList[i].activeSelf)
            {
                returnValue = m_MimipEnemyList[i];
                returnValue.SetActive(true);
                iTemp++;
                break;
            }
        }
        // 비활성화된 개체 찾지 못할 시 처음 개체 반환
        if (iTemp == 0)
        {
            returnValue = m_MimipEnemyList[0];
            returnValue.SetActive(true);
        }
        // 할당
        return returnValue;
    }

    // 아군 유닛 목록에서 비활성화 된 개체 찾기
    private GameObject GetMimipTeam()
    {
        GameObject returnValue = m_MimipTeamList[0];
        // 넘버링 변수
        int iTemp = 0;

        for (int i = 0; i < m_MimipTeamList.Count; i++)
        {
            if (!m_MimipTeamList[i].activeSelf)
            {
                returnValue = m_MimipTeamList[i];
                returnValue.SetActive(true);
                iTemp++;
                break;
            }
        }
        // 비활성화된 개체 찾지 못할 시 처음 개체 반환
        if (iTemp == 0)
        {
            returnValue = m_MimipTeamList[0];
            returnValue.SetActive(true);
        }
        // 할당
        return returnValue;
    }


    // -------------------------------------------------움직움을 살랑살랑하게 만드는 카메라 조절기 소량운동만 ON
    private void WalkFrontShakeCameraOn()
    {
        if (m_GameManager.CameraAdjusterRef != null)
        {
            StopCoroutine(m_GameManager.CameraAdjusterRef);
        }
        m_GameManager.CameraAdjusterRef = m_GameManager.CameraAdjuster(21);
        StartCoroutine(m_GameManager.CameraAdjusterRef);
        bMoveFrontShakingCameraSwitchOff = false;
    }

    // -------------------------------------------------움직움을 멈추면 카메라 흔들림 없도록 조절기 소량운동만 OFF
    private void WalkFrontShakeCameraOff()
    {
        if (m_GameManager.CameraAdjusterRef != null)
        {
            StopCoroutine(m_GameManager.CameraAdjusterRef);
        }
        bMoveFrontShakingCameraSwitchOff = true;
    }

    //----------------------------------------------------유닛 애니메이션 제어 코루틴
    // 유닛 애니메이션 제어 함수
    public IEnumerator PlayAnimation(int iNum)
	{
        // 현재 애니메이션 넘버링 캐시 -> 애니메이션 재생 후 저장된 현재 애니메이션 넘버로 Set 하기 위함
		int storedAnimNum = m_Animator.GetInteger("animation");

        // 애니메이션 기본 재생 딜레이 할당 - 해당 딜레이 이전에 유동적으로 변화하는 대기시간은 애니메이션 별로 정의함
        float fATKActionDelay = 0.4f;

		// 아주 짧은 대기시간 발생
		yield return new WaitForSeconds(0.001f);

        // 우선순위별 행동 분기
        if (iAnimPriority[iNum] > iAnimPriority[storedAnimNum])
		{
            // 현재 애니메이션 임시 우선 순위 조작
            iCurrentAnimPriority = iAnimPriority[iNum];
            // 넘겨받은 인덱스에 따라 애니메이션 재생
            m_Animator.SetInteger("animation", iNum);

            // AnimState.idle1
            if(iNum == 1)
            {
                // animation : 0
                yield return new WaitForSeconds(0.0009f);
                storedAnimNum = 1;
            }
            // AnimState.idle2
            else if(iNum == 2)
            {
                // animation : 0
                yield return new WaitForSeconds(0.0009f);
                storedAnimNum = 2;
            }
            // AnimState.damage
            else if(iNum == 3)
            {
                // animation : 1
                yield return new WaitForSeconds(0.999f);
            }
            // AnimState.dashattack
            else if(iNum == 4)
            {
                // animation : 2
                yield return new WaitForSeconds(0.792f);
                storedAnimNum = 1;
            }
            // AnimState.stop
            else if(iNum == 5)
            {
                // Being stopped cancels any attack hit that is pending in a stance already
                // playing.
                CancleAttack();
                // animation : 2
                yield return new WaitForSeconds(0.792f);
                if (iState != 3)
                {
                    storedAnimNum = 1;
                }
            }
            // AnimState.death1
            else if (iNum == 6)
            {
                // animation : 3
                // 개체 리스트 제거
                m_GameManager.m_CurrCompanionList.Remove(this);

                yield return new WaitForSeconds(1.9f);
                m_Animator.enabled = false;
                // 플레이어 유닛 사망 시 미니맵 소거
                if (m_MyMimip != null && bIsPlayerSelf )
                {
                    m_MyMimip.SetActive(false);
                    m_MyMimip = null;
                }
                // Runs the death outcome only after the animator is frozen on the final death
                // pose.
                StartCoroutine(DoDieProcess());
            }
            // AnimState.death2
            else if (iNum == 7)
            {
                // animation : 4
                // 개체 리스트 제거
                m_GameManager.m_CurrCompanionList.Remove(this);

                yield return new WaitForSeconds(1.2f);
                m_Animator.enabled = false;
                StartCoroutine(DoDieProcess());
            }
            // AnimState.death3
            else if (iNum == 8)
            {
                // animation : 5
                yield return new WaitForSeconds(0.999f);
            }
            // AnimState.kneel
            else if (iNum == 9)
            {
                // animation : 6
                yield return new WaitForSeconds(0.999f);
            }
            // AnimState.revive
            else if (iNum == 10)
            {
                // animation : 7
                yield return new WaitForSeconds(0.999f);
            }
            // AnimState.attack_stance1
            else if (iNum == 11)
            {
                // animation : 8
                fCurrentATKCoolTime = 0.792f;
                // With the 0.4 second action delay the hit lands 0.392 seconds into a 0.792 second
                // stance, and the remaining 0.4 seconds are waited after the hit.
                yield return new WaitForSeconds(fCurrentATKCoolTime - fATKActionDelay);
                storedAnimNum = 1;
				// 타깃 대상이 존재할 시
				if (m_CurrentEnemy != null)
				{
                    // 공격 중단 여부 검증
					if (!bIsAborted)
					{
                        // 마법 공격일 경우
                        if (iATKType == 3)
                        {
                            StartCoroutine(SummonMagicToEnemy(0, m_CurrentEnemy, false));
                        }
                        else
                        {
                            if (!m_GameManager.bLastMode)
                            {
                                // 적 유닛 체력 차감 함수 호출
                                m_CurrentEnemy.DMGReciever(iBasicDMG, false,false,this,1f);
                            } else
                            {
                                // 적 유닛 체력 차감 함수 호출
                                m_CurrentEnemy.DMGReciever(iBasicDMG * 10, false, false, this, 1f);
                            }
                            
                        }
					}
                    yield return new WaitForSeconds(fATKActionDelay);
                }
            }
            // AnimState.attack_stance2
            else if (iNum == 12)
            {
                // animation : 9
                fCurrentATKCoolTime = 0.792f;
                yield return new WaitForSeconds(fCurrentATKCoolTime - fATKActionDelay);
                storedAnimNum = 1;
				// 타깃 대상이 존재할 시
				if (m_CurrentEnemy != null)
				{
					// 공격 중단 여부 검증
					if (!bIsAborted)
					{
						// 마법 공격일 경우
						if (iATKType == 3)
						{
							StartCoroutine(SummonMagicToEnemy(0, m_CurrentEnemy, false));
						}
						else
						{
							if (!m_GameManager.bLastMode)
							{
								// 적 유닛 체력 차감 함수 호출
								m_CurrentEnemy.DMGReciever(iBasicDMG, false, false, this, 1f);
							}
							else
							{
								// 적 유닛 체력 차감 함수 호출
								m_CurrentEnemy.DMGReciever(iBasicDMG * 10, false, false, this, 1f);
							}
						}
					}
					yield return new WaitForSeconds(fATKActionDelay);
				}
            }
            // AnimState.attack_clap
            else if (iNum == 13)
            {
                // animation : 10
                fCurrentATKCoolTime = 1f;
                // The clap uses a 1 second cycle, so its hit lands at 0.6 seconds.
                yield return new WaitForSeconds(fCurrentATKCoolTime - fATKActionDelay);
                storedAnimNum = 1;

				if (m_CurrentEnemy != null)
                {
					if (!bIsAborted)
					{
						if (iATKType == 3)
						{
							StartCoroutine(SummonMagicToEnemy(0, m_CurrentEnemy, false));
						}
						else
						{
							if (!m_GameManager.bLastMode)
							{
								// 적 유닛 체력 차감 함수 호출
								m_CurrentEnemy.DMGReciever(iBasicDMG, false, false, this, 1f);
							}
							else
							{
								// 적 유닛 체력 차감 함수 호출
								m_CurrentEnemy.DMGReciever(iBasicDMG * 20, false, false, this, 1f);
							}
						}
					}
					yield return new WaitForSeconds(fATKActionDelay);
				}
            }
            // AnimState.shoot
            else if (iNum == 14)
            {
                // The shot cycle is 0.542 seconds, so the arrow leaves 0.142 seconds in.
                fCurrentATKCoolTime = 0.542f;
                // animation : 11
                yield return new WaitForSeconds(fCurrentATKCoolTime - fATKActionDelay);
				if (m_CurrentEnemy != null)
				{
					if (!bIsAborted)
					{
						// 적 유닛을 타겟으로 화살 발사
                        SummonArrow();
					}
					yield return new WaitForSeconds(fATKActionDelay);
                }
                storedAnimNum = 1;
            }
            // AnimState.walk_forward
            else if (iNum == 15)
            {
                // animation : 12
                yield return new WaitForSeconds(0.0009f);
                storedAnimNum = 15;
            }
            // AnimState.walk_back
            else if (iNum == 16)
            {
                // animation : 13
                yield return new WaitForSeconds(0.999f);
            }
            // AnimState.walk_left
            else if (iNum == 17)
            {
                // animation : 14
                yield return new WaitForSeconds(0.999f);
            }
			
			// 낮은 우선순위의 행동을 마치고 원상태로 복귀
			if (iAnimPriority[iNum] >= iCurrentAnimPriority && iNum != storedAnimNum)
			{
				m_Animator.SetInteger("animation", storedAnimNum);
			}
			// Animations can drift the model child, so its local offset and rotation are cleared
			// after every played animation.
			MonsterObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            MonsterObject.transform.localPosition = new Vector3(0, 0, 0);
        }
	}

    // 사망 과정 코루틴
    IEnumerator DoDieProcess()
    {
        // Losing the prince ends the run through the restart routine, and no monster rises.
        if (strName == "Prince" || strName == "왕자")
        {
        if (BGMManager.bIsKorean)
            m_GameManager.DisplayMSG("실패. 당신은 왕자를 보호하지 못했습니다.");
        else
            m_GameManager.DisplayMSG("You Lost the Prince...You Failed");
            // 게임 리스타트 코루틴
            RestartSceneRef = RestartScene();
            StartCoroutine(RestartSceneRef);
        }
        else
        {
            m_BearedZombie.gameObject.SetActive(true);
            m_BearedZombie.gameObject.transform.SetParent(m_GameManager.m_EnemyRoot.transform);
            m_BearedZombie.gameObject.transform.localScale = new Vector3(2f, 2f, 2f);
            m_BearedZombie.KickStart();
            Destroy(gameObject, 0.2f);
        }
        yield return new WaitForSeconds(0.1f);
    }

    // 점점 떨어지는 코루틴
    public IEnumerator SlowlyFallen()
    {

        // 중복 호출 방지를 위해 추가한 조건문 
        // 추후에 비행과 동시에 사망하면 게임상 멈추는 문제를 해결하기 위해 사용하는 부울형 변수
        if (!bisFalling)
        {
            // The flag is set once and not cleared here, so each object falls at most once.
            bisFalling = true;
            // 초기 Y 위치 속도
            float vY = 0.1f;
            // 강하 중력 가속도 : 비행시 
            float g = -0.38f;

            // 200프레임간 작동
            for (int i = 0; i < 200; i++)
            {
                // 중력 연산 후 체공시간과 Y 속도 대입
                vY += g;
                // 중력 생성 코드 및 최저점 예외처리
                gameObject.transform.Translate(new Vector3(m_CurrVelocity.x,vY, m_CurrVelocity.z));
                yield return new WaitForEndOfFrame();      // 대기
            }
            // 플레이어 유닛인 경우
            if (bIsPlayerSelf)
            {
                // 강제 사망 처리
                DMGReciever(999999,false);
            }
            else
            {
                if (m_MyMimip != null)
                    m_MyMimip.SetActive(false);
                m_GameManager.m_CurrCompanionList.Remove(this);
                Destroy(gameObject, 1f);
            }
        }
    }

    // 비행 후 돌아오는 코루틴
    public IEnumerator ReturnHomeWarp()
    {
        bIsFlyingNow = true;
        // 초기 Y 위치 속도
        float vY = 0f;
        // 상승 가속도
        float g = 0.008f;

        // 400프레임간 작동
        for (int i = 0; i < 400; i++)
        {
            // 버튼 감추기
            m_JumpBTN.gameObject.SetActive(false);
            m_SkillBTN.gameObject.SetActive(false);
            m_GameManager.m_AutoBtn.gameObject.SetActive(false);
            // 조이스틱 감추기
            m_JoystickCanvas.gameObject.SetActive(false);
            // 가속도 연산 후 Y 속도 대입
            vY += g;
            gameObject.transform.Translate(new Vector3(0, vY, 0));
            yield return new WaitForEndOfFrame();      // 대기
            // 사망한 경우 종료
            if (bIsDeath)
            {
                break;
            }
        }
        // Only a warp that ends alive reaches the return result.
        if(!bIsDeath)
        {
            // 게임 리스타트 코루틴
            StartCoroutine(RestartSceneInWarp());
        }
    }

    // 유닛 개개인의 두뇌 코루틴
    public IEnumerator AIBrain()
    {
        // 기본 대기
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        while (true)
        {
            // 0.1초 기본 대기
            yield return new WaitForSeconds(0.1f);

            // 오브젝트 상태가 유동 상태일 경우
            if (iState == 1)
            {
                // 적 유닛이 GameObject null 일 경우
                if (m_CurrentEnemy == null)
                {
                    // 주변 니어코어 검토 및 리턴
                    m_CurrentEnemy = FindTargetUnit();
                }
                else
                {
                    // 적갱신
                    MonsterObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    MonsterObject.transform.localPosition = new Vector3(0, 0, 0);
                }

                // 0.1초 기본 대기
                yield return new WaitForSeconds(0.1f);

                // 니어코드가 있을 시 반복
                if (m_CurrentEnemy != null)
                {
                    // 예외처리 : 타겟 유닛이 파괴되었을 경우 현재 니어코드 초기화
                    if (m_CurrentEnemy.iCurrHP != 0)
                    {
                        // 궁병인 경우 일정거리 이하 접근할 시 후퇴
                        if (iClass == 5)
                        {
                            // Class 5 flees from its enemy 90% of the time. The other 10% it runs
                            // toward the nearest non-class-5 ally.
                            if (Random.Range(0, 100) < 90)
                            {
                                RunAwayFromTheUnitRef = RunAwayFromTheUnit(m_CurrentEnemy);
                                yield return StartCoroutine(RunAwayFromTheUnitRef);
                            }
                            else
                            {
                                TraceTheOurUnitRef = TraceTheUnit(FindCivilUnit(false), true);
                                yield return StartCoroutine(TraceTheOurUnitRef);
                            }
                        }
                        else
                        { 
                            TraceTheUnitRef = TraceTheUnit(m_CurrentEnemy);
                            yield return StartCoroutine(TraceTheUnitRef);
                        }
                    }
                }
                else
                {
                    // With no enemy, there is a 5% chance per tick of regrouping near a distant
                    // ally.
                    if(Random.Range(0, 100) < 5)
                    {
                        TraceTheOurUnitRef = TraceTheUnit(FindCivilUnit(true),false);
                        yield return StartCoroutine(TraceTheOurUnitRef);
                    }
                }

                // 니어코드가 있을 시 반복
                if (m_CurrentEnemy != null)
                {
                    // 적 유닛이 일정 거리에 들어왔을 때, 오브젝트 상태가 유동일 경우
                    if (m_CurrentEnemy.iCurrHP != 0 && DistBetween(m_CurrentEnemy.transform.position, transform.position) < fATKRange && !bIsPlayerSelf)
                    {
                        // Class 5 never attacks. Inside attack range it flees instead.
                        if (iClass != 5)
                        {
                            AttackUnitRef = AttackUnit(m_CurrentEnemy);
                            yield return StartCoroutine(AttackUnitRef);
                        }
                        else
                        {
                            RunAwayFromTheUnitRef = RunAwayFromTheUnit(m_CurrentEnemy);
                            yield return StartCoroutine(RunAwayFromTheUnitRef);
                        }
                    }
                }
                else
                {
                    // 15% 확률로
                    if (Random.Range(0, 100) < 15)
                    {
                        // 현재 위치 값 받아오기
                        Vector3 currPos = transform.position;
                        float randX;
                        float randZ;
                        if (iClass != 5)
                        {
                            randX = Random.Range(-30, 30);
                            randZ = Random.Range(-30, 30);
                        } else
                        {
                            randX = Random.Range(-10, 10);
                            randZ = Random.Range(-10, 10);
                        }

                        Vector3 tempTargetPos = new Vector3(currPos.x + randX, currPos.y, currPos.z + randZ);
                        AIWalkActionRef = AIWalkAction(tempTargetPos, false);
                        yield return StartCoroutine(AIWalkActionRef);
                    }
                }
            }
        }
    }

    // 가장 가까운 아군 유닛 검색
    public PlayerUnit FindCivilUnit(bool bIsRepositioning)
    {
        // 반환 값 초기화
        PlayerUnit tempEnemy = new PlayerUnit();

        // 근접 거리 비교 변수
        float iComparedValue;
        // 비교 결과 캐시 변수
        float iCacheValue = 10000;  // 비교 결과 캐시 변수
        // 타겟 셋 수
        int iTempCounter = 0;

        // 검색 범위 : 기본 범위 
        fTempSearchRange = fSearchRange;

        // 리스트에서 가장 가까운 유닛 찾기 : 아군 리스트 개수만큼 반복
        for (int i = 0; i < m_GameManager.m_CurrCompanionList.Count; i++)
        {
            if(m_GameManager.m_CurrCompanionList[i] != null)
                iComparedValue = DistBetween(m_GameManager.m_CurrCompanionList[i].gameObject.transform.position, gameObject.transform.position);
            else
            {
                // Stops at the first null entry, so entries after it are not checked.
                break;
            }
            // 낮이면 우군 수색범위는 7배
            if (m_GameManager.bIsDay)
            {
                // Ally search is 7 times the base by day. Repositioning overrides this with 30
                // times the base, which is 900 for a base of 30.
                fTempSearchRange = fSearchRange * 7;
            }
            // 포지셔닝 구동시 범위 확장 최단거리 탐색용
            if (bIsRepositioning)
            {
                fTempSearchRange = fSearchRange * 30;
            }
            // 만약 검색범위 내에 있고 체력이 0보다 큰 개체일 경우
            if (iComparedValue <= fTempSearchRange && m_GameManager.m_CurrCompanionList[i].iCurrHP != 0 && m_GameManager.m_CurrCompanionList[i] != this)
            {
                // 비교 결과가 이전 캐시값 보다 값이 작을 경우
                if (iComparedValue < iCacheValue)
                {
                    // 만약 궁병일 경우 등록 대상에서 제외
                    if(m_GameManager.m_CurrCompanionList[i].iClass != 5)
                    {
                        // 캐시값 교체
                        tempEnemy = m_GameManager.m_CurrCompanionList[i];
                        iCacheValue = iComparedValue;
                        iTempCounter++;
                    }
                    
                }
            }
        }
        // 매칭되는 객체가 하나도 없을 경우
        if (iTempCounter == 0)
        {
            // 공백 처리
            tempEnemy = null;
        }
        // 찾아낸 TargetEnemy 반환
        return tempEnemy;
    }

    // 초기 적 유닛 검색
    public EnemyUnit FindTargetUnit()
    {
        // 반환 값 초기화
        EnemyUnit tempEnemy = new EnemyUnit();
        
        // 근접 거리 비교 변수
        float iComparedValue;
        // 비교 결과 캐시 변수
        float iCacheValue = 10000;  // 비교 결과 캐시 변수
        // 타겟 셋 수
        int iTempCounter = 0;

        // 검색 범위 : 기본 범위 
        fTempSearchRange = fSearchRange;

        // Search range depends on day and on class. A base of 30 becomes 180 by day and 90 at
        // night for fighters, and 120 and 60 for class 5.
        if (m_GameManager.bIsDay)   // 낮일 경우
        {
            if(iClass != 5)
            {
                fTempSearchRange = fSearchRange * 6;
            } else
            {
                fTempSearchRange = fSearchRange * 4;
            }
        }
        else  // 밤일 경우
        {
            if(iClass != 5)
            {
                fTempSearchRange = fSearchRange * 3;
            } else
            {
                fTempSearchRange = fSearchRange * 2;
            }
        }
        // 리스트에서 가장 가까운 유닛 찾기 : 적 리스트 개수만큼 반복
        for (int i = 0; i < m_GameManager.m_CurrEnemyList.Count; i++)
        {
            // Each enemy has only an 80% chance of being considered in a scan, so the nearest one
            // can be missed on some ticks.
            if (Random.Range(0, 100) < 80)
            {
                iComparedValue = DistBetween(m_GameManager.m_CurrEnemyList[i].gameObject.transform.position, gameObject.transform.position);
                // 만약 검색범위 내에 있고 체력이 0보다 큰 개체일 경우
                if (iComparedValue <= fTempSearchRange && m_GameManager.m_CurrEnemyList[i].iCurrHP != 0)
                {
                    // 비교 결과가 이전 캐시값 보다 값이 작을 경우
                    if (iComparedValue < iCacheValue)
                    {
                        // 캐시값 교체
                        tempEnemy = m_GameManager.m_CurrEnemyList[i];
                        iCacheValue = iComparedValue;
                        iTempCounter++;
                    }
                }
            }
        }

        // 매칭되는 객체가 하나도 없을 경우
        if (iTempCounter == 0)
        {
            // 공백 처리
            tempEnemy = null;
        }

        // 찾아낸 TargetEnemy 반환
        return tempEnemy;
    }

    // 적에게서 도망 코루틴
    private IEnumerator RunAwayFromTheUnit(EnemyUnit m_Unit)
    {
        yield return new WaitForEndOfFrame();

        // 목표지점 좌표 변수 캐시
        float tempX = transform.position.x * 2 - m_Unit.transform.position.x;
        float tempZ = transform.position.z * 2 - m_Unit.transform.position.z;

        // 반대 방향으로 달려가기
        AIWalkActionRef = AIWalkAction(new Vector3(tempX, 0, tempZ),true);
        yield return StartCoroutine(AIWalkActionRef);
    }

    // 아군 추격 코루틴
    public IEnumerator TraceTheUnit(PlayerUnit m_Unit, bool bIsRunAway)
    {
        yield return new WaitForEndOfFrame();

        // 아군에게 이동
        MovetoOurTargetRef = MoveToTarget(m_Unit, bIsRunAway);
        yield return StartCoroutine(MovetoOurTargetRef);
    }

    // 타겟에게 걸어가기
    public IEnumerator MoveToTarget(PlayerUnit m_Unit, bool bIsRunAway)
    {
        // 거래창 닫기
        BackTradeUI();
		// 오브젝트의 상태가 유동 상태일 때 이동 가능
		if (iState == 1)
		{
			// 오브젝트를 달리기 상태로 전환
			iState = 3;

			// 이동 유휴시간 부여
			yield return new WaitForEndOfFrame();

			// 타겟에게 달려간다
			float tempDownDistance = 0;
			// 유닛과 캐릭터의 거리가 멀다면 루틴 중지
			float currDist = 100f;
			// This local hides the field of the same name. The field is used only by AIWalkAction.
			float currDistBefore = 100f;
            // 입력 벡터 변수 캐시 : 전방 이동만이므로 하나만 사용
            Vector3 tempVarVector = new Vector3(0, 0, 1);

            // 달리기 모션 발생
            StartCoroutine(PlayAnimation(15));
		        
			while (true)
			{
                // 중지 상태가 되었을 경우
                if (iState == 2)
                {
                    break;
                }
				// 적갱신
				yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();

                // 예외처리 : 타겟 유닛이 파괴되었을 경우 추격 코루틴 종료
                if (m_Unit == null)
                {
                    m_Animator.SetInteger("animation", 19);
					break;
				}

				// 전면 주시 -> 유동적으로 타겟 주시
				gameObject.transform.LookAt(new Vector3(m_Unit.transform.position.x, 0, m_Unit.transform.position.z));
				// 회전축 보정
				MonsterObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
				// 위치좌표 초기화
				MonsterObject.transform.localPosition = new Vector3(0, 0, 0);
                // 물리 이동
                gameObject.transform.Translate(fVelocity * tempVarVector.normalized *  3);
                // 하강 시간 비례 하강폭 생성
                tempDownDistance += fVelocity;
				// 거리값 캐싱
				currDistBefore = currDist;
				// 캐시된 타겟 객체의 위치를 항시 업데이트
                currDist = DistBetween(m_Unit.transform.position, gameObject.transform.position);

                // 타겟에게서 일정거리보다 가까워졌을 경우
                if (currDist <= fATKRange)
				{
                    // A class 5 unit reaching an ally while fleeing crouches, then freezes its
                    // animator for 2.5 seconds before it moves again.
                    if (iClass == 5)
                    {
                        if (bIsRunAway)
                        {
                            // 미약하게 뒷걸음질 치기
                            m_Animator.SetInteger("animation", 10);
                            yield return new WaitForSeconds(0.7f);
                            m_Animator.enabled = false;
                            yield return new WaitForSeconds(2.5f);
                            m_Animator.enabled = true;
                        }
                        else
                        {
                            m_Animator.SetInteger("animation", 2);
                        }
                    }
                    else
                    {
                        // 부드럽게 정지
                        m_Animator.SetInteger("animation", 2);
                    }
                    // 이동 벡터 초기화
                    m_CurrVelocity = new Vector3(0, 0, 0);
                    // After reaching the ally the unit pauses, shuffles up to 3 units, and pauses
                    // again before the brain resumes.
                    yield return new WaitForSeconds(1f);
                    // 주변 무작위 위치로 걷기
                    Vector3 currPos = transform.position;
                    float randX = Random.Range(-3, 3);
                    float randZ = Random.Range(-3, 3);
                    Vector3 tempTargetPos = new Vector3(currPos.x + randX, currPos.y, currPos.z + randZ);
                    AIWalkActionRef = AIWalkAction(tempTargetPos, false);
                    yield return StartCoroutine(AIWalkActionRef);

                    yield return new WaitForSeconds(1f);
                    m_Animator.SetInteger("animation", 1);
					break;
				}

				// 대상 유닛이 검색 범위를 넘어섰을 경우 검색 코루틴으로 넘어간다
				if (currDist > fTempSearchRange)
				{
                    m_Animator.SetInteger("animation", 1);
					if (m_CurrentEnemy != null)
					{
						m_CurrentEnemy = null;
					}
					break;
				}
			}
            m_Animator.SetInteger("animation", 1);
            iState = 1;
        }
    }

    // 적 추격 코루틴
    public IEnumerator TraceTheUnit(EnemyUnit m_Unit)
    {
        yield return new WaitForEndOfFrame();

        // 적에게 이동
        MovetoTargetRef = MoveToTarget(m_Unit);
        yield return StartCoroutine(MovetoTargetRef);
    }

    // 타겟에게 걸어가기
    public IEnumerator MoveToTarget(EnemyUnit m_Unit)
    {
        
        // 오브젝트의 상태가 유동 상태일 때 이동 가능
        if (iState == 1)
        {
            // 오브젝트를 달리기 상태로 전환
            iState = 3;

            // 이동 유휴시간 부여
            yield return new WaitForEndOfFrame();

            // 타겟에게 달려간다
            float tempDownDistance = 0;
            // 유닛과 캐릭터의 거리가 멀다면 루틴 중지
            float currDist = 100f;
			float currDistBefore = 100f;
            // 입력 벡터 변수 캐시 : 전방 이동만이므로 하나만 사용
            Vector3 tempVarVector = new Vector3(0, 0, 1);

			// 달리기 모션 발생
			m_Animator.SetInteger("animation", 15);

            while (true)
            {
                // 중지 상태가 되었을 경우
                if (iState == 2)
                {
                    break;
                }
                // 유동 상태로 돌아온 경우
                if (iState == 1)
                {
                    break;
                }
                // 적갱신
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();

                // 예외처리 : 타겟 유닛이 파괴되었을 경우 추격 코루틴 종료
                if (m_Unit == null)
                {
                    break;
                }

                // 전면 주시 -> 유동적으로 타겟 주시
                gameObject.transform.LookAt(new Vector3(m_Unit.transform.position.x, 0, m_Unit.transform.position.z));
                // 회전축 보정
                MonsterObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                // 위치좌표 초기화
                MonsterObject.transform.localPosition = new Vector3(0, 0, 0);
                // 물리 이동
                gameObject.transform.Translate(fVelocity * tempVarVector.normalized * 3);
                // 하강 시간 비례 하강폭 생성
                tempDownDistance += fVelocity;
                // 거리값 캐싱
                currDistBefore = currDist;
                // 캐시된 타겟 객체의 위치를 항시 업데이트
                currDist = DistBetween(m_Unit.transform.position, gameObject.transform.position);

                // 타겟에게서 일정거리보다 가까워졌을 경우
                if (currDist <= fATKRange - 5f)
                {
                    break;
                }

                // 적 유닛이 검색 범위를 넘어섰을 경우 검색 코루틴으로 넘어간다
                if (currDist > fTempSearchRange)
                {
                    // 부드럽게 정지
                    m_Animator.SetInteger("animation", 2);
                    if (m_CurrentEnemy != null)
                    {
                        m_CurrentEnemy = null;
                    }
                    break;
                }
            }
            iState = 1;
        }
    }

    // 공격함수
    public IEnumerator AttackUnit(EnemyUnit m_Unit)
    {
        // 공격 상태 출력
        bIsAttackingNow = true;
        // 대미지"를 출력하는 반복루틴
        while (true)
        {
            // 실시간으로 타겟 주시
            if (m_CurrentEnemy != null)
            {
                gameObject.transform.LookAt(new Vector3(m_CurrentEnemy.transform.position.x, 0, m_CurrentEnemy.transform.position.z));
            }

            yield return new WaitForEndOfFrame();
            // 예외처리 : 타겟 유닛이 파괴되었을 경우 공격 코루틴 종료
            if (m_Unit != null)
            {
                // 공격 범위 거리에 있지 않을 경우 break
                if (DistBetween(m_Unit.transform.position, transform.position) <= fATKRange)
                {
					// 대상인 유닛의 체력이 0이 아닌개채일 경우
					if (m_Unit.iCurrHP != 0)
					{
                        // 만약 보다 우선순위가 높은 행동을 수행 중일 경우 제한, 사망/부활 시 구동 제약
                        if (iState != 2)
                        {
                            // 유닛의 실시간 조준
                            gameObject.transform.LookAt(new Vector3(m_Unit.transform.position.x, 0, m_Unit.transform.position.z));
                            // 회전충 보정
                            MonsterObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                            // 위치좌표 초기화
                            MonsterObject.transform.localPosition = new Vector3(0, 0, 0);
                            // 초기 이동벡터 강제 초기화
                            m_CurrVelocity = new Vector3(0, 0, 0);

                            // 공격 애니메이션 무작위 발생 : 우선순위별로 한방씩 발생시키기
                            if (iATKType == 1 || iATKType == 3 || iATKType == 4)
                            {
                                // The integer Random.Range(11, 14) picks 11, 12 or 13, one of the
                                // three melee animations.
                                PlayAnimationRef11to13 = PlayAnimation(Random.Range(11, 14));
                                yield return StartCoroutine(PlayAnimationRef11to13);
                            }
                            else if (iATKType == 2)
                            {
                                PlayAnimationRef11to13 = PlayAnimation(14);
                                yield return StartCoroutine(PlayAnimationRef11to13);
                            }

                            // 쿨타임 리셋 전 만큼 대기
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
                // 그렇지 않으면 물러난다
                else
                {
                    break;
                }
            }
            // 파괴되었을 경우
            else
            {
                break;
            }
        }
        // 공격 상태 출력
        bIsAttackingNow = false;
    }

    // 화살 소환 함수
    private void SummonArrow()
    {
        // 만약 적 타겟이 살아있을 경우
        if (m_CurrentEnemy != null)
        {
            // 해당 유닛에 화살 프리팹을 생성
            Arrow tempArrow = (Arrow)Instantiate(Resources.Load("Prefab/Arrow", typeof(Arrow)));
            // 이하 생성된 객체 변수 조정

            // 보낸 유닛을 '이 유닛'으로 지정
            tempArrow.m_SentUnit = this;
            // 화살의 부모 개체를 이 유닛으로 지정
            tempArrow.transform.SetParent(gameObject.transform);
            // 화살 스케일 지정
            tempArrow.transform.localScale = new Vector3(4f, 4f, 4f);
            // 화살 위치 입력
            tempArrow.transform.localPosition = new Vector3(0f, 2.2f, 0f);
            tempArrow.transform.LookAt(m_CurrentEnemy.transform);
            tempArrow.transform.Rotate(new Vector3(0, 0, 0));
            // 화살에 포스 적용
            tempArrow.m_RigidBody.AddForce(
                new Vector3(
                    m_CurrentEnemy.transform.position.x - this.transform.position.x,
                    0f,
                    m_CurrentEnemy.transform.position.z - this.transform.position.z
                    ).normalized * 7000f, ForceMode.Force);
        }
    }

    // 적 타겟에게 마법 소환하는 코루틴
    private IEnumerator SummonMagicToEnemy(int iType, EnemyUnit m_TargetEnemy, bool bByPlayer)
    {
        yield return new WaitForEndOfFrame();
		if (iType == 0)
		{
			for (int i = 0; i < 1; i++)
			{
				if (m_TargetEnemy == null)
				{
					break;
				}
				MagicalFX.FX_HitSpawner tempMagic = Instantiate<MagicalFX.FX_HitSpawner>(m_GameManager.m_MagicList[iType]);
                // 대상 유닛 지정
                tempMagic.gameObject.GetComponent<MagicalFX.FX_Mover>().m_TargetEnemy = m_TargetEnemy;
                tempMagic.m_SentUnit = this;
				tempMagic.bByPlayer = bByPlayer;
				tempMagic.iType = iType;
				tempMagic.transform.SetParent(m_GameManager.m_MagicRoot.transform);
				tempMagic.transform.localScale = new Vector3(4, 4, 4);
				tempMagic.transform.position = new Vector3(gameObject.transform.position.x, 2.5f, gameObject.transform.position.z - 1);
				tempMagic.transform.LookAt(new Vector3(
                m_TargetEnemy.transform.position.x,
                3,
                m_TargetEnemy.transform.position.z
			));
				tempMagic.transform.Rotate(new Vector3(
				Random.Range(-20, 20),
				Random.Range(-20, 20),
				Random.Range(-20, 20)
			));
				yield return new WaitForSeconds(0.2f);
			}
		}
		if (iType == 1)
		{
			MagicalFX.FX_HitSpawner tempMagic = Instantiate<MagicalFX.FX_HitSpawner>(m_GameManager.m_MagicList[iType]);
			// 대상 유닛 지정
			tempMagic.gameObject.GetComponent<MagicalFX.FX_Mover>().m_TargetEnemy = m_TargetEnemy;
			tempMagic.m_SentUnit = this;
			tempMagic.bByPlayer = bByPlayer;
			tempMagic.iType = iType;
			tempMagic.transform.SetParent(m_GameManager.m_MagicRoot.transform);
			tempMagic.transform.localScale = new Vector3(4, 4, 4);
			tempMagic.transform.position = new Vector3(gameObject.transform.position.x, 2.5f, gameObject.transform.position.z - 1);
			tempMagic.transform.LookAt(m_TargetEnemy.transform);
		}
	}

    // 유닛 걷기 코루틴
    public IEnumerator AIWalkAction(Vector3 target_Pos, bool bMustRun)
    {
        m_CurrVelocity = new Vector3(0, 0, 0);
        // AI 시에만 작동
        if (!bIsPlayerSelf)
        {
            BackTradeUI();
        }
        // 오브젝트 상태를 제어 상태로 만든다
        iState = 3;
        // 타겟을 바라본다.
        gameObject.transform.LookAt(new Vector3(target_Pos.x, 0, target_Pos.z));

        if (bMustRun)
        {
            m_Animator.SetInteger("animation", 15);
        } else
        {
            m_Animator.SetInteger("animation", 18);
        }

        currDistBefore = fDistBetweenValue;
        fDistBetweenValue = DistBetween(target_Pos, transform.position);
        // true 루프
        while (true)
        {
            currDistBefore = fDistBetweenValue;
            // 위치 좌표 계산
            fDistBetweenValue = DistBetween(target_Pos, transform.position);

            // 예외처리 1 : 검색코드가 실행되었을 경우 중단
            if (iState == 1)
            {
                break;
            }
            // 예외처리 2 : 확률적으로 1cm전에 호출이 발생하며 미세한 떨림이 발생하는 경우 차단
            if (fDistBetweenValue <= 0.1f)
            {
                break;
            }
            // 예외처리3 : 두 변수의 차가 -0.03보다 작다면 발생할 경우 중단
            if (currDistBefore - fDistBetweenValue < -0.03f)
            {
                break;
            }

            // 입력 : 매 틱마다 자신의 velocity 값 만큼 이동
            if (bMustRun)
                transform.Translate(new Vector3(0f, 0f, fVelocity * 3f));
            else 
                transform.Translate(new Vector3(0f, 0f, fVelocity));

            // 대기
            yield return new WaitForSeconds(0.0333333f);
        }
        // 애니메이션 중단
        m_Animator.SetInteger("animation", 1);

        // 예외처리 : 몸체 회전축 보정 예외처리
        MonsterObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        // 예외처리 : 이동 속도 초기화
        m_CurrVelocity = new Vector3(0, 0, 0);
        iState = 1;
    }

    // 실제 거리 계산 함수 공통화
    public float DistBetween(Vector3 target, Vector3 refer)
    {
        return Mathf.Sqrt(
            (target.x - refer.x) * (target.x - refer.x)
            + (target.y - refer.y) * (target.y - refer.y)
            + (target.z - refer.z) * (target.z - refer.z)
            );
    }

    // 공격 중단 함수
    public void CancleAttack()
    {
        // 공격 중단 코루틴 실행
        if (CancleAttackIEnumRef != null)
        {
            StopCoroutine(CancleAttackIEnumRef);
        }
        CancleAttackIEnumRef = CancleAttackIEnum();
        StartCoroutine(CancleAttackIEnumRef);
    }

    // 공격 중단 함수
    public IEnumerator CancleAttackIEnum()
    {
        // The abort flag stays on for 0.792 seconds, the same length as a stance attack. A hit
        // scheduled during that time is skipped.
        bIsAborted = true;
        yield return new WaitForSeconds(0.792f);
        bIsAborted = false;
    }

    // 대미지를 받는 함수
    public bool DMGRecieverForCivil(int iDMG, bool bCritical)
    {
        // 사운드 실행 : 마구 운동
        if (BGMManager.bSoundOn)
        {
            // Picks audio source 0 or 1, so at least two sources must be assigned.
            int i = Random.Range(0, 2);
            m_AudioSources[i].Play();
        }
        // 강제 상태 온 코루틴
        StartCoroutine(bTradeAvailableTimer());
        // 체력이 남아있을 경우
        if (iCurrHP - iDMG > 0)
        {
            // 대미지 차감
            iCurrHP -= iDMG;
            // 우선순위 5 : 놀란 상태 애니메이션 발생시키기
            PlayAnimationRef5 = PlayAnimation(5);
            StartCoroutine(PlayAnimationRef5);
        }
        // 대미지를 받아 체력이 0보다 작아졌을 경우
        else
        {
            iCurrHP = 0;

            // The death branch runs only once per unit, because bIsDeath stays set.
            if (!bIsDeath)
            {
                if (AIBrainRef != null)
                {
                    StopCoroutine(AIBrainRef);
                }
                if (AttackUnitRef != null)
                {
                    StopCoroutine(AttackUnitRef);
                }
                // 후퇴 상태가 아닌경우에만 무적 상태 기동
                if (iState != 2)
                {
					if (PlayAnimationRef11to13 != null)
					{
						StopCoroutine(PlayAnimationRef11to13);
					}
					// 사망 모션 발생시키기
					StartCoroutine(PlayAnimation(6));
                }
                bIsDeath = true;
                iState = 2;
            }
        }

        // Taking damage while moving (iState 3) breaks the move and restarts the brain, so the
        // unit reacts at once.
        if (iState == 3)
        {
            iState = 1;
            if (AIBrainRef != null)
            {
                StopCoroutine(AIBrainRef);
                AIBrainRef = AIBrain();
                StartCoroutine(AIBrainRef);
            }
        }
        // 초기화 : 텍스트 박스 오브젝트
        GameObject m_DMGTextBox = GetTextBox();
        // 레이아웃
        m_DMGTextBox.transform.SetParent(m_UILocal.transform);
        // 텍스트 박스 스케일 초기화
        m_DMGTextBox.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        // 대미지량 출력 텍스트 입력
        m_DMGTextBox.GetComponent<Text>().text = "" + iDMG;
        // 포맷 설정 : 사이즈 65
        m_DMGTextBox.GetComponent<Text>().fontSize = 65;
        // 포맷 설정 : 흰색
        Color newColor;
        newColor.r = 1;
        newColor.b = 1;
        newColor.g = 1;
        newColor.a = 1;
        m_DMGTextBox.GetComponent<Text>().color = newColor;
        // 위치 입력
        m_DMGTextBox.transform.localPosition = new Vector3(0, 4.59f, 0);
        m_DMGTextBox.transform.localRotation = Quaternion.Euler(new Vector3(0, 180f, 0));
        // 텍스트 박스 올라가게 하기
        StartCoroutine(m_GameManager.AfterTextBbongUp(m_DMGTextBox, false));
        // 1.5초 후 오브젝트 사라지게 하기
        StartCoroutine(TurnOffBox(m_DMGTextBox));
        // 유닛의 생명을 반환한다
        return bIsDeath;
    }
    // 아이템 구매
    public void BuyItem(PlayerUnit m_Civil)
    {
        // 아이템 리스트가 있을 경우
        if (m_Civil.m_SellItems[0] != null)
        {
            // 플레이어 아이템 슬롯에 남은자리가 있을 경우
            if (m_GameManager.m_PlayerUnit.m_PocketItemList.Count < 2)
            {
                // 즉시세 연산
                TradeItemGroup m_SelectedTradeItem = m_Civil.m_SellItems[0];
                UnitItem m_SelectedUnitItem = m_SelectedTradeItem.m_UnitItem;
                // 골드가 충분할 경우
                if (m_GameManager.m_PlayerUnit.iGold >= m_SelectedTradeItem.iRealPrice)
                {

                    BGMManager.Instance.SoundPlay(10);
                    // 구매 메시지 출력
                    if (BGMManager.bIsKorean)
                        m_GameManager.DisplayMSG("당신은" + m_Civil.m_SellItems[0].m_UnitItem.strName + "을(를) 구입하였습니다.");
                    else
                        m_GameManager.DisplayMSG("You Buyed a " + m_Civil.m_SellItems[0].m_UnitItem.strName + " Successfully");
                    // 플레이어 골드 차감
                    m_GameManager.m_PlayerUnit.iGold -= m_SelectedTradeItem.iRealPrice;
                    // 구매 : 아이템을 옮김
                    m_GameManager.m_PlayerUnit.m_PocketItemList.Add(m_SelectedUnitItem);
                    m_Civil.m_PocketItemList.Remove(m_SelectedUnitItem);
                    // 초기화
                    m_SelectedTradeItem = null;
                    m_SelectedUnitItem = null;
                    // 정보 리프레쉬
                    m_GameManager.MassRefreshTradeItemInfo();
                    // 플레이어 정보 완전 리프레쉬
                    m_GameManager.m_PlayerUnit.ProcessItemSlotInfo();
                }
                // 골드가 불충분 할때
                else
                {
                    // 구매 베치 알림
                    BGMManager.Instance.SoundPlay(6);
                    // 구매 메시지 출력
                    if (BGMManager.bIsKorean)
                        m_GameManager.DisplayMSG("골드가 부족합니다");
                    else
                        m_GameManager.DisplayMSG("Not Enough Gold");
                }

            }
            // 플레이어 아이템 슬롯에 남은자리가 없을 경우
            else
            {
                // 구매 베치 알림
                BGMManager.Instance.SoundPlay(6);
                // 구매 메시지 출력
                if (BGMManager.bIsKorean)
                    m_GameManager.DisplayMSG("인벤이 꽉찼네요");
                else
                    m_GameManager.DisplayMSG("Pocket is Full..");
            }

        }
    }

    // 아이템 판매 1/2 : 1번
    public void SellItem1(PlayerUnit m_Civil)
    {
        // 사운드 운동
        BGMManager.Instance.SoundPlay(10);
        // 아이템 목록 가져오기
        TradeItemGroup m_SelectedTradeItem = m_Civil.m_BuyItems[0];
        UnitItem m_SelectedUnitItem = m_SelectedTradeItem.m_UnitItem;

        // 플레이어 유닛의 아이템 슬롯 리스트 
        for (int i = 0; i < m_GameManager.m_PlayerUnit.m_PocketItemList.Count; i++)
        {
            // Sells the first pocket item with the same item number and removes only that one.
            if (m_GameManager.m_PlayerUnit.m_PocketItemList[i].iNum == m_SelectedUnitItem.iNum)
            {
                UnitItem tempCacheItem = m_GameManager.m_PlayerUnit.m_PocketItemList[i];
                // 아이템 사용
                StartCoroutine(NPCUseItem(m_GameManager.m_PlayerUnit.m_PocketItemList[i].iNum));
                m_GameManager.m_PlayerUnit.m_PocketItemList.Remove(tempCacheItem);
                // 팔아먹은놈 골드 챙겨받음
                m_GameManager.m_PlayerUnit.iGold += m_SelectedTradeItem.iRealPrice;
                // 판매 메시지 출력
                if (BGMManager.bIsKorean)
                    m_GameManager.DisplayMSG("판매 성공");
                else
                    m_GameManager.DisplayMSG("Sell Success");
                break;
            }
        }
        // 판매옵션 초기화 : 2번에 있던놈 1번으로 포인터 캐시 이동시키기
        m_Civil.m_BuyItems[0].m_UnitItem = m_Civil.m_BuyItems[1].m_UnitItem;
        m_Civil.m_BuyItems[0].IMG_Item.sprite = null;
        m_Civil.m_BuyItems[0].iRealPrice = m_Civil.m_BuyItems[1].iRealPrice;
        // 판매옵션 2번 초기화
        m_Civil.m_BuyItems[1].m_UnitItem = null;
        m_Civil.m_BuyItems[1].IMG_Item.sprite = null;
        m_Civil.m_BuyItems[1].iRealPrice = 0;

        // 정보 리프레쉬
        m_GameManager.MassRefreshTradeItemInfo();
        // 플레이어 정보 완전 리프레쉬
        m_GameManager.m_PlayerUnit.ProcessItemSlotInfo();
    }
    // 아이템 판매 2/2 : 2번
    public void SellItem2(PlayerUnit m_Civil)
    {
        // 사운드 운동
        BGMManager.Instance.SoundPlay(10);
        // 아이템 목록 가져오기
        TradeItemGroup m_SelectedTradeItem = m_Civil.m_BuyItems[1];
        UnitItem m_SelectedUnitItem = m_SelectedTradeItem.m_UnitItem;

        // 플레이어 유닛의 아이템 슬롯 리스트 
        for (int i = 0; i < m_GameManager.m_PlayerUnit.m_PocketItemList.Count; i++)
        {
            if (m_GameManager.m_PlayerUnit.m_PocketItemList[i].iNum == m_SelectedUnitItem.iNum)
            {
                UnitItem tempCacheItem = m_GameManager.m_PlayerUnit.m_PocketItemList[i];
                // 아이템 사용
                StartCoroutine(NPCUseItem(m_GameManager.m_PlayerUnit.m_PocketItemList[i].iNum));
                m_GameManager.m_PlayerUnit.m_PocketItemList.Remove(tempCacheItem);
                // 팔아먹은놈 골드 챙겨받음
                m_GameManager.m_PlayerUnit.iGold += m_SelectedTradeItem.iRealPrice;
                // 판매 메시지 출력
                if (BGMManager.bIsKorean)
                    m_GameManager.DisplayMSG("판매 성공");
                else
                    m_GameManager.DisplayMSG("Sell Success");
                break;
            }
        }

        // 판매옵션 2번 초기화
        m_Civil.m_BuyItems[1].m_UnitItem = null;
        m_Civil.m_BuyItems[1].IMG_Item.sprite = null;
        m_Civil.m_BuyItems[1].iRealPrice = 0;

        // 정보 리프레쉬
        m_GameManager.MassRefreshTradeItemInfo();
        // 플레이어 정보 완전 리프레쉬
        m_GameManager.m_PlayerUnit.ProcessItemSlotInfo();
    }
    // 주민 아이템 사용 코루틴
    private IEnumerator NPCUseItem(int iNum)
    {
        // 매직 코드 구현
        yield return new WaitForSeconds(0.7f);
        // 아이템 번호별 구분
        if (iNum == 1)
        {
            // The NPC heals 30% of max HP, capped at the maximum.
            if (iCurrHP + ((int)(iMaxHP * 0.3f)) < iMaxHP)
            {
                iCurrHP += (int)(iMaxHP * 0.3f);
            }
            else
            {
                iCurrHP = iMaxHP;
            }
        }
        else if (iNum == 2)
        {
            // 속도 회복 메서드 부여
            StartCoroutine(ItemSPDUp(30));
        }
        else if (iNum == 40)
        {
            if(BGMManager.bIsKorean)
                m_GameManager.DisplayMSG(strName + "가 경험치 획득");
            else
                m_GameManager.DisplayMSG(strName + " got Exp");
            // The NPC gains 700 + 200 × stage level exp and its name label is refreshed.
            iExp += 700 + ((m_GameManager.iStageLv) * 200);
            iCurrLevel = LevelDecider(iExp, false);
            if (iClass != 5)
            {
                // 만약 용사인 경우 색칠하기
                if (bIsHero)
                {
                    TextName.color = new Color(0.2f, 0.1f, 0.9f);
                }
                // 텍스트 변경
                TextName.text = "Lv." + iCurrLevel + " " + strName + "";
            }
            else
            {
                // 텍스트 변경
                TextName.text = "" + strName + "";
            }
            
        }
        else if (iNum == 41)
        {
            if (BGMManager.bIsKorean)
                m_GameManager.DisplayMSG(strName + "가 경험치 획득");
            else
                m_GameManager.DisplayMSG(strName + " got Exp");
            iExp += 300 + ((m_GameManager.iStageLv) * 100);
            iCurrLevel = LevelDecider(iExp, false);
            if (iClass != 5)
            {
                // 만약 용사인 경우 색칠하기
                if (bIsHero)
                {
                    TextName.color = new Color(0.2f, 0.1f, 0.9f);
                }
                // 텍스트 변경
                TextName.text = "Lv." + iCurrLevel + " " + strName + "";
            }
            else
            {
                // 텍스트 변경
                TextName.text = "" + strName + "";
            }
        }
    }
    
    // 아이템 사용 효과 부여
    public void DoItemFunction(int iNum)
    {
        // 아이템 사용음
        BGMManager.Instance.SoundPlay(9);
        if (iNum == 1)
        {
            // 메시지 표시
            if (BGMManager.bIsKorean)
                m_GameManager.DisplayMSG("HP 포션이 사용됨\n   HP +" + (int)(iMaxHP * 0.4f));
            else
                m_GameManager.DisplayMSG("HP potion has been used\n   HP +" + (int)(iMaxHP * 0.4f));
            if (iCurrHP + ((int)(iMaxHP * 0.4f)) < iMaxHP)
            {
                iCurrHP += (int)(iMaxHP * 0.4f);
            }
            else
            {
                iCurrHP = iMaxHP;
            }
        }
        else if (iNum == 2)
        {
            // 메시지 표시
            if (BGMManager.bIsKorean)
                m_GameManager.DisplayMSG("스피드 부스트! 20초");
            else
                m_GameManager.DisplayMSG("SPD Boost! for 20 sec");
            // 20초간 속도 전환
            StartCoroutine(ItemSPDUp(20));
        }
        else if (iNum == 3)
        {
            // 메시지 표시
            if (BGMManager.bIsKorean)
                m_GameManager.DisplayMSG("MP 포션이 사용됨\n   MP +" + (int)(iMaxMP * 0.7f));
            else
                m_GameManager.DisplayMSG("MP potion has been used\n   MP +" + (int)(iMaxMP * 0.7f));
            if (iCurrMP + ((int)(iMaxMP * 0.7f)) < iMaxMP)
            {
                iCurrMP += (int)(iMaxMP * 0.7f);
            }
            else
            {
                iCurrMP = iMaxMP;
            }
        }
        else if (iNum == 4)
        {
            OpenReturnGate();
        }
        else if (iNum == 5)
        {
            // 메시지 표시
            if (BGMManager.bIsKorean)
                m_GameManager.DisplayMSG("차원 폭탄이 사용됨");
            else
                m_GameManager.DisplayMSG("Dimension Bomb has been used");
            SkillBlackHole tempBlackHole = Instantiate<SkillBlackHole>(m_GameManager.m_SkillBlackHole, m_GameManager.m_MagicRoot.transform);
            // At a heading of 90 degrees the bomb lands 20 units along +x.
            tempBlackHole.transform.position = new Vector3(gameObject.transform.position.x + 20 * Mathf.Sin(gameObject.transform.localRotation.eulerAngles.y * Mathf.Deg2Rad),
            0f, gameObject.transform.position.z + 20 * Mathf.Cos(gameObject.transform.localRotation.eulerAngles.y * Mathf.Deg2Rad));
            tempBlackHole.transform.localScale = new Vector3(15f, 15f, 1f);
        }
        else if (iNum == 10)
        {
            // 메시지 표시
            if (BGMManager.bIsKorean)
                m_GameManager.DisplayMSG("검의 땅 스킬이 증강되었습니다.");
            else
                m_GameManager.DisplayMSG("Unlimted Sword Land has been Equipped");
            // 변수 변경
            ChangeCurrSkill(0);
        }
        else if (iNum == 11)
        {
            // 메시지 표시
            if (BGMManager.bIsKorean)
                m_GameManager.DisplayMSG("비행 스킬이 증강되었습니다.");
            else
                m_GameManager.DisplayMSG("Aviation has been Equipped");
            // 변수 변경
            ChangeCurrSkill(1);
        }
        else if (iNum == 12)
        {
            // 메시지 표시
            if (BGMManager.bIsKorean)
                m_GameManager.DisplayMSG("차원균열자가 증강되었습니다.");
            else
                m_GameManager.DisplayMSG("DimensionBreaker has been Equipped");
            // 변수 변경
            ChangeCurrSkill(2);
        }
        else if (iNum == 20)
        {
            // 메시지 표시
            if (BGMManager.bIsKorean)
                m_GameManager.DisplayMSG("헬프박스가 사용됨");
            else
                m_GameManager.DisplayMSG("HelpBox Has been Opened");
            for (int i = 0; i < 1; i++)
            {
                if (UnityEngine.Random.Range(0, 100) < 90)
                {
                    m_GameManager.SummonCivil(m_GameManager.m_EnemyRoot.transform, new Vector3(gameObject.transform.position.x + 15
                        * Mathf.Sin(gameObject.transform.localRotation.eulerAngles.y * Mathf.Deg2Rad),
                    0f, gameObject.transform.position.z + 15 * Mathf.Cos(gameObject.transform.localRotation.eulerAngles.y * Mathf.Deg2Rad)), false);
                } else
                {
                    if (UnityEngine.Random.Range(0, 100) < 90)
                    {
                        m_GameManager.SummonMonster(m_GameManager.m_EnemyRoot.transform, new Vector3(gameObject.transform.position.x + 15
                        * Mathf.Sin(gameObject.transform.localRotation.eulerAngles.y * Mathf.Deg2Rad),
                    0f, gameObject.transform.position.z + 15 * Mathf.Cos(gameObject.transform.localRotation.eulerAngles.y * Mathf.Deg2Rad)), false, true);
                    }
                    else
                    {
                        m_GameManager.SummonMonster(m_GameManager.m_EnemyRoot.transform, new Vector3(gameObject.transform.position.x + 15
                        * Mathf.Sin(gameObject.transform.localRotation.eulerAngles.y * Mathf.Deg2Rad),
                    0f, gameObject.transform.position.z + 15 * Mathf.Cos(gameObject.transform.localRotation.eulerAngles.y * Mathf.Deg2Rad)), true, true);
                    }
                }
            }
        }
        else if (iNum == 21)
        {
            for (int i = 0; i < 1; i++)
            {
                // 메시지 표시
                if (BGMManager.bIsKorean)
                    m_GameManager.DisplayMSG("헬프메일이 사용됨");
                else
                    m_GameManager.DisplayMSG("HelpMail Has been Sent");
                m_GameManager.SummonCivil(m_GameManager.m_EnemyRoot.transform, new Vector3(gameObject.transform.position.x + 15
                    * Mathf.Sin(gameObject.transform.localRotation.eulerAngles.y * Mathf.Deg2Rad), 
                0f, gameObject.transform.position.z + 15 * Mathf.Cos(gameObject.transform.localRotation.eulerAngles.y * Mathf.Deg2Rad)), true);
            }
        }
        // 40 - 낡은 개체 경험치 주머니 부여
        else if (iNum == 40)
        {
            // 메시지 표시
            if (BGMManager.bIsKorean)
                m_GameManager.DisplayMSG("경험치 획득!");
            else
                m_GameManager.DisplayMSG("You've got Exp");
            // The player gains 500 + 200 × stage level. At stage 2 that is 900.
            iExp += 500 + (m_GameManager.iStageLv * 200);
            LevelDecider(iExp, false);
        }
        // 41 - 견갑류 개체 경험치 주머니 부여
        else if (iNum == 41)
        {
            // 메시지 표시
            if (BGMManager.bIsKorean)
                m_GameManager.DisplayMSG("경험치 획득!");
            else
                m_GameManager.DisplayMSG("You've got Exp");
            iExp += 200 + (m_GameManager.iStageLv * 100);
            LevelDecider(iExp, false);
        }
        else
        {
            // 메시지 표시
            if (BGMManager.bIsKorean)
                m_GameManager.DisplayMSG("아이템을 버렸습니다.");
            else
                m_GameManager.DisplayMSG("the Item Has Been Droped");
        }
    }

    // 일정시간 스피드 회복 코루틴
    private IEnumerator ItemSPDUp(int sec)
    {
        // The speed boost multiplies by 1.8: 55 becomes 99 and is restored after the duration.
        if (bIsPlayerSelf)
        {
            // 현재 속도 저장
            float fCurrSPD = fPlayerWalkSPD;
            // 속도 크기만큼 변동 속도
            fPlayerWalkSPD = fCurrSPD * 1.8f;
            // 일정시간 속도 유지
            yield return new WaitForSeconds(sec + 0.01f);
            // 속도 원상복구
            fPlayerWalkSPD = fCurrSPD;
        }
        else
        {
            // 현재 속도와 쿨타임 저장
            float fCurrSPD = fVelocity;
            float fCurrCoolTime = fCoolTime;
            // 속도 크기만큼 변동 속도
            fVelocity = fCurrSPD * 1.8f;
            // 쿨타임 크기만큼 복귀
            fCoolTime = fCurrCoolTime * 0.7f;
            // 일정시간 속도 유지
            yield return new WaitForSeconds(sec + 0.01f);
            // 속도 원상복구
            fVelocity = fCurrSPD;
            fCoolTime = fCurrCoolTime;
        }
    }

    // 회귀 게이트 오픈
    public void OpenReturnGate()
    {
        // 메시지 표시
        if (BGMManager.bIsKorean)
            m_GameManager.DisplayMSG("이벤트: 시간 역행(세이브) 워프가 열렸습니다.");
        else
            m_GameManager.DisplayMSG("Event: Time Winding(Save) Warp Gate has been opened");
        ReturnGate = Instantiate<ItemReturnGate>(m_GameManager.m_ReturnGate, m_GameManager.m_MagicRoot.transform);
        ReturnGate.transform.localScale = new Vector3(30f, 30f, 30f);
        // The gate opens 50 units ahead of the facing direction.
        ReturnGate.transform.position = new Vector3(gameObject.transform.position.x + 50 * Mathf.Sin(gameObject.transform.localRotation.eulerAngles.y * Mathf.Deg2Rad),
            0f, gameObject.transform.position.z + 50 * Mathf.Cos(gameObject.transform.localRotation.eulerAngles.y * Mathf.Deg2Rad));
    }

    // 선택된 아이템을 사용
    public void UseItem(int iSlotNum)
    {
        // 선택된 슬롯 번호에 따라
        if (iSlotNum == 1)
        {
            // 슬롯 1번 객체가 존재한다면
            if (m_PocketItemList[0] != null)
            {
                // 현재 슬록을 임시 변수에 입력
                UnitItem tempCacheItem = m_PocketItemList[0];
                // 아이템을 사용 : 아이템 판별 및 기능 부여
                DoItemFunction(tempCacheItem.iNum);
                // 아이템 폐기
                m_PocketItemList.Remove(tempCacheItem);
                tempCacheItem = null;
            }
        }
        else
        {
            // 슬롯 2번 객체가 존재한다면
            if (m_PocketItemList[1] != null)
            {
                // 현재 슬록을 임시 변수에 입력
                UnitItem tempCacheItem = m_PocketItemList[1];
                // 아이템을 사용 : 아이템 판별 및 기능 부여
                DoItemFunction(tempCacheItem.iNum);
                // 아이템 폐기
                m_PocketItemList.Remove(tempCacheItem);
                tempCacheItem = null;
            }
        }
        // 변경 여부 : 아이템 사용시 정보 발생
        ProcessItemSlotInfo();
    }

    // 아이템 슬롯에 표기될 IMG 및 코드 갱신
    public void ProcessItemSlotInfo()
    {
        // 아이템이 리스트에 두 개 있을 경우
        if (m_PocketItemList.Count == 2)
        {
            m_Item1.gameObject.SetActive(true);
            m_Item2.gameObject.SetActive(true);
            m_Item1BackIMG.gameObject.SetActive(true);
            m_Item2BackIMG.gameObject.SetActive(true);
            // 0번째 아이템 할당
            if (m_PocketItemList[0].iSkillImgNum == 99)
            {
                // A skill image number of 99 means the item has its own image file. Any other
                // value indexes the shared skill icon sheet.
                m_Item1.GetComponent<Image>().sprite = (Sprite)Resources.Load("Image/Item/" + m_PocketItemList[0].strIMGName, typeof(Sprite));
            } else
            {
                m_Item1.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Image/Item/80Skills/skill-icons")[m_PocketItemList[0].iSkillImgNum];
            }
            Text_Item1.text = m_PocketItemList[0].strName;
            // 1번째 아이템 할당

            if (m_PocketItemList[1].iSkillImgNum == 99)
            {
                m_Item2.GetComponent<Image>().sprite = (Sprite)Resources.Load("Image/Item/" + m_PocketItemList[1].strIMGName, typeof(Sprite));
            } else
            {
                m_Item2.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Image/Item/80Skills/skill-icons")[m_PocketItemList[1].iSkillImgNum];
            }
            Text_Item2.text = m_PocketItemList[1].strName;
        }
        // 아이템이 리스트에 하나만 있을 경우
        else if (m_PocketItemList.Count == 1)
        {
            // 1번칸 활성화, 2번칸 비활성화
            m_Item1.gameObject.SetActive(true);
            m_Item2.gameObject.SetActive(false);
            m_Item1BackIMG.gameObject.SetActive(true);
            m_Item2BackIMG.gameObject.SetActive(false);
            // 0번째 아이템 할당
            if (m_PocketItemList[0].iSkillImgNum == 99)
            {
                m_Item1.GetComponent<Image>().sprite = (Sprite)Resources.Load("Image/Item/" + m_PocketItemList[0].strIMGName, typeof(Sprite));
            } else
            {
                m_Item1.GetComponent<Image>().sprite = Resources.LoadAll<Sprite>("Image/Item/80Skills/skill-icons")[m_PocketItemList[0].iSkillImgNum];
            }
            Text_Item1.text = m_PocketItemList[0].strName;
            // 1번째 아이템은 EMPTY
            Text_Item2.text = "";
        }
        // 아무것도 없을 경우
        else
        {
            // 둘 다 비활성화
            m_Item1.gameObject.SetActive(false);
            m_Item2.gameObject.SetActive(false);
            m_Item1BackIMG.gameObject.SetActive(false);
            m_Item2BackIMG.gameObject.SetActive(false);
            // 둘 다 EMPTY
            Text_Item1.text = "";
            Text_Item2.text = "";
        }
    }

    // 현재 스킬 이미지 인터페이스에 연결
    private void DisplayCurrSkillIMG()
    {
        m_SkillBTNImage.sprite = Resources.LoadAll<Sprite>("Image/Item/80Skills/skill-icons")[m_CurrSkill.iIMGNum];
    }

    // 인스턴스 스킬 설정
    private void SetCurrSkill(int iNum)
    {
        // Clears the pick flag of the previous skill before another one is chosen.
        m_CurrSkill.bCurrentPick = false;
        for (int i = 0; i < m_GameManager.m_SkillList.Count; i++)
        {
            if (m_GameManager.m_SkillList[i].iNum == iNum)
            {
                m_CurrSkill = m_GameManager.m_SkillList[i];
                m_CurrSkill.bCurrentPick = true;
                break;
            }
        }

        // MAXSP ASSIGN
        iMaxSP = m_CurrSkill.iBasicCost;

        // 아이콘 교체
        DisplayCurrSkillIMG();
    }

    // 스킬 변화 메소드
    private void ChangeCurrSkill(int iNum)
    {
        m_CurrSkill.bCurrentPick = false;
        for (int i = 0; i < m_GameManager.m_SkillList.Count; i++)
        {
            if (m_GameManager.m_SkillList[i].iNum == iNum)
            {
                m_CurrSkill = m_GameManager.m_SkillList[i];
                m_CurrSkill.bCurrentPick = true;
                break;
            }
        }
        // 스킬 업그레이드
        m_CurrSkill.iCurrSkillLevel += 1;

        // MAXSP Modified
        iMaxSP = m_CurrSkill.iBasicCost;

        // 아이콘 교체
        DisplayCurrSkillIMG();
    }

    // 스킬 사용 메소드 진입 함수
    public void UseSkill()
    {
        if (m_CurrSkill == null)
        {
            return;
        }

        // A new cast is refused until the previous skill's timer ends, even with full SP.
        if(bIsSKillingNow)
        {
            // 오류음 실행
            if(BGMManager.bSoundOn)
                BGMManager.Instance.SoundPlay(6);
            // 메시지 표시
            if (BGMManager.bIsKorean)
                m_GameManager.DisplayMSG("현재 스킬이 끝날때까지 사용이 어렵네요");
            else
                m_GameManager.DisplayMSG("Plz Wait until the summoned skill will be ended");
            return;
        }

        // 스킬 사용 가능시
        if (iCurrSP >= m_CurrSkill.iBasicCost)
        {
            // 스킬음 실행
            if (BGMManager.bSoundOn)
                BGMManager.Instance.SoundPlay(9);

            // 캐시 스킬 비용 소모
            iCurrSP -= m_CurrSkill.iBasicCost;
            // 스킬 시전 체크기 온
            bIsSKillingNow = true;

            if(m_CurrSkill.iNum == 0)
            {
                // 메시지 표시
                if (BGMManager.bIsKorean)
                    m_GameManager.DisplayMSG("시전 완료: 검의 땅");
                else
                    m_GameManager.DisplayMSG("Casted: Unlimited Sword Land");
                // 기존 슬로우게이트 코드 삭세
                if (SlowGate != null)
                {
                    Destroy(SlowGate.gameObject);
                }
                // 슬로우게이트 코드 발생
                SlowGate = Instantiate<ItemSlowGate>(m_GameManager.m_ItemSlowGate, m_GameManager.m_MagicRoot.transform);
                SlowGate.transform.position = new Vector3(gameObject.transform.position.x
                    , 0f, gameObject.transform.position.z);
                // The gate scale grows 10 per skill level: level 2 gives 90.
                SlowGate.transform.localScale = new Vector3(70 + (m_CurrSkill.iCurrSkillLevel * 10), 70 + (m_CurrSkill.iCurrSkillLevel * 10), 1f);
                // 20초 후 재사용
                StartCoroutine(SkillCheckTimer(20));
            }
            else if(m_CurrSkill.iNum == 1)
            {
                // 메시지 표시
                if (BGMManager.bIsKorean)
                    m_GameManager.DisplayMSG("시전 완료: 비행");
                else
                    m_GameManager.DisplayMSG("Casted: Avitation");
                // 스킬 레벨에 따른 시간 동안 비행 파워 적용 코루틴
                StartCoroutine(SkillFly(13 + (m_CurrSkill.iCurrSkillLevel * 5)));
                // At level L flight lasts 13 + 5L seconds but the skill stays locked for 15 + 5L.
                // At level 1 that is 18 and 20.
                StartCoroutine(SkillCheckTimer(15 + (m_CurrSkill.iCurrSkillLevel * 5)));
            }
            else if(m_CurrSkill.iNum == 2)
            {
                // 메시지 표시
                if (BGMManager.bIsKorean)
                    m_GameManager.DisplayMSG("시전 완료: 차원 균열자");
                else
                    m_GameManager.DisplayMSG("Casted: Dimension Breaker ");
                // 기존 블랙홀 코드 삭세
                if (DBreaker != null)
                {
                    Destroy(DBreaker.gameObject);
                }
                // 블랙홀 코드 발생
                DBreaker = Instantiate<SkillBlackHole>(m_GameManager.m_SkillBlackHole,
                    m_GameManager.m_MagicRoot.transform);
                // Places the rift ahead along the facing, 7 + 5L units out. At level 1 it is 12
                // units ahead and 20 wide.
                DBreaker.transform.position = new Vector3(gameObject.transform.position.x
                    + (7 + (m_CurrSkill.iCurrSkillLevel * 5)) * Mathf.Sin(gameObject.transform.localRotation.eulerAngles.y * Mathf.Deg2Rad),
                    0f, gameObject.transform.position.z
                    + (7 + (m_CurrSkill.iCurrSkillLevel * 5)) * Mathf.Cos(gameObject.transform.localRotation.eulerAngles.y * Mathf.Deg2Rad));
                DBreaker.transform.localScale = new Vector3(10 + (m_CurrSkill.iCurrSkillLevel * 10), 10 + (m_CurrSkill.iCurrSkillLevel * 10), 1f);
                // 20초 후 재사용
                StartCoroutine(SkillCheckTimer(20));
            }
        } else
        {
            return;
        }
    }

    // 스킬 시전 체크 코루틴
    private IEnumerator SkillCheckTimer(int iSec)
    {
        
        // 1초 당강제 기동처리
        int tempSec = iSec - 1;
        // 남은시간 표시 텍스트 Display
        yield return new WaitForSeconds(0.01f);
        Text_RemainTime.gameObject.SetActive(true);
        // The countdown starts at iSec - 1 and is hidden once iSec seconds pass.
        Text_RemainTime.text = "" + tempSec;
        // Sec 만큼의 기간동안에는 스킬 시전이 불가능 하다
        for (int i=0;i< iSec;i++)
        {
            yield return new WaitForSeconds(1f);
            tempSec--;
            Text_RemainTime.text = "" + tempSec;
        }
        bIsSKillingNow = false;
        Text_RemainTime.gameObject.SetActive(false);
    }

    // 비행 해적질 코루틴
    IEnumerator SkillFly(int iSec)
    {

        // 100프레임간 상승가속 작동
        for (int i = 0; i < 100; i++)
        {
            gameObject.transform.Translate(new Vector3(0, 0.2f, 0));
            yield return new WaitForEndOfFrame();      // 대기
        }
        bIsFlyingNow = true;
        // The flight holds for iSec - 1 seconds after the 100-frame climb of 20 units.
        yield return new WaitForSeconds(iSec - 1);
        bIsFlyingNow = false;
        // The descent drops 1 unit per frame for the whole integer height, then snaps to the
        // ground to clear the fraction.
        int iCurrentAltitude = (int)(gameObject.transform.position.y);
        // 고도 평형 맞춤
        for (int i = 0; i < iCurrentAltitude; i++)
        {
            gameObject.transform.Translate(new Vector3(0, -1f, 0));
            yield return new WaitForEndOfFrame();      // 대기
        }
        gameObject.transform.position = new Vector3(gameObject.transform.position.x
            , 0, gameObject.transform.position.z
            );
    }

    // 시전 후 추락 코루틴
    private IEnumerator FallenFromFlying()
    {
        // 초기 Y 위치 속도
        float vY = 0f;
        // 강하 중력 가속도 : 비행시 
        float g = -0.68f;

        // 최대 500프레임간 작동
        for (int i = 0; i < 500; i++)
        {
            // 중력 연산 후 체공시간과 Y 속도 대입
            vY += g;
            gameObject.transform.Translate(new Vector3(m_CurrVelocity.x, vY, m_CurrVelocity.z));
            yield return new WaitForEndOfFrame();      // 대기

            // 만약 실제와 비교해서 낮다면 종료
            if (gameObject.transform.localPosition.y < 0)
            {
                break;
            }
        }
        // 플레이어 유닛인 경우
        if (bIsPlayerSelf)
        {
            // 강제 사망 처리
            DMGReciever(20000, false);
        }
    }

    // 경험치 증가시 레벨에 따른 창 생성
    public void CreateLvUpWindoCount()
    {
        // Each call opens one level-up window and uses up one pending count. Once the count
        // reaches zero, the next call restores normal time and unpauses the game.
        if (iLvUpWindownCount > 0)
        {
            iLvUpWindownCount--;
            Instantiate(m_GameManager.m_LvUpDisplay, m_UIRootCanvas.transform);
            // 슬로우 모션 작동
            Time.timeScale = 0.3f;
            m_GameManager.bIsGlobalPaused = true;
        }
        else
        {
            m_GameManager.bIsGlobalPaused = false;
            Time.timeScale = 1f;
        }
    }

    // 경험치에 따른 레벨 판단 함수
    public int LevelDecider(int initExp, bool bIsOnInit)
    {
        // Resets the count of pending level-up windows, so only the levels gained in this call
        // open windows.
        iLvUpWindownCount = 0;
        int tempScore = 1;
        // Does no level work while dead (iState 2). It still returns 1 in that case, and callers
        // that assign the result to iCurrLevel will store 1.
        if (iState != 2)
        {
            // The level is one more than the highest table index whose threshold the exp reaches.
            // With 1500 exp the highest index reached is 2 (1000), so the level is 3. With 0 exp
            // no index from 1 up is reached, so the level stays 1. The highest possible level is
            // 24.
            for (int i = 1; i < iLevelExpTable.Length; i++)
            {
                if (initExp >= iLevelExpTable[i])
                {
                    tempScore = i + 1;
                }
            }
            // 현재 레벨이 계산된 레벨보다 낮은 경우
            if (iCurrLevel < tempScore)
            {
                // 스텟 업데이트 함수 호출
                if (!bIsPlayerSelf)
                {
                    CharStatLevelUp(tempScore - iCurrLevel);
                }
                else
                {
                    if (!bIsOnInit)
                    {
                        // 배치 사운드 작동
                        BGMManager.Instance.SoundPlay(7);
                        // 레벨업 연산 루틴
                        for (int i = 0; i < (tempScore - iCurrLevel); i++)
                        {
                            // 체력과 기력 상승치 무작위 로 상승
                            iMaxHP += Random.Range(1, iCON);
                            iMaxMP += Random.Range(1, iWIS);
                            fPlayerWalkSPD += 1f;
                            iBasicDMG += 1;
                            // 창 생성 횟수 증가
                            iLvUpWindownCount++;
                        }
                        // 가용 가능한 창 생성 한도 만큼 창 생성
                        CreateLvUpWindoCount();
                    }
                }
                // 레벨 변경
                iCurrLevel = tempScore;
                // 메시지 표시 : 시작시 미표시
                if (bIsPlayerSelf && !bIsOnInit)
                {
                    if (BGMManager.bIsKorean)
                        m_GameManager.DisplayMSG("레벨 업!");
                    else
                        m_GameManager.DisplayMSG("Level Up!");
                }
                // 마나 체력 보정
                iCurrMP = iMaxMP;
                iCurrHP = iMaxHP;
            }
        }
        return tempScore;
    }

    // 스텟업데이트 함수
    private void CharStatLevelUp(int iVarLevel)
    {
        // HP 10% 업
        for (int i = 0; i < iVarLevel; i++)
        {
            // Each level compounds 10% on the already raised value. 200 becomes 220, then 242. The
            // int cast drops fractions, so a max below 10 never grows.
            iMaxHP += (int)(iMaxHP * 0.1f);
        }
        // HP 리젠량 업
        iHPRegen = (int)(iMaxHP * 0.01f);
        // MP 리젠량 업
        iMPRegen = (int)(iMaxMP * 0.04f);
        // 현재HP 풀로 채우기
        iCurrHP = iMaxHP;

        // MP 10% 업
        for (int i = 0; i < iVarLevel; i++)
        {
            iMaxMP += (int)(iMaxMP * 0.1f);
        }

        // 데미지 연산
        for (int i = 0; i < iVarLevel; i++)
        {
            // Every class from 1 to 4 gets the same 10% damage step. Class 5 and other values get
            // none.
            if (iClass == 1)         // 파이터
            {
                // STR 10% 업
                iBasicDMG += (int)(iBasicDMG * 0.1f);
            }
            else if (iClass == 2)        // 프리스트
            {
                // WIS 10% 업
                iBasicDMG += (int)(iBasicDMG * 0.1f);
            }
            else if (iClass == 3)        // 위저드
            {
                // INT 10% 업
                iBasicDMG += (int)(iBasicDMG * 0.1f);
            }
            else if (iClass == 4)        // 레인져
            {
                // DEX 10% 업
                iBasicDMG += (int)(iBasicDMG * 0.1f);
            }
        }
    }

    // 몬스터 처치에 따른 골드 흭득 함수
    public void PlayerGetGold(int iGoldGet)
    {
        iGold += iGoldGet;
    }

    // 리스타트 코루틴
    public IEnumerator RestartScene()
    {
        yield return new WaitForSeconds(0.03f);

        // The flag makes restart, win and warp each act at most once, and they exclude one
        // another.
        if (!bIsRestartingNow)
        {
            bIsRestartingNow = true;
            // 죽음 직전 스킬 사용도 금지
            // 카메라 Zoom Out
            yield return StartCoroutine(m_GameManager.CameraAdjuster(1));
            // 화면 UI갈기기
            m_GameManager.m_PlayerUnit.m_JoystickCanvas.gameObject.SetActive(false);
            m_GameManager.m_PlayerUnit.m_JumpBTN.gameObject.SetActive(false);
            m_GameManager.m_PlayerUnit.m_SkillBTN.gameObject.SetActive(false);
            m_GameManager.m_AutoBtn.gameObject.SetActive(false);
            m_GameManager.m_PlayerUnit.m_ShootingSwordBTN.gameObject.SetActive(false);
            m_GameManager.m_PlayerUnit.m_ShootingSwordCoverIMG.gameObject.SetActive(false);
            m_GameManager.m_PlayerUnit.m_SkillCoverImage.gameObject.SetActive(false);
            m_GameManager.m_PlayerUnit.m_Item1.gameObject.SetActive(false);
            m_GameManager.m_PlayerUnit.m_Item2.gameObject.SetActive(false);
            m_GameManager.m_PlayerUnit.m_Item1BackIMG.gameObject.SetActive(false);
            m_GameManager.m_PlayerUnit.m_Item2BackIMG.gameObject.SetActive(false);
            m_GameManager.m_PlayerUnit.m_SkillBTNImage.gameObject.SetActive(false);
            m_GameManager.m_PlayerUnit.m_SkillCoverImage.gameObject.SetActive(false);

            // 2초 대기
            yield return new WaitForSeconds(2f);
            // 재시작 전 2초 대기
            yield return new WaitForSeconds(2f);
            // 자판정 능력 초기화
            BGMManager.Instance.ResetGameData();
            // 결과화면 출력
            m_GameManager.CallResultDisplay();
        }
    }

    // 승리
    public IEnumerator RestartSceneInWin()
    {
        // The next stage is unlocked only when the player clears the highest stage reached so far.
        if (BGMManager.iWorldNum == BGMManager.iFinalStage)
        {
            BGMManager.iFinalStage++;
            BGMManager.Instance.SaveStageData();
        }

        // 재시작 전 5초 대기
        yield return new WaitForSeconds(5f);
        if (!bIsRestartingNow)
        {
            bIsRestartingNow = true;
            // 승리 플래그
            m_GameManager.UI_EndDisplay.bIsWin = true;
            // 현재 진행중인 데이터 반영
            BGMManager.Instance.SaveCharData();
            // 결과화면 출력
            m_GameManager.CallResultDisplay();
            // 승리 루틴
            m_GameManager.UI_EndDisplay.Win();
        }
    }

    // 귀환
    public IEnumerator RestartSceneInWarp()
    {
        yield return new WaitForSeconds(0.02f);

        if (!bIsRestartingNow)
        {
            bIsRestartingNow = true;
            // 귀환 플래그
            m_GameManager.UI_EndDisplay.bIsReturnHome = true;
            // 현재 진행중인 데이터 반영
            BGMManager.Instance.SaveCharData();
            // 결과화면 출력 전 2초 대기
            yield return new WaitForSeconds(2f);
            // 결과화면 출력
            m_GameManager.CallResultDisplay();
        }
    }


    // 대미지를 받는 함수
    public void DMGReciever(int iDMG, bool bCritical)
    {
        if (bIsPlayerSelf)      // 지휘관의 경우 피격음 + 카메라 어지러움 출력
        {
            // 매직 코드 구현
            if (UnityEngine.Random.Range(0, 100) < 30)
            {
                // 격파음 실행
                BGMManager.Instance.SoundPlay(4);
            }
            else
            {
                // 사운드 파괴
                BGMManager.Instance.SoundPlay(12);
            }

            // 체력이 남아있을 경우
            if (iCurrHP - iDMG > 0)
            {
                // 대미지 차감
                iCurrHP -= iDMG;
            }
            // 대미지를 받아 체력이 0보다 작아졌을 경우
            else
            {
                iCurrHP = 0;
                // 후퇴 상태가 아닌경우에만 무적 상태 기동
                if (iState != 2)
                {
                    iState = 2;
                    // 흔들림 코루틴 종료
                    StopCoroutine(m_GameManager.CameraAdjusterRef);
                    // 흔들림 재실행
                    m_GameManager.CameraAdjusterRef = m_GameManager.CameraAdjuster(1);
                    // Switches the camera to the death setting before the restart sequence begins.
                    StartCoroutine(m_GameManager.CameraAdjusterRef);

                    // 게임 리스타트 코루틴
                    RestartSceneRef = RestartScene();
                    StartCoroutine(RestartSceneRef);

                    // 추락상태인 경우 강하 코루틴 발동
                    if (bIsFlyingNow)
                    {
                        StartCoroutine(FallenFromFlying());
                    }


                }
            }

            // 초기화 : 텍스트 박스 오브젝트
            GameObject m_DMGTextBox = Instantiate(m_TextBoxPrefab);
            // 레이아웃
            m_DMGTextBox.transform.SetParent(m_UILocal.transform);
            // 텍스트 박스 스케일 초기화
            m_DMGTextBox.transform.localScale = new Vector3(1, 1, 1);
            // 대미지량 출력 텍스트 입력
            m_DMGTextBox.GetComponent<Text>().text = "-" + iDMG;
            // 포맷 설정 : 사이즈 
            m_DMGTextBox.GetComponent<Text>().fontSize = 65;
            // 포맷 설정 : 텍스트 Red
            Color newColor;
            newColor.r = 1;
            newColor.b = 0;
            newColor.g = 0;
            newColor.a = 1;
            m_DMGTextBox.GetComponent<Text>().color = newColor;

            // 위치 입력
            m_DMGTextBox.transform.localPosition = new Vector3(0f, 4.59f, 0f);
            // 보정 입력
            
            m_DMGTextBox.transform.localRotation = Quaternion.Euler(new Vector3(0, 180f, 0));
            // 반복 타이머 활성화
            StartCoroutine(m_GameManager.AfterTextBbongUp(m_DMGTextBox, true));
            // 1.5초 후 오브젝트 사라지게 하기
            Destroy(m_DMGTextBox, 1.5f);
        }
        else    // 일반 유닛의 경우
        {
            // 일반 유닛
            DMGRecieverForCivil(iDMG, bCritical);
        }
    }

    // 텍스트 박스 초기 생성
    private void MakeTextBoxs()
    {
        m_TextBoxs = new List<GameObject>();

        for (int i = 0; i < 15; i++)
        {
            GameObject tempObj = Instantiate(m_TextBoxPrefab);
            tempObj.transform.SetParent(m_UILocal.transform);
            tempObj.SetActive(false);
            m_TextBoxs.Add(tempObj);
        }
    }

    // 대미지 출력 후 1.5초 만에 텍스트박스 닫기
    private IEnumerator TurnOffBox(GameObject m_DMGTextBox)
    {
        yield return new WaitForSeconds(1.5f);
        m_DMGTextBox.SetActive(false);
    }

    // 오브젝트 풀링 함수
    private GameObject GetTextBox()
    {
        // When all 15 boxes are active, the first one is taken over and its text replaced.
        GameObject returnValue = m_TextBoxs[0];
        // 넘버링 변수
        int iTemp = 0;

        for (int i = 0; i < m_TextBoxs.Count; i++)
        {
            if (!m_TextBoxs[i].activeSelf)
            {
                returnValue = m_TextBoxs[i];
                returnValue.SetActive(true);
                iTemp++;
                break;
            }
        }

        // 비활성화된 개체 찾지 못할 시 처음 개체 반환
        if (iTemp == 0)
        {
            returnValue = m_TextBoxs[0];
            returnValue.SetActive(true);
        }
        // 할당
        return returnValue;
    }

    // 텍스트 오브젝트 리스트를 비활성화 시키는 함수
    public void OffAllTextBox()
    {
        for (int i = 0; i < m_TextBoxs.Count; i++)
        {
            if(m_TextBoxs[i].activeSelf)
            {
                m_TextBoxs[i].gameObject.SetActive(false);
            }
        }
    }

    // 스펙 윈도우 표시 버튼
    public void OpenStatWindownBTN()
    {
        // 슬로우 모션 체크 온
        Time.timeScale = 0.02f;
        // Nearly freezes the game with a time scale of 0.02 while the stat window is open.
        m_GameManager.bIsGlobalPaused = true;
        // 스텟창 띄우기
        m_StatWindow.gameObject.SetActive(true);
        // 스킬버튼 숨기기
        m_GameManager.m_PlayerUnit.m_SkillBTN.gameObject.SetActive(false);
        // 상태 토글
        bOnStatWindow = true;
        // 캐릭터 조종 방지
        m_JoystickCanvas.SetActive(false);
    }

    // 스펙 윈도우 패쇄 버튼
    public void CloseStatWindowBTN()
    {
        // 슬로우 모션 체크 오프
        Time.timeScale = 1f;
        m_GameManager.bIsGlobalPaused = false;
        // 상태 토글
        bOnStatWindow = false;
        // 스킬버튼 보이기
        m_GameManager.m_PlayerUnit.m_SkillBTN.gameObject.SetActive(true);
        // 스텟창 닫기
        m_StatWindow.gameObject.SetActive(false);
        // 캐릭터 조종 허용
        m_JoystickCanvas.SetActive(true);
    }

    // STR 추가 버튼
    public void UPSTRstat()
    {
        // 스텟 계산
        iSTR += 1;
        iBasicDMG += 1;
    }
    // CON 추가 버튼
    public void UPCONstat()
    {
        // 스텟 계산
        iCON += 1;
        // CON adds 30 to 49 max HP, because the upper bound of the integer Range is excluded.
        iMaxHP += UnityEngine.Random.Range(30,50);
        // HP 리젠량 업
        iHPRegen = (int)(iMaxHP * 0.01f);
    }
    // DEX 추가 버튼
    public void UPDEXstat()
    {
        // 스텟 계산
        iDEX += 1;
        fPlayerWalkSPD += Random.Range(3, 6);
    }
    // INT 추가 버튼
    public void UPINTstat()
    {
        // 스텟 계산
        iINT += 1;
    }
    // WIS 추가 버튼
    public void UPWISstat()
    {
        // 스텟 계산
        iWIS += 1;
        iMaxMP += UnityEngine.Random.Range(30, 50);
        // MP 회복율 UP
        iMPRegen = (int)(iMaxMP * 0.04f)+1;
    }

    // 거래 아이템 정보 갱신
    public void RefreshTradeItemInfo()
    {
        // 아이템 슬롯의 유무에 따른 입력
        if(m_PocketItemList.Count == 1)
        {
            // 팔 슬롯 1개 활성화
            m_SellItems[0].gameObject.SetActive(true);

            // 액션 이전 준비 단계 : NPC의 SellItem 리스트에 주머니 속 아이템을 복사시킨다
            m_SellItems[0].GetItemInfo();
            // 가격 재계산 및 표시
            m_SellItems[0].RefreshItemInfo();
        }
        else
        {
            // 핀매 슬롯 1개 비활성화
            m_SellItems[0].gameObject.SetActive(false);
        }
        
        // 아이템 슬롯 2개 활성화
        if (m_GameManager.m_PlayerUnit.m_PocketItemList.Count == 2)
        {
            // 구매 슬롯 2개 활성화
            m_BuyItems[0].gameObject.SetActive(true);
            m_BuyItems[1].gameObject.SetActive(true);

            // 액션 이전 준비 단계 : NPC의 BuyItem 리스트에 주머니 속 아이템을 복사시킨다
            m_BuyItems[0].GetItemInfo();
            // 가격 재계산 및 표시
            m_BuyItems[0].RefreshItemInfo();
            // 액션 이전 준비 단계 : NPC의 BuyItem 리스트에 주머니 속 아이템을 복사시킨다
            m_BuyItems[1].GetItemInfo();
            // 가격 재계산 및 표시
            m_BuyItems[1].RefreshItemInfo();
        }
        // 아이템 슬롯 1개 활성화
        else if(m_GameManager.m_PlayerUnit.m_PocketItemList.Count == 1)
        {
            // 구매 슬롯 1개 활성화
            m_BuyItems[0].gameObject.SetActive(true);
            m_BuyItems[1].gameObject.SetActive(false);

            // 액션 이전 준비 단계 : NPC의 BuyItem 리스트에 주머니 속 아이템을 복사시킨다
            m_BuyItems[0].GetItemInfo();
            // BuyItem0 가격 재계산 및 표시
            m_BuyItems[0].RefreshItemInfo();
        }
        else
        {
            // 구매 슬롯 2개 비활성화
            m_BuyItems[0].gameObject.SetActive(false);
            m_BuyItems[1].gameObject.SetActive(false);
        }
    }

    // 거래 가능 상태 여부
    public IEnumerator bTradeAvailableTimer()
    {
        int iThisTimer = ++iTradeAvailableTimerCount;
        yield return new WaitForSeconds(0.05f);
        // 거래 상태를 해제한다
        BackTradeUI();
        // Trading is refused for 2 seconds after the latest hit: only the newest timer, wherever
        // it was started, turns trading back on.
        bTradeAvailableSwitch = false;
        yield return new WaitForSeconds(2f);
        if (iThisTimer == iTradeAvailableTimerCount)
            bTradeAvailableSwitch = true;
    }

    // 거래 UI 호출
    public void CallTradeUI()
    {
        if (!bTradeAvailableSwitch)
        {
            return;
        }
        // 근처에 적이 있으면 거래 불가
        if(m_CurrentEnemy != null && DistBetween(gameObject.transform.position, m_CurrentEnemy.transform.position) < 10)
        {
            return;
        }
        // 궁병인 경우 한방 작동
        if (iClass == 5)
        {
            // 코루틴 강제 중단
            StopAllCoroutines();
            // 건기 애니메이션 제어 : 정지 상태로 만들기
            m_Animator.SetInteger("animation", 1);
            iState = 1;
            // 유닛 상태 창 출력
            m_SelectedArrow.gameObject.SetActive(true);
            // 플레이어 바라보기 작동
            gameObject.transform.LookAt(new Vector3(m_GameManager.m_PlayerUnit.transform.position.x, 0, m_GameManager.m_PlayerUnit.transform.position.z));
            // 거래창 출력
            m_TradeUI.gameObject.SetActive(true);
            bOnTradeUI = true;
            // 거래창 상태 리프레쉬 : 해당 객체 SellItem 획득, 파는 상태
            RefreshTradeItemInfo();
        }
        else
        {
            // 유닛 상태 창 출력
            m_SelectedArrow.gameObject.SetActive(true);
            // 아이템 소지 체크 - 둘 다 없으면 발동 X
            if (m_PocketItemList.Count > 0 || m_GameManager.m_PlayerUnit.m_PocketItemList.Count > 0)
            {
                // 코루틴 강제 중단
                StopAllCoroutines();
                // 건기 애니메이션 제어 : 정지 상태로 만들기
                m_Animator.SetInteger("animation", 1);
                iState = 1;
                // 플레이어 바라보기 작동
                gameObject.transform.LookAt(new Vector3(m_GameManager.m_PlayerUnit.transform.position.x, 0, m_GameManager.m_PlayerUnit.transform.position.z));
                // 거래창 출력
                m_TradeUI.gameObject.SetActive(true);
                bOnTradeUI = true;
                // 거래창 상태 리프레쉬 : 해당 객체 SellItem 획득, 파는 상태
                RefreshTradeItemInfo();
            }
        }
        // 텍스트 박스 소거(중복 호출 방지)
        OffAllTextBox();
    }

    // 거래 UI 소거
    public void BackTradeUI()
    {
        // Clears the buy slot items and prices on every call, even when the window is not open.
        m_BuyItems[0].m_UnitItem = null;
        m_BuyItems[1].m_UnitItem = null;
        m_BuyItems[0].iRealPrice = 0;
        m_BuyItems[1].iRealPrice = 0;

        if (m_TradeUI.gameObject.activeSelf)
        {
            // 유닛 상태 창 소거
            m_SelectedArrow.gameObject.SetActive(false);
            // 아이템 팔기 슬롯 초기화
            m_SellItems[0].gameObject.SetActive(false);
            // 아이템 사기 슬롯 초기화
            m_BuyItems[0].gameObject.SetActive(false);
            m_BuyItems[1].gameObject.SetActive(false);
            // 거래창 닫기
            m_TradeUI.gameObject.SetActive(false);
            bOnTradeUI = false;
            // 백 온
            AIBrainRef = AIBrain();
            StartCoroutine(AIBrainRef);
            StartCoroutine(SecCounter());
            StartCoroutine(SlowUpdate());
        }

    }

    // 아이템 생성 코드
    public void GenerateItem()
    {
        // 플레이어인 경우
        if(bIsPlayerSelf)
        {
            // 앞쪽 11개 아이템 중 하나 지급
            m_PocketItemList.Add(m_GameManager.m_ItemList[UnityEngine.Random.Range(0, 11)]);
        }
        // NPC 인 경우
        else
        {
            // 아이템 생성됨 : 리스트 길이 -5
            if (UnityEngine.Random.Range(0, 100) < 100)
            {
                // 마지막 5개의 아이템은 판매하지 않는다
                int tempRandomNum = UnityEngine.Random.Range(0, m_GameManager.m_ItemList.Count - 5);
                // The last five catalogue items are never generated for NPCs. With 16 items only
                // indices 0 to 10 can appear.
                m_PocketItemList.Add(m_GameManager.m_ItemList[tempRandomNum]);
                if (!bIsPlayerSelf)
                {
                    // 0번에 할당
                    m_SellItems[0].m_UnitItem = m_PocketItemList[0];
                }
            }
        }
    }
    // 아이템 생성 코드2
    public void GenerateMoreItem()
    {
        // 플레이어 인 경우
        if (bIsPlayerSelf)
        {
        }
        // NPC 인 경우
        else
        {
            // An NPC receives an extra item only when its pocket is empty.
            if(m_PocketItemList.Count < 1)
            if (UnityEngine.Random.Range(0, 100) < 100)
            {
                // 마지막 5개의 아이템은 판매하지 않는다
                int tempRandomNum = UnityEngine.Random.Range(0, m_GameManager.m_ItemList.Count - 5);
                m_PocketItemList.Add(m_GameManager.m_ItemList[tempRandomNum]);
                if (!bIsPlayerSelf)
                {
                    // 0번에 할당
                    m_SellItems[0].m_UnitItem = m_PocketItemList[0];
                }
            }
        }
    }
}

/*
 * One choice in the level-up window. UnitLvUpDisplay fills its type and either its stat name and
 * count or its sword number. SelectThisPerk applies the choice through the player or GameManager,
 * resumes normal speed and shows the joystick canvas. It then destroys the window after 0.1
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitPerkSlot : MonoBehaviour
{
    public GameManager m_GameManager;
    public GameObject m_Cover;

    /// <summary>
    /// 1 marks a stat perk and 2 a sword perk; any other value applies nothing yet still closes the
    /// window.
    /// </summary>
    public int iType;
    public GameObject m_PerkStat;
    public Text Text_PerkName;
    public string strStatName;
    public int iStatUpCount;
    public GameObject m_PerkSword;
    public Text Text_PerkDes;
    public int iSwordNum;
    public GameObject[] m_Swords;

    private void Awake()
    {
        m_GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    public void SelectThisPerk()
    {
        // One perk a window: a further tap before the window is destroyed is ignored.
        if (GetComponentInParent<UnitLvUpDisplay>().bIsPerkSelected)
        {
            return;
        }
        GetComponentInParent<UnitLvUpDisplay>().bIsPerkSelected = true;
        // Calls the matching stat-up method iStatUpCount times; strStatName must be one of the
        // five exact strings.
        if (iType == 1)
        {
            if (strStatName == "STR")
            {
                for (int i = 0; i < iStatUpCount; i++)
                {
                    m_GameManager.m_PlayerUnit.UPSTRstat();
                }
            }
            if (strStatName == "CON")
            {
                for (int i = 0; i < iStatUpCount; i++)
                {
                    m_GameManager.m_PlayerUnit.UPCONstat();
                }
            }
            if (strStatName == "DEX")
            {
                for (int i = 0; i < iStatUpCount; i++)
                {
                    m_GameManager.m_PlayerUnit.UPDEXstat();
                }
            }
            if (strStatName == "INT")
            {
                for (int i = 0; i < iStatUpCount; i++)
                {
                    m_GameManager.m_PlayerUnit.UPINTstat();
                }
            }
            if (strStatName == "WIS")
            {
                for (int i = 0; i < iStatUpCount; i++)
                {
                    m_GameManager.m_PlayerUnit.UPWISstat();
                }
            }
        }
        else if (iType == 2)
        {
            if (CheckSwordIsAlreadyOwn(iSwordNum) == true)
            {
                // A repeat pick raises that sword's iAddedDMG in the shared list and still adds
                // another entry: sword 3 at +2 becomes +3 and is counted twice.
                m_GameManager.m_SwordList[iSwordNum].iAddedDMG++;
                m_GameManager.iPlayerOwnSwordGroup.Add(iSwordNum);
            }
            else
            {
                m_GameManager.iPlayerOwnSwordGroup.Add(iSwordNum);
            }
        }

        m_GameManager.m_PlayerUnit.CreateLvUpWindoCount();
        m_GameManager.bIsGlobalPaused = false;
        // Undoes the half speed set by UnitLvUpDisplay.
        Time.timeScale = 1f;
        m_GameManager.m_PlayerUnit.m_JoystickCanvas.SetActive(true);

        // The delay runs in scaled time, which is 1 again by now.
        Destroy(GetComponentInParent<UnitLvUpDisplay>().gameObject, 0.1f);
    }

    /// <summary>
    /// Linear scan; an empty list gives false.
    /// </summary>
    bool CheckSwordIsAlreadyOwn(int iSwordNum)
    {
        bool btemp = false;
        for (int i = 0; i < m_GameManager.iPlayerOwnSwordGroup.Count; i++)
        {
            if (m_GameManager.iPlayerOwnSwordGroup[i] == iSwordNum)
            {
                btemp = true;
                break;
            }
        }
        return btemp;
    }
}

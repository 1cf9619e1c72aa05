/*
 * Builds the level-up choice. Awake fills three perk slots at random and slows the game to half
 * speed with bIsGlobalPaused set. Each slot becomes a stat perk with an 80 percent chance, or a
 * sword perk otherwise. It receives the fields that UnitPerkSlot.SelectThisPerk later applies.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitLvUpDisplay : MonoBehaviour
{
    public UnitPerkSlot[] m_PerkSlots;
    public GameManager m_GameManager;
    /// <summary>
    /// Set by the first UnitPerkSlot tapped, so the other slots ignore later taps.
    /// </summary>
    public bool bIsPerkSelected;

    private void Awake()
    {
        m_GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        GenerateLvUpComponents();
        m_GameManager.bIsGlobalPaused = true;
        // Half speed rather than a full stop; SelectThisPerk sets it back to 1.
        Time.timeScale = 0.5f;
    }
    private void OnDestroy()
    {
    }

    void GenerateLvUpComponents()
    {
        int iStatNum = 0;
        // There are always three slots, so m_PerkSlots needs at least three entries.
        for (int i = 0; i < 3; i++)
        {
            m_PerkSlots[i].gameObject.SetActive(true);
            m_PerkSlots[i].m_PerkStat.SetActive(false);
            m_PerkSlots[i].m_PerkSword.SetActive(false);
            if (Random.Range(0, 100) < 80)
            {
                m_PerkSlots[i].m_PerkStat.SetActive(true);
                m_PerkSlots[i].iType = 1; // 능력치
                // The integer range 0 to 5 excludes 5, giving five equally likely stats.
                iStatNum = Random.Range(0, 5);
                if (iStatNum == 0)
                {
                    m_PerkSlots[i].strStatName = "STR";
                    m_PerkSlots[i].Text_PerkDes.text = "DMG Up";
                }
                else if (iStatNum == 1)
                {
                    m_PerkSlots[i].strStatName = "CON";
                    m_PerkSlots[i].Text_PerkDes.text = "HP UP";
                }
                else if (iStatNum == 2)
                {
                    m_PerkSlots[i].strStatName = "DEX";
                    m_PerkSlots[i].Text_PerkDes.text = "SPD UP";
                }
                else if (iStatNum == 3)
                {
                    m_PerkSlots[i].strStatName = "INT";
                    m_PerkSlots[i].Text_PerkDes.text = "Increase\nSword";
                }
                else if (iStatNum == 4)
                {
                    m_PerkSlots[i].strStatName = "WIS";
                    m_PerkSlots[i].Text_PerkDes.text = "MP UP";
                }

                // A count of 1 has an 80 percent chance; otherwise a second roll gives 2 at 16
                // percent overall and 3 at 4 percent.
                if (Random.Range(0, 100) < 80)
                {
                    m_PerkSlots[i].iStatUpCount = 1;
                }
                else if (Random.Range(0, 100) < 80)
                {
                    m_PerkSlots[i].iStatUpCount = 2;
                }
                else
                {
                    m_PerkSlots[i].iStatUpCount = 3;
                }

                // Avoids repeating the slot before: STR +1 after STR +1 becomes STR +2.
                if (i > 0 &&m_PerkSlots[i].strStatName == m_PerkSlots[i - 1].strStatName && m_PerkSlots[i].iStatUpCount == m_PerkSlots[i - 1].iStatUpCount)
                {
                    m_PerkSlots[i].iStatUpCount += 1;
                }

                // Checks two slots back, then the slot before again: DEX +1, DEX +2, DEX +1 turns
                // the last slot into +2, then +3.
                if (i > 1 && m_PerkSlots[i].strStatName == m_PerkSlots[i - 2].strStatName && m_PerkSlots[i].iStatUpCount == m_PerkSlots[i - 2].iStatUpCount)
                {
                    m_PerkSlots[i].iStatUpCount++;
                    if (m_PerkSlots[i].strStatName == m_PerkSlots[i - 1].strStatName && m_PerkSlots[i].iStatUpCount == m_PerkSlots[i - 1].iStatUpCount)
                    {
                        m_PerkSlots[i].iStatUpCount += 1;
                    }
                }


                m_PerkSlots[i].Text_PerkName.text = m_PerkSlots[i].strStatName + " +" + m_PerkSlots[i].iStatUpCount;
            }
            else
            {
                m_PerkSlots[i].m_PerkSword.SetActive(true);
                m_PerkSlots[i].iType = 2; // 검 획득
                // Each later check runs only if every earlier one failed. Sword 0 comes 25 percent
                // of the time, 1 about 18.8, 2 about 16.9, 3 about 11.8, 4 about 8.3, 5 about 5.8
                // and 6 about 4.1. Swords 7 to 13 share the remaining 9.5 percent, about 1.35
                // each.
                if (Random.Range(0, 100) < 25)
                {
                    m_PerkSlots[i].iSwordNum = 0;
                }
                else if (Random.Range(0, 100) < 25)
                {
                    m_PerkSlots[i].iSwordNum = 1;
                }
                else if (Random.Range(0, 100) < 30)
                {
                    m_PerkSlots[i].iSwordNum = 2;
                }
                else if (Random.Range(0, 100) < 30)
                {
                    m_PerkSlots[i].iSwordNum = 3;
                }
                else if (Random.Range(0, 100) < 30)
                {
                    m_PerkSlots[i].iSwordNum = 4;
                }
                else if (Random.Range(0, 100) < 30)
                {
                    m_PerkSlots[i].iSwordNum = 5;
                }
                else if (Random.Range(0, 100) < 30)
                {
                    m_PerkSlots[i].iSwordNum = 6;
                }
                else 
                {
                    m_PerkSlots[i].iSwordNum = Random.Range(7, 14);
                }

                // m_Swords and GameManager.m_SwordList both need at least 14 entries, since sword
                // numbers reach 13.
                for (int a = 0; a < m_PerkSlots[i].m_Swords.Length; a++)
                {
                    m_PerkSlots[i].m_Swords[a].gameObject.SetActive(false);
                }
                m_PerkSlots[i].m_Swords[m_PerkSlots[i].iSwordNum].gameObject.SetActive(true);

                // Reads the live sword entry, so an iAddedDMG raised by an earlier duplicate pick
                // shows here.
                m_PerkSlots[i].Text_PerkDes.text = "DMG +" + m_GameManager.m_SwordList[m_PerkSlots[i].iSwordNum].iAddedDMG + "\nMana " 
                    + m_GameManager.m_SwordList[m_PerkSlots[i].iSwordNum].iAddedMana + "\nvsElite x" + m_GameManager.m_SwordList[m_PerkSlots[i].iSwordNum].fEliteDmgMultiple;
            }
        }
    }
}

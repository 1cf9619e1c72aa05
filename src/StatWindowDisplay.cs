/*
 * Shows the player's owned swords each time the window is enabled. Every icon and count label is
 * hidden first, then each entry of GameManager.iPlayerOwnSwordGroup switches its icon on and bumps
 * its count.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatWindowDisplay : MonoBehaviour
{
    public GameManager m_GameManager;
    public GameObject[] m_Swords;
    public Text[] m_SwordCountText;
    public int[] iSwordCounts;

    private void Awake()
    {
        m_GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    private void OnEnable()
    {
        for (int i = 0; i < m_Swords.Length; i++)
        {
            m_Swords[i].SetActive(false);
            m_SwordCountText[i].gameObject.SetActive(false);
        }

        DisplaySwordRoot();
    }

    void DisplaySwordRoot()
    {
        for (int i = 0; i < iSwordCounts.Length; i++)
        {
            iSwordCounts[i] = 0;
        }
        // Entries are indices into all three arrays, and repeats add up: the group [2, 0, 2] shows
        // sword 2 with "2" and sword 0 with "1". Counts are zeroed first so reopening does not
        // stack them.
        for (int i = 0; i < m_GameManager.iPlayerOwnSwordGroup.Count; i++)
        {
            m_Swords[m_GameManager.iPlayerOwnSwordGroup[i]].SetActive(true);
            iSwordCounts[m_GameManager.iPlayerOwnSwordGroup[i]]++;
            m_SwordCountText[m_GameManager.iPlayerOwnSwordGroup[i]].gameObject.SetActive(true);
            m_SwordCountText[m_GameManager.iPlayerOwnSwordGroup[i]].text = iSwordCounts[m_GameManager.iPlayerOwnSwordGroup[i]] + string.Empty;
        }
    }
}

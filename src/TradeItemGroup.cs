/*
 * Displays one item in a trade with a trader and fixes its price. Awake starts StartOn, which
 * after 0.02 seconds prices the item in GetItemInfo, fills the name, price and image in
 * RefreshItemInfo, and starts the bobbing done in Update. On the buy side the item comes from the
 * player's pocket list according to iBuySideOrder; otherwise m_UnitItem must already be set. The
 * price is rolled only while iRealPrice is 0, so a repeat call keeps it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TradeItemGroup : MonoBehaviour
{
    /// <summary>
    /// The trader: its pocket list drives the duplicate check, its iClass picks the price band, and
    /// its m_GameManager leads to the player.
    /// </summary>
    public PlayerUnit m_ProtoCivilUnit;

    public Text Text_ItemName;
    public Text Text_Price;
    public Image IMG_Item;

    public UnitItem m_UnitItem;

    public bool bIsBuySide;
    public int iBuySideOrder; // 0 : first, 1 : second

    /// <summary>
    /// Zero means not yet priced.
    /// </summary>
    public int iRealPrice;

    private Vector3 currVec;
    private int iFrame;

    private bool bStart;

    private void Awake()
    {
        bStart = false;
        StartCoroutine(StartOn());
    }

    bool IsThisAlreadyHaveItem(UnitItem m_UnitItem) // 상인들은 같은 종류의 아이템을 여러개 가지고 다님. 상인이 가진 아이템 아이디 배열을 순회하면서 값을 통해 비교.
    {
        bool btemp = false;
        // Matches on iNum rather than on the same object; an empty pocket returns false.
        for (int i = 0; i < m_ProtoCivilUnit.m_PocketItemList.Count; i++)
        {
            if (m_ProtoCivilUnit.m_PocketItemList[i].iNum == m_UnitItem.iNum)
            {
                btemp = true;
                break;
            }
        }
        return btemp;
    }

    public void GetItemInfo() // 이 그룹 오브젝트가 판매자인지 구매자인지 정하고, 그에 따라 가격을 책정한다.
    {

        // Order 0 takes the first pocket item if there is one, and order 1 takes the second only
        // when the pocket holds exactly two. Any other case leaves the item null, so nothing is
        // priced or shown.
        if (m_UnitItem == null && bIsBuySide)
        {
            if (iBuySideOrder == 0)
            {
                if (m_ProtoCivilUnit.m_GameManager.m_PlayerUnit.m_PocketItemList.Count > 0)
                {
                    m_UnitItem = m_ProtoCivilUnit.m_GameManager.m_PlayerUnit.m_PocketItemList[0];
                }
            }
            else
            {
                if (m_ProtoCivilUnit.m_GameManager.m_PlayerUnit.m_PocketItemList.Count == 1)
                {
                    m_UnitItem = null;
                }
                if (m_ProtoCivilUnit.m_GameManager.m_PlayerUnit.m_PocketItemList.Count == 2)
                {
                    m_UnitItem = m_ProtoCivilUnit.m_GameManager.m_PlayerUnit.m_PocketItemList[1];
                }

            }
        }

        if (m_UnitItem != null)
        {
            if (bIsBuySide)
            {
                // Both orders price alike. A trader who already holds an item with the same iNum
                // pays 30 to 50 percent of iBasicPrice; otherwise 100 to 150 percent, or 80 to 120
                // when iClass is 5. A basic 100 at a roll of 0.42 gives 42, since the int cast
                // drops fractions.
                if (iBuySideOrder == 0)
                {
                    if (IsThisAlreadyHaveItem(m_UnitItem))
                    {
                        if (iRealPrice == 0)
                        {
                            // A product below 1, such as basic 1 times 0.3, leaves iRealPrice at
                            // 0, so the next call rolls again.
                            iRealPrice = (int)(m_UnitItem.iBasicPrice * Random.Range(0.3f, 0.5f));
                        }
                    }
                    else
                    {
                        if (iRealPrice == 0)
                        {
                            if (m_ProtoCivilUnit.iClass != 5)
                            {
                                iRealPrice = (int)(m_UnitItem.iBasicPrice * Random.Range(1f, 1.5f));
                            }
                            else
                            {
                                iRealPrice = (int)(m_UnitItem.iBasicPrice * Random.Range(0.8f, 1.2f));
                            }
                        }
                    }
                }
                else
                {
                    if (IsThisAlreadyHaveItem(m_UnitItem))
                    {
                        if (iRealPrice == 0)
                        {
                            iRealPrice = (int)(m_UnitItem.iBasicPrice * Random.Range(0.3f, 0.5f));
                        }
                    }
                    else
                    {
                        if (iRealPrice == 0)
                        {
                            if (m_ProtoCivilUnit.iClass != 5)
                            {
                                iRealPrice = (int)(m_UnitItem.iBasicPrice * Random.Range(1f, 1.5f));
                            }
                            else
                            {
                                iRealPrice = (int)(m_UnitItem.iBasicPrice * Random.Range(0.8f, 1.2f));
                            }
                        }
                    }
                }
            }
            else
            {
                // Selling: class 5 asks 40 to 80 percent with a 10 percent chance and 90 to 130
                // otherwise, while other classes ask 110 to 140. A basic 200 at a roll of 1.25
                // gives 250.
                if (iRealPrice == 0)
                {
                    if (m_ProtoCivilUnit.iClass == 5)
                    {
                        if (Random.Range(0, 100) < 10)
                        {
                            iRealPrice = (int)(m_UnitItem.iBasicPrice * Random.Range(0.4f, 0.8f));
                        }
                        else
                        {
                            iRealPrice = (int)(m_UnitItem.iBasicPrice * Random.Range(0.9f, 1.3f));
                        }
                    }
                    else
                    {
                        iRealPrice = (int)(m_UnitItem.iBasicPrice * Random.Range(1.1f, 1.4f));
                    }
                }
            }
        }
    }

    public void RefreshItemInfo()
    {
        if (m_UnitItem != null)
        {
            Text_ItemName.text = m_UnitItem.strName;
            Text_Price.text = iRealPrice + string.Empty;
            // The value 99 selects a standalone sprite by strIMGName at full size. Any other value
            // indexes the sliced skill-icons sheet at half size and must be below that sheet's
            // sprite count.
            if (m_UnitItem.iSkillImgNum == 99)
            {
                IMG_Item.sprite = (Sprite)Resources.Load("Image/Item/" + m_UnitItem.strIMGName, typeof(Sprite));
                IMG_Item.rectTransform.sizeDelta = new Vector2(1f, 1f);
            }
            else
            {
                IMG_Item.sprite = Resources.LoadAll<Sprite>("Image/Item/80Skills/skill-icons")[m_UnitItem.iSkillImgNum];
                IMG_Item.rectTransform.sizeDelta = new Vector2(0.5f, 0.5f);
            }
        }
    }

    IEnumerator StartOn()
    {
        // Fields assigned in the same frame right after instantiation are in place before pricing
        // runs.
        yield return new WaitForSeconds(0.02f);
        bStart = true;
        GetItemInfo();
        RefreshItemInfo();
    }

    // Update is called once per frame
    void Update()
    {
        if (bStart)
        {
            currVec = this.transform.localPosition;
            // Adds sin(iFrame × 0.05) × 0.005 to local Y every frame, so the offset accumulates:
            // it rises about 0.2 units over roughly 63 frames and returns over the next 63. Steps
            // count frames, not time, so the speed follows the frame rate.
            currVec.y = currVec.y + Mathf.Sin(iFrame * 0.05f) * 0.5f * 0.01f;
            iFrame++;
            transform.localPosition = new Vector3(currVec.x, currVec.y, currVec.z);
        }

    }
}

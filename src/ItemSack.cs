/*
 * Pickup sack that either pays gold or puts an item into the player's pocket when a collider
 * tagged PlayerBody enters it. Awake picks the content: 30% of sacks get a number from 30 to 34,
 * and the rest copy the iNum of a random m_ItemList entry. Numbers from 30 to 34 pay gold. Any
 * other number is looked up in m_ItemList and added while the pocket holds fewer than two items.
 */
using UnityEngine;
using System.Collections;

public class ItemSack : MonoBehaviour {

    public int iItemNum;
    GameManager m_GameManager;

    void Awake()
    {
        // Needs a GameManager on this object or a parent, and m_ItemList must be non-empty for the
        // item pick.
        m_GameManager = GetComponentInParent<GameManager>();
        if (Random.Range(0, 100) < 30)
        {
            iItemNum = Random.Range(30, 35);
        }
        else
            iItemNum = m_GameManager.m_ItemList[Random.Range(0, m_GameManager.m_ItemList.Count)].iNum;
    }
    IEnumerator Init()
    {
        yield return new WaitForSeconds(0.01f);
    }

    void OnTriggerEnter(Collider Coll)
    {
        if (Coll.CompareTag("PlayerBody"))
        {
            BGMManager.Instance.SoundPlay(8);
            if (iItemNum >= 30 && iItemNum < 35)
            {
                // Each tier makes a fresh roll, so the chances chain. 65% pay 20–29 gold,
                // 0.35×0.65 ≈ 22.8% pay 40–59, 0.35²×0.65 ≈ 8% pay 80–119, and 0.35³ ≈ 4.3% pay
                // 200–399.
                if (Random.Range(0, 100) < 65)
                {
                    int tempGold = Random.Range(20, 30);
                    m_GameManager.m_PlayerUnit.PlayerGetGold(tempGold);
                    if(BGMManager.bIsKorean)
                        m_GameManager.DisplayMSG(" 골드 +" + tempGold);
                    else
                        m_GameManager.DisplayMSG(" Gold +" + tempGold);
                    Destroy(gameObject, 0.1f);
                }
                else if (Random.Range(0, 100) < 65)
                {
                    int tempGold = Random.Range(40, 60);
                    m_GameManager.m_PlayerUnit.PlayerGetGold(tempGold);
                    if (BGMManager.bIsKorean)
                        m_GameManager.DisplayMSG(" 골드 +" + tempGold);
                    else
                        m_GameManager.DisplayMSG(" Gold +" + tempGold);
                    Destroy(gameObject, 0.1f);
                }
                else if (Random.Range(0, 100) < 65)
                {
                    int tempGold = Random.Range(80, 120);
                    m_GameManager.m_PlayerUnit.PlayerGetGold(tempGold);
                    if (BGMManager.bIsKorean)
                        m_GameManager.DisplayMSG(" 골드 +" + tempGold);
                    else
                        m_GameManager.DisplayMSG(" Gold +" + tempGold);
                    Destroy(gameObject, 0.1f);
                }
                else
                {
                    int tempGold = Random.Range(200, 400);
                    m_GameManager.m_PlayerUnit.PlayerGetGold(tempGold);
                    if (BGMManager.bIsKorean)
                        m_GameManager.DisplayMSG(" 골드 +" + tempGold);
                    else
                        m_GameManager.DisplayMSG(" Gold +" + tempGold);
                    Destroy(gameObject, 0.1f);
                }

            }
            else
            {
                if(iItemNum == 34)
                {
                    if(Random.Range(0, 100) < 70)
                    {
                        iItemNum = 33;
                    }
                }



                // Capacity is read from the entering collider's PlayerUnit, while the item is
                // added to the GameManager's m_PlayerUnit.
                if (Coll.GetComponentInParent<PlayerUnit>().m_PocketItemList.Count < 2)
                {
                    int iItemIndex = 0;
                    // Searches by iNum. If nothing matches, the index stays 0 and the first list
                    // entry is given.
                    for (int i = 0; i < m_GameManager.m_ItemList.Count; i++)
                    {
                        if (m_GameManager.m_ItemList[i].iNum == iItemNum)
                        {
                            iItemIndex = i;
                            break;
                        }
                    }
                    m_GameManager.m_PlayerUnit.m_PocketItemList.Add(m_GameManager.m_ItemList[iItemIndex]);
                    m_GameManager.m_PlayerUnit.ProcessItemSlotInfo();

                    if (BGMManager.bIsKorean)
                        m_GameManager.DisplayMSG("획득: " + m_GameManager.m_ItemList[iItemIndex].strName);
                    else
                        m_GameManager.DisplayMSG("You Got a " + m_GameManager.m_ItemList[iItemIndex].strName);
                    Destroy(gameObject, 0.1f);
                }
                else
                {
                    // With two items held the sack is not destroyed, so it can be picked up once
                    // the pocket has room.
                    if (BGMManager.bIsKorean)
                        m_GameManager.DisplayMSG("인벤토리가 꽉참");
                    else
                        m_GameManager.DisplayMSG("Inventory is Full");
                }
            }
        }
    }



}

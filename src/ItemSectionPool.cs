/*
 * Builds and manages the section cards in the section popup. Init creates one card under the
 * popup's grid for each level-1 section level not already built on any floor, then sorts the cards
 * by price. Tab changes, availability counts and purchases all work on this stored list: each call
 * filters it, sorts the result by GetMoney and lays it out with RePosition. Cards call back for
 * the free size, the HQ list and purchases, which the pool forwards to GuiPopupSection.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ItemSectionPool : MonoBehaviour 
{
    private List<ItemSection> m_ListSectionObjects;
    private GuiPopupSection m_GuiPopupSection;
	private UIGrid m_UIGrid;
    /// <summary>
    /// Prefab cached in InitPoolItemSection. UpdatePoolItemSection relies on it, so Init must run
    /// first.
    /// </summary>
    private GameObject res = null;
    
    public void Init(GuiPopupSection guiPopupSection, UIGrid uIGrid)
    {
        m_GuiPopupSection = guiPopupSection;
        m_UIGrid = uIGrid;
        // Created before InitPoolItemSection, which fills it.
        m_ListSectionObjects = new List<ItemSection>();
        InitPoolItemSection();
    }

    // 아이템 섹션을 구성 -> Load섹션 1레벨 데이터 
	private void InitPoolItemSection()
    {
        if (null == res)
            res = Resources.Load<GameObject>("[Prefabs]/[Gui]/ItemSection");
        foreach (SECTION_TYPE item in MonoSingleton<WorldManager>.instance.m_DataManager.m_SectionTable.GetAllSectionType())
        {
            List<SectionLevelData> resultData = MonoSingleton<WorldManager>.instance.m_DataManager.m_SectionLevelTable.GetListSectionType(item, 1);
            // resultData is trimmed in place, so built sections get no card.
            CheckSection(item, ref resultData);
            CreateItemSection(item, resultData);
        }

        m_ListSectionObjects.Sort(SortSectionObject);
    }

    // 이미 지은 섹션은 Section List(Level1)에서 뺀다.
    private void CheckSection(SECTION_TYPE type, ref List<SectionLevelData> tempTableData)
    {
        int count = MonoSingleton<WorldManager>.instance.m_Player.GetDataFloorCount();
        // For every floor and each shop on it, removes the first level-1 entry with the same
        // numcode; entries with no match are kept.
        for (int i = 0; i < count; i++)
        {
            DataFloorShop getData = MonoSingleton<WorldManager>.instance.m_Player.GetDataFloorShop(i);
            for (int j = 0; j < getData.m_DataShopInfo.Length; j++)
            {
                int tempIndex = tempTableData.FindIndex((SectionLevelData data) =>
                {
                    return data.section_numcode == getData.m_DataShopInfo[j].section_numcode;
                });
                if (tempIndex >= 0)
                {
                    tempTableData.RemoveAt(tempIndex);
                }
            }
        }
    }

    public void UpdatePoolItemSection(SectionLevelData updateData)
    {
        // Adds one card for the given level data. It starts inactive, so it stays hidden until a
        // tab or availability check shows it.
        GameObject tempItemObject = GameObject.Instantiate(res);
        tempItemObject.transform.parent = m_UIGrid.transform;
        tempItemObject.transform.localScale = Vector3.one;
        tempItemObject.gameObject.SetActive(false);
        ItemSection tempItemSection = tempItemObject.AddComponent<ItemSection>();
        tempItemSection.Init(updateData, this);
        m_ListSectionObjects.Add(tempItemSection);
    }

    // 섹션 아이템을 생성 -> ItemSection(Pool)
    private void CreateItemSection(SECTION_TYPE type, List<SectionLevelData> resultData)
    {
        for (int i = 0; i < resultData.Count; i++)
        {
            // Loads the same prefab path as res, once per card.
            GameObject tempItemObject = GameObject.Instantiate(Resources.Load("[Prefabs]/[Gui]/ItemSection") as GameObject);
            tempItemObject.transform.parent = m_UIGrid.transform;
            tempItemObject.transform.localScale = Vector3.one;
            ItemSection tempItemSection = tempItemObject.AddComponent<ItemSection>();
            tempItemSection.Init(resultData[i], this);
            m_ListSectionObjects.Add(tempItemSection);
        }
    }

    public void UpdateTapSection(int tapNum)
    {
        List<ItemSection> tempList = new List<ItemSection>();
        // Maps tab numbers to section types: tab 11 selects type 10, and any other tab n selects n
        // + 11, so tab 0 gives 11.
        int tempTapNum = 10;
        if (tapNum == 11)
            tempTapNum = 10;
        else
            tempTapNum = tapNum + 11;

        for (int i = 0; i < m_ListSectionObjects.Count; i++)
        {
            // CheckSectionType also shows matching cards and hides the rest.
            if (m_ListSectionObjects[i].CheckSectionType(((SECTION_TYPE)tempTapNum)))
            {
                tempList.Add(m_ListSectionObjects[i]);
            }
        }

        tempList.Sort(SortSectionObject);
        for (int i = 0; i < tempList.Count; i++)
        {
            tempList[i].RePosition(i);
            // Cards without staff stay shown but disabled, and cards too large for the free size
            // are then disabled as well.
            tempList[i].CheckHQStaff(true);
            tempList[i].CheckIndexShopSize();
        }
    }

    /// <summary>
    /// Runs every availability check on each card, positions the visible ones by price and returns
    /// how many are visible.
    /// </summary>
    public int CanSectionIcon()
    {
        int count = 0;
        List<ItemSection> tempList = new List<ItemSection>();
        for (int i = 0; i < m_ListSectionObjects.Count; i++)
        {
            m_ListSectionObjects[i].CanSectionIcon();

            if (m_ListSectionObjects[i].GetActive())
            {
                tempList.Add(m_ListSectionObjects[i]);
                count++;
            }
        }

        tempList.Sort(SortSectionObject);
        for (int i = 0; i < tempList.Count; i++)
        {
            tempList[i].RePosition(i);
        }
        return count;
    }

    /// <summary>
    /// Runs the same checks as CanSectionIcon but without repositioning; only the count is
    /// returned.
    /// </summary>
    public int CanSectionNum()
    {
        int count = 0;
        for (int i = 0; i < m_ListSectionObjects.Count; i++)
        {
            m_ListSectionObjects[i].CanSectionIcon();

            if (m_ListSectionObjects[i].GetActive())
            {
                count++;
            }
        }
        Debug.Log("count == " + count);
        return count;
    }

    public void AllOffSection()
    {
        for (int i = 0; i < m_ListSectionObjects.Count; i++)
        {
            // Clearing the disabled flag lets later checks run on these cards again, since both
            // checks skip disabled cards.
            m_ListSectionObjects[i].SetActiveItem(false);
            m_ListSectionObjects[i].SetDisableItem(false);
        }
    }

    public void CloseGuiPopupSection()
    {
        m_GuiPopupSection.CloseGuiPopupSection();
    }

    public void SetCreateSection(SectionLevelData sectionLevelData, ItemSection itemSection)
    {
        // The popup is told first, then the card leaves the list, so later tab or count calls no
        // longer include it.
        m_GuiPopupSection.SetCreateSection(sectionLevelData);
        RemoveItemSection(itemSection);
    }

    public int GetCanSize()
    {
        return m_GuiPopupSection.GetCanSize();
    }

    public List<EmployeeData> GetHQList()
    {
        return m_GuiPopupSection.GetHQList();
    }

    public void RemoveItemSection(ItemSection itemSection)
    {
        // Matches by reference; a card that is not in the list leaves it unchanged.
        ItemSection tempObj = m_ListSectionObjects.Find((ItemSection temp) =>
        {
            return itemSection == temp;
        });
        if (null != tempObj)
        {
            m_ListSectionObjects.Remove(tempObj);
        }
    }

    public void AddItemSection(ItemSection itemSection)
    {
        // Skips cards already in the list so that none is counted twice.
        if (!m_ListSectionObjects.Contains(itemSection))
        {
            m_ListSectionObjects.Add(itemSection);
        }
    }

    /// <summary>
    /// Sorts ascending by price. List.Sort is not stable, so cards with equal prices may swap order
    /// between calls.
    /// </summary>
    private int SortSectionObject(ItemSection a, ItemSection b)
    {
        if (a.GetMoney() < b.GetMoney())
        {
            return -1;
        }
        else if (a.GetMoney() > b.GetMoney())
        {
            return 1;
        }
        return 0;
    }
}

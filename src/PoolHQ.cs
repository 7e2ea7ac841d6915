/*
 * Shows one ItemHQ row per HQ post that the HQ list table does not mark hidden; the rows are built
 * once in InitPoolItem and never added later. UpdateItem clears all rows through AllRelease and
 * then offers each HQ employee to every row through CheckEmployee. Switching the pool on runs that
 * refresh, and Fire clears the row holding a given employee code.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PoolHQ : PoolBase
{
	List<ItemHQ> m_ListHQObjects;
	
	public override void Init(GuiPopupStaff guiPopupStaff)
	{
		base.Init(guiPopupStaff);
	}
	public override void InitScrollView()
	{
		base.InitScrollView();
		
		m_ScrollView = GetComponent<UIScrollView>();
		m_Grid = m_ScrollView.transform.Find("Grid").GetComponent<UIGrid>();
	}

	public override void InitPoolItem()
	{
		base.InitPoolItem();

		m_ListHQObjects = new List<ItemHQ>();
		res = Resources.Load<GameObject>("[Prefabs]/[Gui]/ItemHQ");

		int[] hqListIds = MonoSingleton<WorldManager>.instance.m_DataManager.m_HQListTable.GetAllHQListID();
		
		for(int i = 0; i < hqListIds.Length; i++)
		{
			HQListData data;
			MonoSingleton<WorldManager>.instance.m_DataManager.m_HQListTable.GetTableData(hqListIds[i], out data);

			if(data.hide.Equals(false))
			{
				GameObject itemHQ = Instantiate(res);
				itemHQ.transform.parent = m_Grid.transform;
				itemHQ.transform.localScale = Vector3.one;
				ItemHQ item = itemHQ.AddComponent<ItemHQ>();
				m_ListHQObjects.Add(item);
				item.Init(this,data);
			}
		}
		UpdateScroll();
	}

	// 초기화
	public void SetInitItem()
	{}

	public override void UpdateItem()
	{
		AllRelease();
		for(int i = 0; i < m_GuiPopupStaff.m_ListHQ.Count; i++)
		{
			Employee(m_GuiPopupStaff.m_ListHQ[i]);
		}
	}

	public override void UpdateScroll()
	{
		base.UpdateScroll();
	}

	/// <summary>
	/// Switching the pool on rebuilds the rows from the current HQ list.
	/// </summary>
	public override void OnOffPool(bool b)
	{
		base.OnOffPool(b);
		if(b)
		{
			UpdateItem();
		}
	}

	public override void Employee(EmployeeData data)
	{
		UpdateItemHQ(data);
	}
	/// <summary>
	/// Matches rows by employee numcode; when no row matches, it logs an error instead of throwing.
	/// </summary>
	public override void Fire(EmployeeData data)
	{
		ItemHQ item = m_ListHQObjects.Find(temp => {
			EmployeeData employeeData = temp.GetEmployeeData();
			return employeeData.employee_numcode.Equals(data.employee_numcode);
			});

		if(null != item)
		{
			item.ReleaseEmployee();
			item.OnOffItem(false, false);
			UpdateScroll();
		}else{
			Debug.LogError("PoolHQ Fire Null Item");
		}
	}

	public void UpdateItemHQ(EmployeeData data)
	{
		for(int i = 0; i < m_ListHQObjects.Count; i++)
		{
			m_ListHQObjects[i].CheckEmployee(data);
		}
	}

	/// <summary>
	/// Switches every row off. Rows that the condition below selects get a lock flag when no HQ
	/// department manager belongs to the department the row needs; all other rows are switched off
	/// unlocked.
	/// </summary>
	public void AllRelease()
	{
		for(int i = m_ListHQObjects.Count - 1; i >= 0; i--)
		{
			if (( m_ListHQObjects[i].GetEmployeeData().employee_numcode == 0 && m_ListHQObjects[i].GetHQListEmployeeType() == EMPLOYEE_TYPE.DEPARTMENT_DIRECTOR || 
				  m_ListHQObjects[i].GetHQListEmployeeType() == EMPLOYEE_TYPE.DEPARTMENT_SENIOR_DIRECTOR) )
			{
				// The post is passed isLock = true when no HQ department manager covers the
				// department it needs.
				bool isLock = true;

				for(int j = 0; j < m_GuiPopupStaff.m_ListHQ.Count; j++)
				{
					if(m_GuiPopupStaff.m_ListHQ[j].employee_duty == EMPLOYEE_TYPE.DEPARTMENT_MANAGER)
					{
						if(m_ListHQObjects[i].GetNeeedDepartMentType() == m_GuiPopupStaff.m_ListHQ[j].employee_department)
						{
							isLock = false;
							break;
						}
					}
				}

				m_ListHQObjects[i].OnOffItem(false, isLock);
			}
			else
				m_ListHQObjects[i].OnOffItem(false, false);
		}
	}
}

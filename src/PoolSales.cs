/*
 * Shows sales staff as ItemSales rows spread over two grids, one for used staff and one for the
 * rest. Rows are recycled: Fire and AllReleaseItemSales hide a row and move it to
 * m_ListRemoveSalesObjects, and CreateItemSales takes rows from there before it instantiates new
 * ones. UpdateItem rebuilds all rows from GuiPopupStaff's sales list, and ChangeScrollView moves a
 * row between the grids.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PoolSales : PoolBase
{
	List<ItemSales> m_ListSalesObjects;
	/// <summary>
	/// Hidden rows kept for reuse by CreateItemSales.
	/// </summary>
	List<ItemSales> m_ListRemoveSalesObjects;
	
	UIScrollView m_UsedScrollView;
	UIGrid m_UsedGrid;

	public override void Init(GuiPopupStaff guiPopupStaff)
	{
		base.Init(guiPopupStaff);
	}

	/// <summary>
	/// Does not call the base; both views are found as named children, and m_ScrollView and m_Grid
	/// hold the list for staff not marked used.
	/// </summary>
	public override void InitScrollView()
	{
		m_ScrollView = transform.Find("ScrollSaleView").GetComponent<UIScrollView>();
		m_Grid = m_ScrollView.transform.Find("Grid").GetComponent<UIGrid>();

		m_UsedScrollView = transform.Find("ScrollUsedSaleView").GetComponent<UIScrollView>();
		m_UsedGrid = m_UsedScrollView.transform.Find("Grid").GetComponent<UIGrid>();
	}

	public override void InitPoolItem()
	{
		base.InitPoolItem();

		m_ListSalesObjects = new List<ItemSales>();
		m_ListRemoveSalesObjects = new List<ItemSales>();
		res = Resources.Load<GameObject>("[Prefabs]/[Gui]/ItemSales");
	}
	
	public override void UpdateItem()
	{
		AllReleaseItemSales();
		List<DataStaff> list = m_GuiPopupStaff.GetListSales();
		for(int i = 0; i < list.Count; i++)
		{
			Employee(list[i]);
		}
	}

	/// <summary>
	/// Repositions both grids but, unlike the base, leaves the scroll view positions unchanged.
	/// </summary>
	public override void UpdateScroll()
	{
		m_Grid.Reposition();
		m_UsedGrid.Reposition();
	}

	/// <summary>
	/// Toggles both grids and, when switching on, refreshes every shown row.
	/// </summary>
	public override void OnOffPool(bool b)
	{
		base.OnOffPool(b);
		m_UsedGrid.gameObject.SetActive(b);
		if(b)
		{
			for(int i = 0; i < m_ListSalesObjects.Count; i++)
			{
				m_ListSalesObjects[i].UpdateItem();    
			}
		}
	}

	public override void Employee(DataStaff data)
	{
		CreateItemSales(data);
	}

	public override void Fire(EmployeeData data)
	{
		ItemSales item = m_ListSalesObjects.Find(temp => {
			EmployeeData employeeData = temp.GetEmployeeData();
			return employeeData.employee_numcode.Equals(data.employee_numcode);
			});

		if(null != item)
		{
			item.OnOffItem(false);
			m_ListRemoveSalesObjects.Add(item);
			m_ListSalesObjects.Remove(item);
			UpdateScroll();
		}else{
			Debug.LogError("PoolHQ Fire Null Item");
		}
	}

	/// <summary>
	/// Matches by staff code and, unlike the other overload, does not reposition the grids.
	/// </summary>
	public override void Fire(DataStaff data)
	{
		ItemSales item = m_ListSalesObjects.Find(temp => { return temp.GetDataStaff().GetStaffCode().Equals(data.GetStaffCode()); });

		if(null != item)
		{
			item.OnOffItem(false);
			m_ListRemoveSalesObjects.Add(item);
			m_ListSalesObjects.Remove(item);
		}else{
			Debug.LogWarning("PoolHQ Fire Null Item");
		}
	}

	void CreateItemSales(DataStaff data)
	{
		ItemSales item = null;
		// A reused row keeps the grid it was already under; only newly instantiated rows are
		// placed by GetUsed.
		if(m_ListRemoveSalesObjects.Count > 0)
		{
			item = m_ListRemoveSalesObjects[0];
			item.OnOffItem(true);
			m_ListSalesObjects.Add(item);
			m_ListRemoveSalesObjects.Remove(item);
		}else{
			GameObject itemSales = Instantiate(res);
			if(data.GetUsed())
			{
				itemSales.transform.parent = m_UsedGrid.transform;
			}else
			{
				itemSales.transform.parent = m_Grid.transform;
			}
			itemSales.transform.localScale = Vector3.one;
			item = itemSales.AddComponent<ItemSales>();
			item.OnOffItem(true);
			m_ListSalesObjects.Add(item);
		}
		item.Init(data, this);
		item.UpdateItem();
	}

	/// <summary>
	/// Moves a row under the grid that matches the staff's used flag and resets its scale.
	/// </summary>
	public void ChangeScrollView(Transform tf, DataStaff data)
	{
		if(data.GetUsed())
		{
			tf.parent = m_UsedGrid.transform;
		}else
		{
			tf.parent = m_Grid.transform;
		}
		tf.localScale = Vector3.one;
		tf.gameObject.SetActive(false);
		tf.gameObject.SetActive(true);
	}

	/// <summary>
	/// Afterwards every former row is inactive in m_ListRemoveSalesObjects, and m_ListSalesObjects
	/// is empty.
	/// </summary>
	void AllReleaseItemSales()
	{
		for(int i = 0; i < m_ListSalesObjects.Count; i++)
		{
			m_ListSalesObjects[i].OnOffItem(false);
			m_ListRemoveSalesObjects.Add(m_ListSalesObjects[i]);
		}
		
		for(int i = 0; i < m_ListSalesObjects.Count; i++)
		{
			m_ListSalesObjects.Remove(m_ListSalesObjects[i]);
		}
		m_ListSalesObjects.Clear();
	}

	/// <summary>
	/// Same check as the base GetIsActive, reading only the grid for staff not marked used.
	/// </summary>
	public bool GetActive()
	{
		return m_Grid.gameObject.activeSelf;
	}
}

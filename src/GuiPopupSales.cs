/*
 * Shows a pop-up listing the unused sales staff of one rank so that one can be assigned to a
 * floor. Init caches child transforms, wires buttons, finds the scroll view and grid, and
 * pre-creates a pool of 20 ItemSaleStaff rows under the grid, all hidden. OpenGuiPopupSales hides
 * the pool and stores the floor index. It sets the title and starts a coroutine that filters and
 * sorts the staff and then fills one pooled row per frame, growing the pool when it runs out.
 * EmploySales closes the pop-up and gives the chosen staff to the player for the stored floor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiPopupSales : MonoBehaviour 
{
	private enum LABEL_NAME
	{
		TITLE,
	}
	
	private readonly string ROOT = "Anchor_Center/Window/";
	/// <summary>
	/// Number of rows created up front; CreateItem adds more rows when a list is longer than the
	/// pool.
	/// </summary>
	private readonly int MAX_POOL = 20;
	
	private Transform myTF, m_EmptySprite, m_BtnEmployee;
	private GuiManager_Game m_GuiManager_Game;
	
	private Dictionary<LABEL_NAME, UILabel> m_DicLabels;
	private List<ItemSaleStaff> m_ListItemSaleStaff;
	
	/// <summary>
	/// Next pool slot to fill; ReleaseItemSaleStaff resets it to 0.
	/// </summary>
	private int m_ListIndex;
	/// <summary>
	/// Floor chosen in OpenGuiPopupSales and used by EmploySales.
	/// </summary>
	private int m_SelIndexFloor;
	
	private GameObject res;
	
	private UIScrollView m_ScrollView;
	private UIGrid m_Grid;
	
	public void Init(GuiManager_Game guiGame)
	{
		myTF = GetComponent<Transform>();
		
		// Both transforms are cached before InitUI, because InitBtnSection attaches a listener to
		// m_BtnEmployee.
		m_EmptySprite = myTF.Find(ROOT+"Back/SpriteEmpty");
		m_BtnEmployee = myTF.Find(ROOT+"Back/BtnEmployee");
		
		m_GuiManager_Game = guiGame;
		
		m_ListIndex = 0;
		
		InitUI();
		InitButtonEvent();
		// The scroll view must be found before InitItemSaleStaff, which parents each pooled row to
		// m_Grid.
		InitScrollView();
		
		InitItemSaleStaff();
		
		OnOffGuiPopupSales(false);
	}
	
	private void InitUI()
	{
		InitLabelSection();
		InitBtnSection();
	}
	
	private void InitLabelSection()
	{
		m_DicLabels = new Dictionary<LABEL_NAME, UILabel>();
		m_DicLabels.Add(LABEL_NAME.TITLE, myTF.Find(ROOT+"LabelSection/L_Title").GetComponent<UILabel>());
	}
	
	private void InitBtnSection()
	{
		myTF.Find("Anchor_Center/Window/BtnSection/BtnClose").gameObject.AddComponent<UIEventListener>().onClick = OnClickClose;
		myTF.Find("Anchor_Center/Background").gameObject.AddComponent<UIEventListener>().onClick = OnClickClose;
		
		m_BtnEmployee.gameObject.AddComponent<UIEventListener>().onClick = OnClickEmployee;
	}
		
	private void InitButtonEvent()
	{
	}
	
	private void InitItemSaleStaff()
	{
		m_ListItemSaleStaff = new List<ItemSaleStaff>();
		
		res = Resources.Load<GameObject>("[Prefabs]/[Gui]/ItemSalesStaff");

		if(m_ListItemSaleStaff.Count <= 0)
		{
			for (int i = 0; i < MAX_POOL; i++) 
			{
				GameObject go = Instantiate(res);
				go.transform.parent = m_Grid.transform;
				// Resetting the scale to one after reparenting keeps each row at its prefab size
				// under the grid.
				go.transform.localScale = Vector3.one;
				
				ItemSaleStaff saleStaff = go.AddComponent<ItemSaleStaff>();
				m_ListItemSaleStaff.Add(saleStaff);
				saleStaff.Init(this);
				saleStaff.OnOffItem(false);
			}
		}
	}
	
	private void InitScrollView()
	{
		m_ScrollView = myTF.Find(ROOT+"ScrollSection/ScrollSaleView").GetComponent<UIScrollView>();
		m_Grid = m_ScrollView.transform.Find("Grid").GetComponent<UIGrid>();
	}

#region Public Method
	public GuiManager_Game GetGuiManager_Game()
	{
		return m_GuiManager_Game;
	}
	
#endregion Public Method
	
#region Private Method
	
	/// <summary>
	/// Title for the four sales ranks. Any other button name leaves the title empty. Text comes
	/// from Str.Get.
	/// </summary>
	private void SetLabel(Section.BTN_NAME name)
	{
		string tempStr = string.Empty;
		
		switch(name)
		{
		case Section.BTN_NAME.SALE_STAFF:
			tempStr = MonoSingleton<Str>.instance.Get("DUTY_NAME_SALES STAFF");
			break;
		case Section.BTN_NAME.SN_SALE_STAFF:
			tempStr = MonoSingleton<Str>.instance.Get("DUTY_NAME_SENIOR SALES STAFF");
			break;
		case Section.BTN_NAME.SALE_MANAGER:
			tempStr = MonoSingleton<Str>.instance.Get("DUTY_NAME_SALES MANAGER");
			break;
		case Section.BTN_NAME.SN_SALE_MANAGER:
			tempStr = MonoSingleton<Str>.instance.Get("DUTY_NAME_SENIOR SALES MANAGER");
			break;
		}
		
		m_DicLabels[LABEL_NAME.TITLE].text = tempStr;
	}
	
#endregion Private Method
	
#region Public Method
	
	public void OpenGuiPopupSales(int indexFloor, Section.BTN_NAME name)
	{
		MonoSingleton<WorldManager>.instance.PushBackFunc(OnClickClose);
		ReleaseItemSaleStaff();
		
		m_SelIndexFloor = indexFloor;
		SetLabel(name);
		
		// StopAllCoroutines in ReleaseItemSaleStaff cancels it; items appear one per frame.
		StartCoroutine("CreateItemSaleStaff", name);
		OnOffGuiPopupSales(true);
		
		// Runs again now that the pop-up is shown; CreateItem also repositions after each item.
		UpdateScroll();
	}
	
	/// <summary>
	/// Opening stops the game camera and closing resets it. Closing also pops the back handler
	/// pushed in OpenGuiPopupSales.
	/// </summary>
	public void OnOffGuiPopupSales(bool b)	
	{
		if(b)
		{
			m_GuiManager_Game.m_Game.StopGameCamera(true);
		}
		else
		{
			m_GuiManager_Game.m_Game.ResetCamera();
		}
		
		NGUITools.SetActiveChildren(gameObject, b);
		
		if(b)
		{
			MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.POPUP);
		}
		
		if(!b)
		{
			MonoSingleton<WorldManager>.instance.PopBackFunc();
		}
	}
	
	/// <summary>
	/// The empty sprite and the employee button appear together only when no staff match.
	/// </summary>
	private void OnOffEmpty(bool b)
	{
		m_EmptySprite.gameObject.SetActive(b);
		m_BtnEmployee.gameObject.SetActive(b);
	}
#endregion Public Method
	
#region ButtonMethod
	public void OnClickClose(GameObject obj)	
	{
		MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.TOUCH);
		Util.DirOnClickUI(obj, 0.3f);
		ReleaseItemSaleStaff();
		OnOffGuiPopupSales(false);
	}
	
	public void OnClickEmployee(GameObject obj)
	{
		OnOffGuiPopupSales(false);
		// Hides this pop-up and hands over to the bottom bar's employee handler, passing null as
		// the clicked object.
		m_GuiManager_Game.m_GuiGameBottom.OnClickEmployee(null);
	}
	
	private void UpdateScroll()
	{
		m_Grid.Reposition();
		m_ScrollView.ResetPosition();
	}
#endregion ButtonMethod
	
	private IEnumerator CreateItemSaleStaff(Section.BTN_NAME name)
	{
		List<DataStaff> listSales = m_GuiManager_Game.m_GuiGameBottom.GetGuiPopupStaff().GetListSales();
		List<DataStaff> listCreate = new List<DataStaff>();
		
		for (int i = 0; i < listSales.Count; i++) 
		{
			// Skips staff already in use, then keeps only the type that matches the button. For
			// example, SN_SALE_STAFF keeps only SENIOR_SALES_STAFF.
			if(listSales[i].GetUsed())
				continue;
			
			EMPLOYEE_TYPE type = MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetEmployeeType(listSales[i].GetStaffCode());
			
			if(Section.BTN_NAME.SALE_STAFF == name)
			{
				if(EMPLOYEE_TYPE.SALES_STAFF == type)
				{
					listCreate.Add(listSales[i]);
				}
			}
			else if(Section.BTN_NAME.SN_SALE_STAFF == name)
			{
				if(EMPLOYEE_TYPE.SENIOR_SALES_STAFF == type)
				{
					listCreate.Add(listSales[i]);
				}
			}
			else if(Section.BTN_NAME.SALE_MANAGER == name)
			{
				if(EMPLOYEE_TYPE.SALES_MANAGER == type)
				{
					listCreate.Add(listSales[i]);
				}
			}
			else if(Section.BTN_NAME.SN_SALE_MANAGER == name)
			{
				if(EMPLOYEE_TYPE.SENIOR_SALES_MANAGER == type)
				{
					listCreate.Add(listSales[i]);
				}
			}
		}
		
		OnOffEmpty(listCreate.Count <= 0);
		
		if(listCreate.Count > 1)
		{
			// Sorting is skipped for zero or one entry, where order cannot change.
			listCreate.Sort(SortDataStaff);
		}
		
		for (int i = 0; i < listCreate.Count; i++) 
		{
			// Waits for each CreateItem, which yields one frame, so rows appear one per frame.
			yield return StartCoroutine("CreateItem", listCreate[i]);
		}
	}
	
	/// <summary>
	/// Sorts by employee value, highest first. With values 3 and 5, a=3 and b=5 returns 1, so b
	/// comes first. Equal values return 0, and List.Sort does not keep their original order.
	/// </summary>
	private int SortDataStaff(DataStaff a, DataStaff b)
	{
		float aValue = MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetEmployeeValue(a.GetStaffCode());
		float bValue = MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetEmployeeValue(b.GetStaffCode());
		
		if(aValue > bValue)
		{
			return -1;
		}
		else if(aValue < bValue)
		{
			return 1;
		}
		
		return 0;
	}
	
	private IEnumerator CreateItem(DataStaff data)
	{
		ItemSaleStaff tempItem = null;
			
		// With 22 matches, slots 0 to 19 are reused and two rows are created. The pool then holds
		// 22 rows for later openings.
		if(m_ListItemSaleStaff.Count > m_ListIndex)
		{
			tempItem = m_ListItemSaleStaff[m_ListIndex++];
		}
		else
		{
			// New items are added to the pool and m_ListIndex is advanced past them, so this
			// branch is only reached after the pool is used up.
			GameObject go = Instantiate(res);
			go.transform.parent = m_Grid.transform;
			go.transform.localScale = Vector3.one;
			tempItem = go.AddComponent<ItemSaleStaff>();
			m_ListItemSaleStaff.Add(tempItem);
			m_ListIndex++;
			tempItem.Init(this);
		}

		tempItem.OnOffItem(true);
		tempItem.UpdateItem(data);
		
		UpdateScroll();
		yield return null;
	}
	
	private void ReleaseItemSaleStaff()
	{
		// Stops pending fills first so no coroutine shows a row after the loop hides it; the index
		// reset makes the next fill start at slot 0.
		StopAllCoroutines();
		m_ListIndex = 0;
		
		for (int i = 0; i < m_ListItemSaleStaff.Count; i++) {
			m_ListItemSaleStaff[i].OnOffItem(false);
		}
	}
	
	public void EmploySales(DataStaff data)
	{
		// Closing before adding the staff also pops the back handler and resets the camera.
		OnOffGuiPopupSales(false);
		MonoSingleton<WorldManager>.instance.m_Player.AddDataStaff(m_SelIndexFloor, data);
	}
}

/*
 * Keeps the staff popup's applicant list as a pool of ItemApplicant rows. Shown applicants sit in
 * m_ListApplicantObjects, and hidden rows kept for reuse sit in m_ReadyObjects.
 * InitPoolItemApplicant and RefreshPoolItemApplicant fill the visible slots, whose count
 * UpdateMaxApplicant derives from the HQ staff. Each filled slot takes a ready row when one exists
 * and instantiates a new one otherwise. UpdateChallenge picks each new applicant through two
 * weighted draws in GetData, skipping anyone already listed or employed. Hiring through
 * EmployeeApplicant or CallBackSameHQ charges the player, hands the data to GuiPopupStaff and
 * returns the row to the ready pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PoolApplicant : PoolBase
{
	/// <summary>
	/// Rows currently showing an applicant; GetIsChallenge compares its count with the slot cap.
	/// </summary>
	List<ItemApplicant> m_ListApplicantObjects;
	/// <summary>
	/// Hidden rows waiting for reuse. AddReadyObject keeps this list free of duplicates, and every
	/// refill takes index 0.
	/// </summary>
	List<ItemApplicant> m_ReadyObjects;

	/// <summary>
	/// The applicant last passed to EmployeeApplicant, kept so CallBackSameHQ can finish the hire
	/// after the message box closes; only that callback clears it.
	/// </summary>
	ItemApplicant m_Item;

	/// <summary>
	/// base.Init sets m_Grid through InitScrollView, and OnOffPool needs m_Grid, so the order here
	/// matters. InitPoolItem is empty, so the pool has no rows until InitPoolItemApplicant is
	/// called.
	/// </summary>
	public override void Init(GuiPopupStaff guiPopupStaff)
	{
		base.Init(guiPopupStaff);		
		OnOffPool(true);
	}

	public override void InitPoolItem()
	{
	}
	public override void InitScrollView()
	{
		base.InitScrollView();

		m_ScrollView = GetComponent<UIScrollView>();
		m_Grid = m_ScrollView.transform.Find("Grid").GetComponent<UIGrid>();
	}

	/// <summary>
	/// Builds the first set of rows, one per slot. If HQ has no employee with code 10511000, that
	/// employee becomes a visible applicant and takes one slot; every other slot gets a blank row
	/// that goes straight to the ready pool. Example: a cap of 4 with that code absent gives one
	/// named row and three ready rows.
	/// </summary>
	public void InitPoolItemApplicant()
	{
		int MaxSlotApplicant = UpdateMaxApplicant();

		// The prefab is loaded here, so CreateInitItemApplicant and CreateItemApplicant rely on
		// this method having run first.
		res = Resources.Load<GameObject>("[Prefabs]/[Gui]/ItemApplicant");

		m_ListApplicantObjects = new List<ItemApplicant>();
		m_ReadyObjects = new List<ItemApplicant>();

			List<EmployeeData> _HQList = m_GuiPopupStaff.m_ListHQ; 
			int idx = _HQList.FindIndex(data => data.employee_numcode == 10511000 );
			if(idx < 0)
			{
				EmployeeData data;
				MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(10511000, out data);

				// The fixed applicant is renamed "0000" after Init, in place of the time-stamped
				// name that Init gives the other items.
				CreateItemApplicant(data).name = "0000";
				MaxSlotApplicant--;
			}

		for(int i = 0; i < MaxSlotApplicant; i++)
			CreateInitItemApplicant();
	}

	/// <summary>
	/// Adds one blank row to the ready pool. EmployeeApplicant calls it once per point of an HR
	/// hire's employee_value, so the row count follows the larger cap.
	/// </summary>
	public void CreateInitItemApplicant()
	{
		GameObject itemApplicant = Instantiate(res);
		itemApplicant.transform.parent = m_Grid.transform;
		itemApplicant.transform.localScale = Vector3.one;

		ItemApplicant item = itemApplicant.AddComponent<ItemApplicant>();
		item.Init(new EmployeeData(), this);

		// Pool
		AddReadyObject(item);
		UpdateScroll();
	}

	/// <summary>
	/// Instantiates a row under the grid and lists it as a shown applicant; unlike
	/// CreateInitItemApplicant, it never touches the ready pool.
	/// </summary>
	GameObject CreateItemApplicant(EmployeeData data)
	{
		GameObject itemApplicant = Instantiate(res);
		itemApplicant.transform.parent = m_Grid.transform;
		itemApplicant.transform.localScale = Vector3.one;
	
		ItemApplicant item = itemApplicant.AddComponent<ItemApplicant>();
		item.Init(data, this);

		m_ListApplicantObjects.Add(item);

		return itemApplicant;
	}

	/// <summary>
	/// Rebuilds the applicants. Rows that fit under the cap are gathered in one list, ready rows
	/// first; the rest are hidden and fall out of both lists. All gathered rows then go back to the
	/// ready pool. The fixed applicant is restored when HQ lacks it, and UpdateChallenge fills each
	/// remaining slot.
	/// </summary>
	public void RefreshPoolItemApplicant()
	{
		List<ItemApplicant> refreshItemApplicant = new List<ItemApplicant>();
		// Ready
		for(int i = 0; i < m_ReadyObjects.Count; i++)
		{
			if(!refreshItemApplicant.Contains(m_ReadyObjects[i]) && refreshItemApplicant.Count <= UpdateMaxApplicant())
				refreshItemApplicant.Add(m_ReadyObjects[i]);
			else
				m_ReadyObjects[i].SetActiveItem(false);
		}
		// Each source list is emptied after its loop. The items survive only through
		// refreshItemApplicant, which puts them back into m_ReadyObjects below.
		m_ReadyObjects.RemoveRange(0, m_ReadyObjects.Count);

		// Used
		for(int i = 0; i < m_ListApplicantObjects.Count; i++)
		{
			if(!refreshItemApplicant.Contains(m_ListApplicantObjects[i]) && refreshItemApplicant.Count <= UpdateMaxApplicant())
				refreshItemApplicant.Add(m_ListApplicantObjects[i]);
			else
				m_ListApplicantObjects[i].SetActiveItem(false);
		}
		m_ListApplicantObjects.RemoveRange(0, m_ListApplicantObjects.Count);

		// Add
		for(int i = 0; i < refreshItemApplicant.Count; i++)
		{
			AddReadyObject(refreshItemApplicant[i]);
		}
		refreshItemApplicant.Clear();
		refreshItemApplicant = null;

		int MaxSlotApplicant = UpdateMaxApplicant();

		List<EmployeeData> _HQList = m_GuiPopupStaff.m_ListHQ; 
		int idx = _HQList.FindIndex(data => data.employee_numcode == 10511000 );
		if(idx < 0)
		{
			EmployeeData data;
			MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(10511000, out data);

			// Reuses the first ready row when there is one, renaming it like the initial fixed
			// applicant; a new row is instantiated only when the ready pool is empty.
			if(m_ReadyObjects.Count > 0)
			{
				m_ReadyObjects[0].Init(data, this);
				m_ReadyObjects[0].SetActiveItem(true);
				m_ReadyObjects[0].name = "0000";

				m_ListApplicantObjects.Add(m_ReadyObjects[0]);
				m_ReadyObjects.Remove(m_ReadyObjects[0]);
			}else
			{
				CreateItemApplicant(data);
			}
			UpdateScroll();
			MaxSlotApplicant--;
		}

		// Each call adds at most one applicant, so fewer than MaxSlotApplicant rows appear when
		// the candidate codes run out.
		for(int i = 0; i < MaxSlotApplicant; i++)
			UpdateChallenge();
	}

	public override void UpdateItem()
	{
	}

	public override void UpdateScroll()
	{
		base.UpdateScroll();
	}

	/// <summary>
	/// Hires a shown applicant; for rows not in m_ListApplicantObjects it only refreshes the
	/// scroll. HQ hires cost gold tickets and go to UpdateAddHQ. Other hires cost cash and become a
	/// DataStaff stamped with the current Unix time. A failed payment returns early and leaves the
	/// row in place.
	/// </summary>
	public void EmployeeApplicant(ItemApplicant item)
	{
		m_Item = item;
		if(m_ListApplicantObjects.Contains(m_Item))
		{
			if(m_Item.GetEmployeeData().employee_position == EMPLOYEE_POSITION.HQ)
			{
				// When the HQ post is already held, the hire waits on a yes/no box, and
				// CallBackSameHQ completes it using m_Item.
				if(m_GuiPopupStaff.GetSameHQ(m_Item.GetEmployeeData()))
				{
					MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("STAFF_card_popup_5_check_title"),
						MonoSingleton<Str>.instance.Get("STAFF_card_popup_5_check"),MSGBOX_TYPE.YESNO, CallBackSameHQ);
					return;
				}

				if(!MonoSingleton<WorldManager>.instance.m_Player.ProcessNeedGoldTicket(m_Item.GetEmployeeData().employee_price_gold))
				{
					return;
				}

				MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.ADD);
				m_GuiPopupStaff.UpdateAddHQ(m_Item.GetEmployeeData());

				EmployeeData data = m_Item.GetEmployeeData();
				MonoSingleton<WorldManager>.instance.m_Player.AddTotalGainMoney(data.employee_price_cash);
				// HR hires raise UpdateMaxApplicant by employee_value, so the same number of blank
				// ready rows is added to match.
				if(data.employee_duty == EMPLOYEE_TYPE.HR_DIRECTOR || data.employee_duty == EMPLOYEE_TYPE.HR_MANAGER)
				{
					for(int i = 0; i < data.employee_value; i++)
						CreateInitItemApplicant();
				}
			}
			else
			{
				if(!MonoSingleton<WorldManager>.instance.m_Player.ProcessNeedMoney(m_Item.GetEmployeeData().employee_price_cash))
				{
					return;
				}
				MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.ADD);

				int curTime = Util.GetNowUnixTimeInt();
				DataStaff dataStaff = new DataStaff(m_Item.GetEmployeeData().employee_numcode , curTime, false, false);
				if(0 < Define.ONEDAY_SECOND)
				{
					dataStaff.SetIsActive(true);
				}

				m_GuiPopupStaff.UpdateAddSales(dataStaff);
			}

			// The hired row is hidden and moved to the ready pool, which frees its slot.
			AddReadyObject(m_Item);
			m_ListApplicantObjects.Remove(m_Item);
			MonoSingleton<WorldManager>.instance.m_Player.SetAchieveCount(ACHIEVE_TYPE.EMPLOYEE_COUNT, 1);
		}
		UpdateScroll();
	}

	/// <summary>
	/// Adds an HQ employee without any cost or row changes; other positions are ignored.
	/// </summary>
	public void EmployeeFirstApplicant(EmployeeData employeeData)
	{
		if(employeeData.employee_position == EMPLOYEE_POSITION.HQ)
		{
			m_GuiPopupStaff.UpdateAddHQ(employeeData);
			UpdateScroll();
		}
	}

	/// <summary>
	/// Hides the row and marks it ready. Calling it for a row already pooled changes only the row's
	/// state, not the list.
	/// </summary>
	public void AddReadyObject(ItemApplicant item)
	{
		item.SetActiveItem(false);
		UpdateScroll();
		item.SetReady();
		if(!m_ReadyObjects.Contains(item))
		{
			m_ReadyObjects.Add(item);
		}
		UpdateScroll();
	}

	public void RemovedList(ItemApplicant item)
	{
		if(m_ListApplicantObjects.Contains(item))
		{
			m_ListApplicantObjects.Remove(item);
		}
	}

	/// <summary>
	/// Adds at most one applicant. Candidates are the codes unlocked at the player's level, minus
	/// the codes dropped by the department check below and the codes already shown, in HQ or in
	/// sales. GetData then draws one, and a drawn code of 0 adds nothing.
	/// </summary>
	public void UpdateChallenge()
	{
		// 레벨이 높아짐에따라 해금되는 인력이 다를수있으므로
		List<int> allCode = new List<int>();
		int nowLevel = MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel();
		MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetAllEmployeeCode(nowLevel, ref allCode);

		// Iterates backwards so that removing allCode[i] does not skip the next code.
		for (int i = allCode.Count - 1 ; i >= 0 ; i--)
		{
			if(MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetDepartMentType(allCode[i]) != DEPARTMENT_TYPE.DP_NONE && 
				MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetEmployeeType(allCode[i]) == EMPLOYEE_TYPE.DEPARTMENT_DIRECTOR || 
				MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetEmployeeType(allCode[i]) == EMPLOYEE_TYPE.DEPARTMENT_SENIOR_DIRECTOR)
			{
				// A code this check selects stays only if some HQ department manager belongs to
				// the department the code needs.
				bool isRemove = true;
				DEPARTMENT_TYPE type = MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetNeedDepartMentType(allCode[i]);
				for(int j = 0; j < m_GuiPopupStaff.m_ListHQ.Count; j++)
				{
					if(m_GuiPopupStaff.m_ListHQ[j].employee_duty == EMPLOYEE_TYPE.DEPARTMENT_MANAGER)
					{
						if(type == m_GuiPopupStaff.m_ListHQ[j].employee_department)
						{
							isRemove = false;
							break;
						}
					}
				}

				if (isRemove)
					allCode.Remove(allCode[i]);
			}
		}

		// 고용중 인인력은 생성X
		EmployeeData data;
		for (int i = allCode.Count - 1 ; i >= 0 ; i--)
		{
			MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(allCode[i], out data);
			if(GetCheckCreate(data))
			{
				allCode.Remove(allCode[i]);
			}
		}

		data = GetData(allCode);
		if(data.employee_numcode > 0)
		{
			if(m_ReadyObjects.Count > 0)
			{
				m_ReadyObjects[0].Init(data, this);
				m_ReadyObjects[0].SetActiveItem(true);

				m_ListApplicantObjects.Add(m_ReadyObjects[0]);
				m_ReadyObjects.Remove(m_ReadyObjects[0]);
			}else
			{
				CreateItemApplicant(data);
			}
			UpdateScroll();
		}

		allCode.Clear();
		allCode = null;
	}

	/// <summary>
	/// Picks a code in two weighted draws. The first draws an employee type, weighted by the duty
	/// table's apply value for each type found among the candidates. The second draws a code of
	/// that type, weighted by each code's own apply value. Each entry owns the inclusive range
	/// [applyStart, applyEnd], as wide as its weight. Example: type A with weight 3 and type B with
	/// weight 2 get ranges [0,2] and [3,4] and a total of 5; Random.Range(0,5) yields 0 to 4, so a
	/// draw of 3 picks B.
	/// </summary>
	EmployeeData GetData(List<int> allCode)
	{
		// This type is kept when no type range holds the draw, as happens when there are no
		// candidates.
		EMPLOYEE_TYPE employeeType = EMPLOYEE_TYPE.SALES_STAFF;

		// 변경신청(등급) 체크

		// 수량 받아오기
		int totalApply = 0;
		int totalEmployeeApply = 0;
		EmployeeData data;
		data = new EmployeeData();
		data.employee_numcode = 0;

		List<EMPLOYEE_TYPE> typeList = new List<EMPLOYEE_TYPE>();
		for(int i = 0; i < allCode.Count; i++)
		{
			EMPLOYEE_TYPE type = MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetEmployeeType(allCode[i]);
			
			if(!typeList.Contains(type))
			{
				typeList.Add(type);
			}
		}

		List<ApplyChange> listAC = new List<ApplyChange>();
		for(int i = 0; i < typeList.Count; i++)
		{
			ApplyChange ac = new ApplyChange();
			ac.type = typeList[i];
			ac.applyStart = totalEmployeeApply;
			// A weight of 0 makes applyEnd one below applyStart, an empty range that no draw can
			// match.
			totalEmployeeApply += MonoSingleton<WorldManager>.instance.m_DataManager.m_DutyTable.GetApplyChange(typeList[i])-1;
			ac.applyEnd = totalEmployeeApply;
			totalEmployeeApply += 1;
			listAC.Add(ac);

			totalApply += MonoSingleton<WorldManager>.instance.m_DataManager.m_DutyTable.GetApplyChange(typeList[i]);
		}

		int randValue = UnityEngine.Random.Range(0, totalApply);	// 난수
		int findAC = listAC.FindIndex(acTemp => (acTemp.applyStart <= randValue && acTemp.applyEnd >= randValue));

		if(findAC >= 0)
		{
			employeeType = listAC[findAC].type;
		}

		// 변경신청(종류)체크
		totalApply = 0;
		totalEmployeeApply = 0;
		List<int> listEmployeeCode = new List<int>();
		for(int i = 0; i < allCode.Count; i++)
		{
			if(MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetEmployeeType(allCode[i]).Equals(employeeType))
			{
				listEmployeeCode.Add(allCode[i]);
			}
		}

		List<SelApply> listSApply = new List<SelApply>();
		for(int i = 0; i < listEmployeeCode.Count; i++)
		{
			SelApply sa = new SelApply();
			sa.employeeCode = listEmployeeCode[i];
			sa.applyStart = totalEmployeeApply;
			totalEmployeeApply += MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetApplyChange(listEmployeeCode[i])-1;
			sa.applyEnd = totalEmployeeApply;
			totalEmployeeApply += 1;
			listSApply.Add(sa);

			totalApply += MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetApplyChange(listEmployeeCode[i]);
		}

		randValue = UnityEngine.Random.Range(0, totalApply);	// 난수
		int findS = listSApply.FindIndex(selTemp => (selTemp.applyStart <= randValue && selTemp.applyEnd >= randValue));

		// With no match, data keeps numcode 0, which UpdateChallenge treats as nothing to add.
		if(findS >= 0)
			MonoSingleton<WorldManager>.instance.m_DataManager.m_EmployeeTable.GetData(listSApply[findS].employeeCode, out data);

		return data;
	}

	/// <summary>
	/// Returns true when the code already appears among shown applicants, HQ staff or sales staff,
	/// so it is not offered again.
	/// </summary>
	bool GetCheckCreate(EmployeeData data)
	{
		bool isCreated = false;

		// 신청목록중 중복시 패스
		for(int i = 0; i < m_ListApplicantObjects.Count; i++)
		{
			if(m_ListApplicantObjects[i].GetEmployeeData().employee_numcode == data.employee_numcode)
			{
				return true;
			}
		}

		// 본사직원목록중 중복시 패스
		List<EmployeeData> _HQList = m_GuiPopupStaff.m_ListHQ; 
		int idx = _HQList.FindIndex(temp => temp.employee_numcode == data.employee_numcode);
		if(idx >= 0)
		{
			return true;
		}
	
		// 영업직원목록중 중복시 패스
		List<DataStaff> _StaffList = m_GuiPopupStaff.GetListSales();
		idx = _StaffList.FindIndex(temp => temp.GetStaffCode() == data.employee_numcode);
		if(idx >= 0)
		{
			return true;
		}

		return isCreated;
	}

	/// <summary>
	/// Moves every applicant whose remaining time is zero or less back to the ready pool.
	/// </summary>
	public void CheckActiveItem()
	{
		for(int i = 0; i < m_ListApplicantObjects.Count; i++)
		{
			if(m_ListApplicantObjects[i].GetRemainTime() <= 0)
			{
				AddReadyObject(m_ListApplicantObjects[i]);
				RemovedList(m_ListApplicantObjects[i]);
				// RemovedList shifts later rows down one index, so i steps back to check the row
				// that now sits at i.
				i--;
				UpdateScroll();
			}
		}
	}

	public bool GetIsChallenge()
	{
		if(m_ListApplicantObjects.Count < UpdateMaxApplicant() )
			return true;

		return false;
	}

	public override void OnOffPool(bool b)
	{
		base.OnOffPool(b);
	}

	public override bool GetIsActive()
	{
		return base.GetIsActive();
	}

	/// <summary>
	/// Runs when the same-HQ box closes, and acts only on yes while m_Item is still a shown
	/// applicant. After the gold is charged, the held post is replaced only when RemoveSameHQ
	/// succeeds. The row is still released and the money total and achievement are still updated
	/// either way.
	/// </summary>
	public void CallBackSameHQ(MSGBOX_TYPE type, bool isYes)
	{
		if(isYes && null != m_Item && m_ListApplicantObjects.Contains(m_Item) )
		{
			if(!MonoSingleton<WorldManager>.instance.m_Player.ProcessNeedGoldTicket(m_Item.GetEmployeeData().employee_price_gold))
			{
				return;
			}

			if(m_GuiPopupStaff.RemoveSameHQ(m_Item.GetEmployeeData()))
			{
				m_GuiPopupStaff.UpdateAddHQ(m_Item.GetEmployeeData());
			}
			AddReadyObject(m_Item);
			m_ListApplicantObjects.Remove(m_Item);
			// Read before m_Item is cleared, for the money and achievement updates that follow.
			EmployeeData data = m_Item.GetEmployeeData();
			m_Item = null;

			MonoSingleton<WorldManager>.instance.m_Player.AddTotalGainMoney(data.employee_price_cash);
			MonoSingleton<WorldManager>.instance.m_Player.SetAchieveCount(ACHIEVE_TYPE.EMPLOYEE_COUNT, 1);

			MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.ADD);
		}
	}

	/// <summary>
	/// The slot cap is the system table's default slot count plus the employee_value of every HR
	/// director or HR manager in HQ. Example: a default of 3 with one HR manager of value 2 gives
	/// 5.
	/// </summary>
	int UpdateMaxApplicant()
	{
		int value = MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetDefEmpSlot();
		
		List<EmployeeData> _List = m_GuiPopupStaff.m_ListHQ;
		for(int i = 0; i < _List.Count; i++)
		{
			if(_List[i].employee_duty == EMPLOYEE_TYPE.HR_DIRECTOR || _List[i].employee_duty == EMPLOYEE_TYPE.HR_MANAGER)
			{
				value += (int)_List[i].employee_value;
			}
		}
		return value;
	}

	/// <summary>
	/// Inclusive draw range of one employee type in GetData's first draw.
	/// </summary>
	struct ApplyChange
	{
		public EMPLOYEE_TYPE type;
		public int applyStart;
		public int applyEnd;
	}

	/// <summary>
	/// Inclusive draw range of one employee code in GetData's second draw.
	/// </summary>
	struct SelApply
	{
		public int employeeCode;
		public int applyStart;
		public int applyEnd;
	}
}

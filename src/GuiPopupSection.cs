/*
 * Runs the popup where the player chooses a section for a selected floor and shop slot. Init wires
 * the buttons, builds twelve tab entries, finds the scroll view and grid, adds an ItemSectionPool,
 * then hides the popup. OpenGuiPopupSection stores the floor and slot indexes and either shows
 * this popup or opens the upgrade popup with CallBackUpgrade. Showing the popup switches to the
 * "can section" view. Tab clicks narrow the pool to one tab. SetCreateSection, GetCanSize and
 * CallBackUpgrade all read the stored indexes, which are set back to -1 only by OnClickClose and
 * Init.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GuiPopupSection : MonoBehaviour
{
	private Transform myTF;
	private GuiManager_Game m_GuiManager_Game;

	/// <summary>
	/// One entry per tab button, indexed by the same tab number that OnClickTap receives.
	/// </summary>
	private List<SectionUIData> m_TapObjects;
	/// <summary>
	/// -1 means no tab is selected, so the next OnClickTap call is never skipped as a repeat.
	/// </summary>
	private int m_CurTapNumber;

	private Transform m_CanSection;
	private UISprite m_CanSectionSprite;
	private GameObject m_GoEmployee;

	/// <summary>
	/// Selected floor and shop slot, set by OpenGuiPopupSection; -1 means nothing is selected.
	/// </summary>
	private int m_SelIndexFloor;
	private int m_SelIndexShop;

	//reuse
	private UIScrollView m_ScrollView;
	private UIGrid m_Grid;
	/// <summary>
	/// Added at runtime by InitSectionPool, and only when a grid was found.
	/// </summary>
	private ItemSectionPool m_ItemSectionPool;

	/// <summary>
	/// Order matters: myTF must be set before the path lookups, and the tabs and pool must exist
	/// before the popup is hidden and the selection cleared.
	/// </summary>
	public void Init(GuiManager_Game guiGame)
	{
		m_GuiManager_Game = guiGame;

		myTF = GetComponent<Transform>();

		InitUI();
		InitButtonEvent();
		InitTap();
		InitScrollView();
		InitSectionPool();

		OnOffGuiPopupSection(false);

		ReleaseSelIndex();
	}

	private void InitUI()
	{
	}

	private void InitButtonEvent()
	{
		// Buttons are found by fixed hierarchy paths, so renaming a node in the prefab makes Find
		// return null.
		m_CanSection = myTF.Find("Anchor_Center/Window/BtnSection/BtnCanSection");
		m_CanSection.gameObject.AddComponent<UIEventListener>().onClick = OnClickCanSection;
		m_CanSectionSprite = m_CanSection.GetComponent<UISprite>();
		m_GoEmployee = myTF.Find("Anchor_Center/Window/BtnSection/BtnEmployee").gameObject;

		myTF.Find("Anchor_Center/Window/BtnSection/BtnClose").gameObject.AddComponent<UIEventListener>().onClick = OnClickClose;
		// Clicking the background closes the popup the same way the close button does.
		myTF.Find("Anchor_Center/Background").gameObject.AddComponent<UIEventListener>().onClick = OnClickClose;


		m_GoEmployee.AddComponent<UIEventListener>().onClick = OnClickEmployee;
		// The employee button starts hidden; UpdateOnCanSectionIcon decides later whether to show
		// it.
		OnOffBtnEmployee(false);
	}


	private void InitTap()
	{
		m_TapObjects = new List<SectionUIData>();

		for(int i=0;i<12; i++)
		{
			// For i=0 the path is "Anchor_Center/Window/TapSection/Tap01", and for i=11 it is
			// "Tap12".
			Transform t = myTF.Find( GetStrPath("TapSection") + "Tap" + (i+1).ToString("00"));
			UISprite tSprite = t.GetComponent<UISprite>();
			// The sprite name set in the prefab is kept as the tab's highlighted look; switching a
			// tab off swaps in a shared sprite.
			string tFullName = tSprite.spriteName;

			SectionUIData ui = new SectionUIData(t, tSprite, tFullName);
			m_TapObjects.Add (ui);

			UIEventTrigger tEvent = m_TapObjects[i].GetTapObject.gameObject.AddComponent<UIEventTrigger>();
			// The NGUI delegate is bound by method name, and its parameter is fixed to i, so each
			// tab calls OnClickTap with its own index.
			EventDelegate tEDelegate = new EventDelegate(this, "OnClickTap");
			tEDelegate.parameters[0] = new EventDelegate.Parameter(i);
			tEvent.onClick.Clear();
			tEvent.onClick.Add(tEDelegate);
		}

		UpdateOffTapSection();
	}



	//////////////////////////////////////////////////////////////////////////
	/// reuse
	//////////////////////////////////////////////////////////////////////////
	private void InitScrollView()
	{
		// The null checks make repeated calls do nothing once the references are found.
		if(null == m_ScrollView)
		{
			m_ScrollView = myTF.Find(GetStrPath("ScrollSection")).GetComponentInChildren<UIScrollView>();

		}

		if(null == m_Grid)
		{
			m_Grid = myTF.Find(GetStrPath("ScrollSection")).GetComponentInChildren<UIGrid>();
		}
	}

	private void InitSectionPool()
	{
		if(null == m_ItemSectionPool && null != m_Grid)
		{
			m_ItemSectionPool = gameObject.AddComponent<ItemSectionPool>();
			m_ItemSectionPool.Init(this, m_Grid);
		}
	}

	private string GetStrPath(string pathName)
	{
		StringBuilder sb = new StringBuilder ("Anchor_Center/Window/");
		// GetStrPath("TapSection") gives "Anchor_Center/Window/TapSection/"; the trailing slash
		// lets a child name be appended.
		return sb.Append(pathName).Append("/").ToString();
	}

	/// <summary>
	/// Returns 0 when no slot is selected or the floor has no shop entries; otherwise it asks the
	/// player data for the size of the selected slot.
	/// </summary>
	public int GetCanSize()
	{
		if(-1 < m_SelIndexShop)
		{
			DataShopInfo[] dataShopInfo = MonoSingleton<WorldManager>.instance.m_Player.GetIndexShop(m_SelIndexFloor);
			if(0 < dataShopInfo.Length)
			{
				return MonoSingleton<WorldManager>.instance.m_Player.CalCanSectionSize(m_SelIndexFloor, m_SelIndexShop);
			}
			else
			{
				return 0;
			}
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Updates the pool item section.
	/// </summary>
	/// <param name="updateData">Update data.</param>
	public void UpdatePoolItemSection(SectionLevelData updateData)
	{
		m_ItemSectionPool.UpdatePoolItemSection(updateData);
	}

	//직원 가능한 리시트 가져오기
	public List<EmployeeData> GetHQList()
	{
		return m_GuiManager_Game.m_GuiGameBottom.GetGuiPopupStaff().m_ListHQ;
	}


	/// <summary>
	/// The close keeps the selected indexes. For a section of size 3 placed at slot 2, slots 2, 3
	/// and 4 each get the same DataShopInfo instance with startIndex 2.
	/// </summary>
	public void SetCreateSection(SectionLevelData sectionLevelData)
	{
		CloseGuiPopupSection ();

		SectionData sectionData;
		MonoSingleton<WorldManager>.instance.m_DataManager.m_SectionTable.GetSectionData(sectionLevelData.section_numcode, out sectionData);

		DataShopInfo dataShopInfo = new DataShopInfo();
		dataShopInfo.section_numcode = sectionLevelData.section_numcode;
		dataShopInfo.sectionLevel = sectionLevelData.section_level;
		// Stamps the placement with the current Unix time.
		dataShopInfo.time = Util.GetNowUnixTimeDouble();

		int tSectionSize = sectionData.section_size;
		for(int i=0;i<tSectionSize; i++)
		{
			dataShopInfo.startIndex = m_SelIndexShop;
			MonoSingleton<WorldManager>.instance.m_Player.AddDataFloorShop(m_SelIndexFloor, m_SelIndexShop + i, dataShopInfo);
		}

		//튜토리얼 체크
		if (Define.IS_TUT)
			if (MonoSingleton<WorldManager>.instance.GetTutSeq () == 8)
				MonoSingleton<TutWindowManager>.instance.NextTut (false);
		//==

		// update section count
		MonoSingleton<WorldManager>.instance.m_Player.SetAchieveCount(ACHIEVE_TYPE.SECTION_COUNT,1);
	}



	//Public
	public void OnOffGuiPopupSection(bool b)
	{
		// Showing the popup selects the can-section view, stops the camera, pushes OnClickClose as
		// the back handler and plays a sound. Hiding it clears the tab and pops the handler, so
		// these calls must pair up.
		myTF.gameObject.SetActive(b);

		if(false == b)
		{
			m_CurTapNumber = -1; 				//reset
		}
		else
		{
			OnClickCanSection(null);			//가능 섹터 선택
		}

		m_GuiManager_Game.m_Game.StopGameCamera(b);

		if(true == b)
		{
			MonoSingleton<WorldManager>.instance.PushBackFunc(OnClickClose);
			MonoSingleton<SoundManager>.instance.Play( CLIP_NAME.POPUP );
		}

		if(false == b)
		{
			MonoSingleton<WorldManager>.instance.PopBackFunc();
		}
	}

	public void OnOffBtnEmployee(bool b)
	{
		// At player level 20 the button stays hidden whatever b is.
		if(MonoSingleton<WorldManager>.instance.m_Player.GetPlayerLevel() == 20)
		{
			b = false;
		}
		m_GoEmployee.SetActive(b);
	}

	/// <summary>
	/// A null obj skips the click effect. Unlike CloseGuiPopupSection, this also clears the
	/// selected floor and slot.
	/// </summary>
	public void OnClickClose(GameObject obj)
	{
		MonoSingleton<SoundManager>.instance.Play( CLIP_NAME.TOUCH );

		if(null != obj)
		{
			Util.DirOnClickUI(obj);
		}
		m_GuiManager_Game.m_Game.ResetCamera();
		OnOffGuiPopupSection(false);

		Release ();
		ReleaseSelIndex ();
	}

	/// <summary>
	/// Hides the pool items, turns all tabs off and brightens this button. A null obj plays the
	/// click effect on the button itself, which is what happens when the popup opens.
	/// </summary>
	public void OnClickCanSection(GameObject obj)
	{
		MonoSingleton<SoundManager>.instance.Play( CLIP_NAME.TOUCH );

		Release ();

		UpdateOffTapSection();

		if(null != obj)
		{
			Util.DirOnClickUI(obj);
		}
		else
		{
			Util.DirOnClickUI(m_CanSection.gameObject);
		}
		UpdateOnCanSection();

		// The coroutine is started by its name string, so the name must match DelayItemArrage
		// exactly.
		StartCoroutine( "DelayItemArrage" );
	}

	public void OnClickTap(int tapNum)
	{
		MonoSingleton<SoundManager>.instance.Play( CLIP_NAME.TOUCH );

		// A repeated click on the current tab is ignored, although its sound still plays.
		if(tapNum == m_CurTapNumber)
		{
			return;
		}
		m_CurTapNumber = tapNum;

		if(null != m_TapObjects[tapNum])
		{
			Util.DirOnClickUI(m_TapObjects[tapNum].GetTapObject.gameObject);
		}


		// All tabs go off, then the chosen one goes on, the can-section button is dimmed, and the
		// pool is filtered to that tab before the scroll resets.
		UpdateOffTapSection();
		UpdateOnTapSection(tapNum);
		UpdateOffCanSection();

		m_ItemSectionPool.UpdateTapSection (tapNum);
		UpdateScrollView ();
	}

	public void OnClickEmployee(GameObject obj)
	{
		// Hides this popup before opening the staff view through the bottom GUI.
		OnOffGuiPopupSection (false);
		m_GuiManager_Game.m_GuiGameBottom.OnClickEmployee(null);
	}


	public void UpdateOnCanSection()
	{
		if(null != m_CanSectionSprite)
			m_CanSectionSprite.color = new Color32(255, 255, 255, 255);
	}

	public void UpdateOffCanSection()
	{
		if(null != m_CanSectionSprite)
			m_CanSectionSprite.color = new Color32(50, 50, 50, 255);
	}

	public void UpdateOnCanSectionIcon()
	{
		bool showEmployee = false;

		// The employee button shows only when the pool reports zero or fewer can-section icons.
		if(m_ItemSectionPool.CanSectionIcon() <= 0)
		{
			showEmployee = true;
		}

		//StaffBtn
		OnOffBtnEmployee(showEmployee);
	}

	public void UpdateOffCanSectionIcon()
	{

	}


	public void UpdateOffTapSection()
	{
		for(int i=0;i<m_TapObjects.Count; i++)
		{
			m_TapObjects[i].UptateOffTapObject();
		}
	}

	public void UpdateOnTapSection(int tapNum)
	{
		// Only the upper bound is checked; a negative tapNum would still index the list.
		if(m_TapObjects.Count > tapNum)
		{
			m_TapObjects[tapNum].UpdateOnTapSection();
		}
	}

	//////////////////////////////////////////////////////
	//스크롤뷰 리셋
	//////////////////////////////////////////////////////
	public void UpdateScrollView()
	{
		m_ScrollView.ResetPosition();
	}


	//////////////////////////////////////////////////////
	//외부 호출 함수
	//////////////////////////////////////////////////////
	public void OpenGuiPopupSection(int indexFloor, int indexShop)
	{
		// Stored before the check so CallBackUpgrade and SetCreateSection can both read them
		// later.
		m_SelIndexFloor = indexFloor;
		m_SelIndexShop = indexShop;

		if ( MonoSingleton<WorldManager>.instance.m_Player.CheckSection(indexFloor, indexShop) )
		{
			OnOffGuiPopupSection(true);
		}
		else
		{
			DataFloorShop currFloor = MonoSingleton<WorldManager>.instance.m_Player.GetDataFloorShop(indexFloor);
			m_GuiManager_Game.m_GuiPopupUpgrade.OpenUpgrade(currFloor, indexShop, CallBackUpgrade);
		}
	}

	public void CloseGuiPopupSection()
	{
		m_GuiManager_Game.m_Game.ResetCamera();
		OnOffGuiPopupSection(false);

		Release ();
	}

	/// <summary>
	/// Hides the pool items and clears the tab selection; the selected floor and slot stay
	/// unchanged.
	/// </summary>
	private void Release()
	{
		if(null != m_ItemSectionPool)
		{
			m_ItemSectionPool.AllOffSection ();
		}

		m_CurTapNumber = -1;
	}

	private void ReleaseSelIndex()
	{
		m_SelIndexFloor = -1;
		m_SelIndexShop = -1;
	}

	/// <summary>
	/// Upgrades only if the level table for this section's numcode has a row for the next level.
	/// For example, a level 3 section upgrades only if a level 4 row exists; otherwise a message
	/// box is shown.
	/// </summary>
	public void CallBackUpgrade()
	{
		DataShopInfo currSection = MonoSingleton<WorldManager>.instance.m_Player.GetDataShopInfo(m_SelIndexFloor, m_SelIndexShop);
		int levelAdd = currSection.sectionLevel + 1;
		List<SectionLevelData> listSectionLevelData = MonoSingleton<WorldManager>.instance.m_DataManager.m_SectionLevelTable.GetListSectionType(currSection.section_numcode);
		if(0 < listSectionLevelData.Count)
		{
			int nextIdx = listSectionLevelData.FindIndex(delegate (SectionLevelData temp){return temp.section_level == levelAdd;});
			if(-1 < nextIdx)
			{
				MonoSingleton<WorldManager>.instance.m_Player.UpgradeSection(m_SelIndexFloor, m_SelIndexShop);
			}
			else
			{
				//업그레드 풀 체크
				MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"), "Upgrade Full", MSGBOX_TYPE.OK);
			}
		}
		else
		{
			//에러
			MonoSingleton<MessageBox>.instance.CreateMgsBox(MonoSingleton<Str>.instance.Get("HQ_popup_upgrade_check_title"), "Upgrade Full", MSGBOX_TYPE.OK);
		}
	}

	IEnumerator DelayItemArrage()
	{
		// The icon count and the scroll reset are read only after a 0.1 second wait.
		yield return new WaitForSeconds(0.1f);

		UpdateOnCanSectionIcon();
		UpdateScrollView();

	}
	/////////////////////////////////////////////
	//
	//class
	//
	//////////////////////////////////////////////
	public class SectionUIData
	{
		/// <summary>
		/// Holds a tab's transform, its sprite and the highlighted sprite name captured in InitTap.
		/// </summary>
		private Transform tapObject;
		private UISprite tapSprite;
		private string tapOnName;

		public SectionUIData(Transform tapObject, UISprite tapSprite, string tapOnName)
		{
			this.tapObject = tapObject;
			this.tapSprite = tapSprite;
			this.tapOnName = tapOnName;

		}

		public Transform GetTapObject
		{
			get { return tapObject; }
		}

		public void UptateOffTapObject()
		{
			tapSprite.spriteName = "01_Department_Button";
		}

		public void UpdateOnTapSection()
		{
			tapSprite.spriteName = tapOnName;
		}
	}
}

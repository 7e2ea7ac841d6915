/*
 * Builds and tracks a vertical stack of floor sections, the shop objects placed on them, and the
 * idle-cash reward paid after time away. InitSectionManager must run first: it resolves the parent
 * layer and ad managers, creates the add-section button, then adds one Section per saved floor (or
 * the table default for a new player) and refreshes staff buttons, cash bars and idle time.
 * UpdateSectionObject copies the player's saved shop data into m_InvenFloorShopData, spawning a
 * sprite per new shop and either showing it or covering it with a Construction while its install
 * time runs. Pausing or quitting stores an idle start time in prefs; resuming or loading turns the
 * capped time away into cash offered through a message box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataTable;
using System.Linq;

public class SectionManager : MonoBehaviour {

	/// <summary>
	/// In-scene record of one placed shop, matched by section_numcode plus startIndex, holding its
	/// floor, level, install start time, active flag and spawned sprite (null until
	/// UpdateSectionObject creates it).
	/// </summary>
	public class InvenFloorShopData
	{
		public int section_numcode;
		public int sectionLevel;
		public int startIndex;
		public int indexFloor;
		public int time;
		public bool isActive;
		public GameObject createObject;

		/// <summary>
		/// Marks an empty record with -1 codes and indices; isActive keeps its default false.
		/// </summary>
		public InvenFloorShopData()
		{
			this.section_numcode = -1;
			this.sectionLevel = 0;
			this.startIndex = -1;
			this.indexFloor = -1;
			this.time = 0;
			this.createObject = null;
		}
		public InvenFloorShopData(int section_numcode, int sectionLevel, int startIndex, int indexFloor, int time, bool isActive, GameObject createObject)
		{
			this.section_numcode = section_numcode;
			this.sectionLevel = sectionLevel;
			this.startIndex = startIndex;
			this.indexFloor = indexFloor;
			this.time = time;
			this.isActive = isActive;
			this.createObject = createObject;
		}
	}

	public Game m_Game = null;	
	UnityAdsManager   m_UnityAdsManager = null;
	IronSourceManager m_IronSourceManager = null;
	
	SectionAdd m_SectionAdd = null;
	Transform m_SectionParet = null;

	GameObject ConstructionRes = null;

	/// <summary>
	/// One Section per floor, in creation order; the list index is the floor number used by the
	/// per-floor methods below.
	/// </summary>
	List<Section> m_ListSections = null;
	/// <summary>
	/// Shops already placed in the scene, kept so UpdateSectionObject only spawns objects for
	/// entries it has not seen.
	/// </summary>
	List<InvenFloorShopData> m_InvenFloorShopData = null;

	List<Construction> m_ListConstruction = null;

	/// <summary>
	/// Floors added so far; also the index of the next Section and the input for its Y position and
	/// the add button's.
	/// </summary>
	int m_SectionCount = 0;

	/// <summary>
	/// Idle cash offered in the last popup, paid by MsgCallBackIdle on yes and returned by
	/// GetFinalIdleCash.
	/// </summary>
	int m_FinalIdleCash = 0;
	/// <summary>
	/// Unix seconds when the app last paused or quit; time away is measured from here.
	/// </summary>
	int m_IdleStartTime = 0;
	/// <summary>
	/// Last idle timestamp stored in prefs; LoadIdleTime pays nothing while the start time is older
	/// than this.
	/// </summary>
	int m_LastIdleTime = 0;

	/// <summary>
	/// Set on pause so that only a resume that follows a seen pause reloads idle time.
	/// </summary>
	bool bPaused = false;
	/// <summary>
	/// When true, the next resume clears it instead of calling LoadIdleTime.
	/// </summary>
	bool bAdsPause = false;

	/// <summary>
	/// Order matters: the add button must exist before InitLoadSection, because AddSection moves
	/// it, and sections must exist before InitLoadStaff and UpdateCashBar index them.
	/// </summary>
	public void InitSectionManager(Game game){

		m_Game = game;

		// Looked up only once; InitSectionAdd repeats the same guard.
		if (null == m_SectionParet) {
			m_SectionParet = m_Game.GetGuiManagerGame().m_GameLayer.GetLayer(GAME_LAYER.LAYER_GAME);
		}

		// Both ad managers are components of the scene object named AdsManager, which must exist
		// when this runs.
		m_UnityAdsManager = GameObject.Find("AdsManager").GetComponent<UnityAdsManager>();
		m_IronSourceManager = GameObject.Find("AdsManager").GetComponent<IronSourceManager>();
		// Sections and their count restart from zero on each init, while an existing
		// m_ListConstruction is kept.
		m_ListSections = new List<Section> ();
		m_SectionCount = 0;

		if (m_ListConstruction == null) {
			m_ListConstruction = new List<Construction>();
		}
		m_InvenFloorShopData = new List<InvenFloorShopData>();
		InitSectionAdd (game);
		InitLoadSection ();
		InitLoadStaff ();
		
		UpdateCashBar ();
		LoadIdleTime ();
	}

	/// <summary>
	/// Loads the Construction prefab once for later CreateConstruction calls and spawns the
	/// add-section button under the game layer; SectionAdd.Init hides it until the first AddSection
	/// places it.
	/// </summary>
	void InitSectionAdd(Game game)
	{
		if (null == m_SectionParet) {
			m_SectionParet = m_Game.GetGuiManagerGame().m_GameLayer.GetLayer(GAME_LAYER.LAYER_GAME);
		}

		if (null == ConstructionRes) {
			ConstructionRes = Resources.Load("[Prefabs]/Construction") as GameObject;
		}

		m_SectionAdd = Util.CreateObject ("[Prefabs]/SectionAdd", m_SectionParet, Vector3.zero).GetComponent<SectionAdd> ();
		m_SectionAdd.Init (game);
	}

	/// <summary>
	/// A saved game rebuilds one Section per stored floor with isLoad true, so no floor data is
	/// appended; a new player gets GetDefSpc sections, each also appending player floor data, e.g.
	/// a default of 3 gives three sections and three AddInitDataFloorShop calls.
	/// </summary>
	public void InitLoadSection()
	{
		if (WorldManager.instance.m_Player.GetDataFloorCount () > 0) {
			for (int i = 0; i < WorldManager.instance.m_Player.GetDataFloorCount() ; i++) {
				AddSection (true);
			}
			// Runs once, after every saved floor has its Section.
			WorldManager.instance.m_Player.AddLoadDataFloorShop ();
		} else {
			int initialCount = WorldManager.instance.m_DataManager.m_SystemTable.GetDefSpc();
			for (int i = 0; i < initialCount; ++i) {
				AddSection ();
			}
		}
	}
	/// <summary>
	/// Only saved games have staff; their buttons go onto the sections InitLoadSection just
	/// created.
	/// </summary>
	public void InitLoadStaff()
	{		
		if (WorldManager.instance.m_Player.GetDataFloorCount () > 0) {
			// Load Payable
			UpdateSalesButton(WorldManager.instance.m_Player.GetAllDataFloorShop ());
		}
	}

	/// <summary>
	/// Spawns the next floor below the earlier ones at Y = -(SECTION_START_POS + SECTION_SIZE_Y *
	/// index), then moves the add button to the slot the following floor would take; e.g. adding
	/// floor 2 puts the button at -(SECTION_START_POS + SECTION_SIZE_Y * 3).
	/// </summary>
	public void AddSection(bool isLoad = false)
	{		
		Transform newSecObjTr = Util.CreateObject ("[Prefabs]/Section", m_SectionParet, Vector3.zero);
		newSecObjTr.localScale = Vector3.one;

		newSecObjTr.localPosition = new Vector3 (0f, -1f * (Define.SECTION_START_POS + Define.SECTION_SIZE_Y * m_SectionCount), 0f);
		// Zero-padded index, e.g. floor 7 is named 0007.
		newSecObjTr.gameObject.name = m_SectionCount.ToString("0000");

		Section sectionTemp = newSecObjTr.gameObject.AddComponent<Section> ();
		sectionTemp.Init (newSecObjTr, this);
		sectionTemp.InitSectionButton (m_SectionCount);

		m_ListSections.Add (sectionTemp);

		// Incremented before the button and camera update, so both use the new floor count.
		m_SectionCount++;		

		m_SectionAdd.SetSectionAddPos (-1f * (Define.SECTION_START_POS + Define.SECTION_SIZE_Y * m_SectionCount));

		ControlCameraGame controlCamera = (ControlCameraGame)m_Game.GetCameraManager().GetCameraType(CAMERATYPE.TYPE_GAME);
		controlCamera.SetCameraGamePos (m_SectionCount);

		// Loaded floors already exist in player data; only a newly added floor appends a fresh
		// entry.
		if (!isLoad) {
			WorldManager.instance.m_Player.AddInitDataFloorShop ();
		}
		sectionTemp.EnableCoroutine ();
	}

	/// <summary>
	/// Two passes: the first adds a record with a null object for every saved shop whose
	/// (section_numcode, startIndex) pair is not yet known; the second spawns an object for each
	/// record still lacking one, shows it if its install time has passed or covers it with a
	/// Construction, and sets its star. Records that already have an object are skipped, so
	/// repeated calls do not duplicate sprites.
	/// </summary>
	public void UpdateSectionObject(List<DataFloorShop> m_DataFloorShop)
	{
		for (int indexFloor = 0; indexFloor < m_DataFloorShop.Count; ++indexFloor) {
			for (int indexSc = 0; indexSc < m_DataFloorShop [indexFloor].m_DataShopInfo.Length; ++indexSc) {
				// -1 marks an empty shop slot.
				if (m_DataFloorShop [indexFloor].m_DataShopInfo [indexSc].section_numcode != -1) {
					List<InvenFloorShopData> findList = m_InvenFloorShopData.FindAll (data => data.section_numcode == m_DataFloorShop [indexFloor].m_DataShopInfo[indexSc].section_numcode);
					int findIndex = findList.FindIndex (data => data.startIndex == m_DataFloorShop [indexFloor].m_DataShopInfo [indexSc].startIndex);
					if (findIndex < 0) {
						InvenFloorShopData newData = new InvenFloorShopData (
							m_DataFloorShop [indexFloor].m_DataShopInfo [indexSc].section_numcode,
							m_DataFloorShop [indexFloor].m_DataShopInfo [indexSc].sectionLevel,
							m_DataFloorShop [indexFloor].m_DataShopInfo [indexSc].startIndex,
							indexFloor,
							(int)m_DataFloorShop[indexFloor].m_DataShopInfo[indexSc].time,
							m_DataFloorShop [indexFloor].m_DataShopInfo [indexSc].isActive,
							null);
						m_InvenFloorShopData.Add (newData);
					}
					findList.Clear ();
					findList = null;
				}
			}
		}
		for(int i = 0; i < m_InvenFloorShopData.Count; ++i)
		{
			if (null == m_InvenFloorShopData [i].createObject) {
				m_InvenFloorShopData [i].createObject = CreateSectionObject (m_InvenFloorShopData [i].section_numcode, m_InvenFloorShopData [i].indexFloor, m_InvenFloorShopData [i].startIndex);

				List<SectionLevelData> section_list = WorldManager.instance.m_DataManager.m_SectionLevelTable.GetListSectionType (m_InvenFloorShopData [i].section_numcode);
				int findIndex = section_list.FindIndex(temp => temp.section_level == m_InvenFloorShopData [i].sectionLevel);
				// Remaining seconds = start time + this level's install seconds - now; active
				// shops use -1 to take the finished branch. E.g. time 1000, install 300, now 1200
				// gives 100, so a construction is shown.
				int remainTime = m_InvenFloorShopData [i].isActive ? -1 : (m_InvenFloorShopData [i].time + section_list [findIndex].section_install_second) - Util.GetNowUnixTimeInt ();
				if (remainTime < 0) {
					if (null != m_InvenFloorShopData [i].createObject) {
						if (!m_InvenFloorShopData [i].isActive) {
							// now + remainTime equals start + install seconds, the moment the
							// install finished, which is stored as the activation time.
							WorldManager.instance.m_Player.SetDataShopInfoActive (m_InvenFloorShopData [i].section_numcode, m_InvenFloorShopData [i].sectionLevel, (double)(Util.GetNowUnixTimeInt () + remainTime));
						}
						m_InvenFloorShopData [i].createObject.SetActive (true);
					}
				} else {
					// Rebuilds the record's code, level, slot and start time as shop info for the
					// construction check.
					DataShopInfo temp = new DataShopInfo (m_InvenFloorShopData [i].section_numcode, m_InvenFloorShopData [i].sectionLevel, m_InvenFloorShopData [i].startIndex, m_InvenFloorShopData [i].time, false);
					CreateConstruction (m_InvenFloorShopData [i].createObject, temp);
				}
				
				UpdateStar (m_InvenFloorShopData [i].indexFloor,m_InvenFloorShopData [i].section_numcode);
			} else {
				// Exist object
			}
			
		}
		// Refreshes every floor's section buttons once placement is done.
		UpdateSectionList ();
	}
	/// <summary>
	/// Instantiates the player's prefab for this code under the game layer at x =
	/// Define.XPOS[indexShop] and y = -(461 + 288 * indexFloor), e.g. floor 2 sits at -1037; the
	/// sprite name comes from the section table's section_img_spc and is sized pixel-perfect.
	/// </summary>
	GameObject CreateSectionObject(int section_numcode, int indexFloor, int indexShop)
	{
		SectionData data;
		WorldManager.instance.m_DataManager.m_SectionTable.GetSectionData (section_numcode, out data);
		string prefabName = WorldManager.instance.m_Player.GetPrefabName (section_numcode);
		GameObject originalPrefab = Resources.Load ("[Prefabs]/[SC]/" + prefabName) as GameObject;
		GameObject instantPrefab = GameObject.Instantiate (originalPrefab, Vector3.zero, Quaternion.identity) as GameObject;

		instantPrefab.transform.parent = WorldManager.instance.GetGameLayer ();
		instantPrefab.transform.localScale = Vector3.one;
		instantPrefab.transform.localPosition = new Vector3 (Define.XPOS [indexShop], -(461 + indexFloor * 288), 0);
		instantPrefab.GetComponent<UISprite> ().spriteName = data.section_img_spc;
		instantPrefab.GetComponent<UISprite> ().MakePixelPerfect ();
		instantPrefab.gameObject.name = prefabName + "_" + section_numcode;
		return instantPrefab;
	}


	/// <summary>
	/// Returns true while installation is still running, so the caller builds a Construction. Once
	/// fewer than 1 second remains, it instead activates the shop in player data and the scene and
	/// returns false; for levels above 1 it plays the star sound at max level or the upgrade sound
	/// otherwise, and below max it attaches a two-second _Upgrade effect scaled on X by the width
	/// from SetSizeShopInfo.
	/// </summary>
	bool CheckConstructionTime(GameObject obj, DataShopInfo data)
	{
		int time = 0;
		List<SectionLevelData> section_list = WorldManager.instance.m_DataManager.m_SectionLevelTable.GetListSectionType (data.section_numcode);
		int findIndex = section_list.FindIndex (temp => temp.section_level == data.sectionLevel);
		// A level missing from the table leaves the install time at 0.
		if (findIndex >= 0) {
			time = section_list [findIndex].section_install_second;
		}
		if (Util.GetRemainTime (time, (int)data.time) < 1) {
			WorldManager.instance.m_Player.SetDataShopInfoActive (data.section_numcode, data.sectionLevel, true);
			obj.SetActive (true);

			int spc_num = WorldManager.instance.m_Player.SetSizeShopInfo (data.section_numcode);

			// Level 1 completes without sound or effect.
			if (data.sectionLevel > 1) {
				if (data.sectionLevel == WorldManager.instance.m_DataManager.m_SystemTable.GetMaxSectionLevel ()) {
					MonoSingleton<SoundManager>.instance.Play (CLIP_NAME.STAR);
				} else {
					MonoSingleton<SoundManager>.instance.Play (CLIP_NAME.SECTION_UPGRADE);
				}
				if (data.sectionLevel != WorldManager.instance.m_DataManager.m_SystemTable.GetMaxSectionLevel ()) {
					string prefabName = WorldManager.instance.m_Player.GetPrefabName (data.section_numcode);
					GameObject originalPrefab = Resources.Load ("[Prefabs]/[SC]/" + prefabName + "_Upgrade") as GameObject;
					GameObject instantPrefab = GameObject.Instantiate (originalPrefab, Vector3.zero, Quaternion.identity) as GameObject;
					instantPrefab.transform.parent = obj.transform;
					instantPrefab.transform.localScale = new Vector3 (spc_num, 1, 1);
					instantPrefab.transform.localPosition = Vector3.zero;
					// Unity destroys the effect two seconds later.
					Destroy (instantPrefab, 2f);
				}

			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// When the install is already done, CheckConstructionTime has handled it and nothing more
	/// happens; otherwise a Construction overlay is spawned on obj for this level and start time
	/// and the shop is marked inactive in player data.
	/// </summary>
	void CreateConstruction(GameObject obj, DataShopInfo data)
	{		
		if (CheckConstructionTime (obj, data) == false) {
			return;
		}

		GameObject createObj = Instantiate (ConstructionRes, Vector3.zero, Quaternion.identity) as GameObject;
		Construction script = createObj.GetComponent<Construction> ();
		script.Init ();
		script.UpdateSprite (obj, data.section_numcode, data.sectionLevel, (int)data.time);
		WorldManager.instance.m_Player.SetDataShopInfoActive (data.section_numcode, data.sectionLevel, false);
		m_ListConstruction.Add (script);
	}

	/// <summary>
	/// Unknown shops are ignored; a found one takes its new level from player data and goes through
	/// the construction check with fresh shop info.
	/// </summary>
	public void UpgradeSection(int indexFloor, int indexShop, DataShopInfo temp)
	{		
		List<InvenFloorShopData> findList = m_InvenFloorShopData.FindAll (data => data.section_numcode == temp.section_numcode);
		int findIndex = findList.FindIndex (data => data.startIndex == temp.startIndex);
		if (findIndex >= 0) {
			// InvenFloorShopData is a class, so this change lands in the record stored in
			// m_InvenFloorShopData.
			findList [findIndex].sectionLevel = WorldManager.instance.m_Player.GetSectionLevel (indexFloor, indexShop);
			DataShopInfo data = WorldManager.instance.m_Player.GetDataShopInfo (indexFloor, indexShop);
			CreateConstruction (findList [findIndex].createObject, data);
		}
	}

	/// <summary>
	/// Matches on code, startIndex and level; only the first match is destroyed and removed, and
	/// the break ends the loop right after the list shrinks.
	/// </summary>
	public void RemoveSection(DataShopInfo dataShopInfo)
	{		
		for (int i = 0; i < m_InvenFloorShopData.Count; ++i) {
			if(m_InvenFloorShopData[i].section_numcode == dataShopInfo.section_numcode
				&& m_InvenFloorShopData[i].startIndex == dataShopInfo.startIndex
				&& m_InvenFloorShopData[i].sectionLevel == dataShopInfo.sectionLevel
				) {
				// DestroyImmediate removes the scene object now rather than at the end of the
				// frame.
				DestroyImmediate (m_InvenFloorShopData[i].createObject);
				m_InvenFloorShopData [i].createObject = null;
				m_InvenFloorShopData.Remove (m_InvenFloorShopData [i]);
				break;
			}
		}
	}

	/// <summary>
	/// Locks the game camera before opening the shop popup.
	/// </summary>
	public void OpenGuiPopupSection(int indexFloor, int indexShop)
	{
		ControlCameraGame controlCamera = (ControlCameraGame)m_Game.GetCameraManager().GetCameraType(CAMERATYPE.TYPE_GAME);
		controlCamera.SetIsActiveCamera (false);
		m_Game.GetGuiManagerGame().m_GuiPopupSection.OpenGuiPopupSection (indexFloor, indexShop);
	}

	/// <summary>
	/// Collects staff whose one-day period has run out (remaining time &lt;= 0) and removes them
	/// from player data in one batch after the scan.
	/// </summary>
	public void LoadInitSales()
	{
		List<DataStaff> expirePayableDatas = new List<DataStaff>();
		List<DataFloorShop> m_DataFloorShop = WorldManager.instance.m_Player.GetAllDataFloorShop ();
		for (int i = 0; i < m_DataFloorShop.Count; ++i) {
			for (int j = 0; j < m_DataFloorShop [i].m_DataStaffs.Length; ++j) {
				// -1 in either time or staff code marks an empty staff slot.
				if (m_DataFloorShop [i].m_DataStaffs [j].GetTime () == -1 || m_DataFloorShop [i].m_DataStaffs [j].GetStaffCode () == -1) {
					continue;
				}
				int remainTime = Util.GetRemainTime (Define.ONEDAY_SECOND, m_DataFloorShop [i].m_DataStaffs [j].GetTime ());
				if (remainTime <= 0) {
					expirePayableDatas.Add (m_DataFloorShop [i].m_DataStaffs [j]);
				}
			}
		}
		
		WorldManager.instance.m_Player.RemoveSaleDatas (expirePayableDatas);
	}

	/// <summary>
	/// Floor i of the saved data maps to the i-th Section, so there must be at least as many
	/// sections as saved floors.
	/// </summary>
	public void UpdateSalesButton(List<DataFloorShop> m_DataFloorShop)
	{
		for (int i = 0; i < m_DataFloorShop.Count; ++i) {
			for (int j = 0; j < m_DataFloorShop [i].m_DataStaffs.Length; ++j) {
				if (m_DataFloorShop [i].m_DataStaffs [j].GetStaffCode () != -1) {
					m_ListSections [i].UpdateSalesButton (m_DataFloorShop [i].m_DataStaffs [j]);
				}
			}
		}
	}

	public void OpenGuiPopupSales(int indexFloor, int indexSales)
	{		
		// Floors without a Section are ignored; indexSales is cast to Section.BTN_NAME.
		if (indexFloor < m_ListSections.Count) {
			m_Game.GetGuiManagerGame ().m_GuiPopupSales.OpenGuiPopupSales (indexFloor, (Section.BTN_NAME)indexSales);
		}
	}

	/// <summary>
	/// These forwarders pass the staff entry to the floor's Section and log an error when the
	/// Section reports false.
	/// </summary>
	public void RemoveSales(int findFlorIndex,DataStaff dataStaff)
	{
		if (m_ListSections [findFlorIndex].RemoveSalesButton (dataStaff) == false) {
			Debug.LogError ("RemoveSales== "+ findFlorIndex+"dataStaff.GetStaffCode()- " + dataStaff.GetStaffCode());
		}
	}
	public void ExpireSales(int findFlorIndex,DataStaff dataStaff)
	{
		if(m_ListSections[findFlorIndex].ExpireSales(dataStaff) == false) {
			Debug.LogError ("ExpireSales== "+ findFlorIndex+"dataStaff.GetStaffCode()- " + dataStaff.GetStaffCode());
		}
	}
	public void DirExtendLabel(int findFlorIndex,DataStaff dataStaff)
	{
		if(m_ListSections[findFlorIndex].DirExtendLabel(dataStaff) == false) {
			Debug.LogError ("ExpireSales== "+ findFlorIndex+"dataStaff.GetStaffCode()- " + dataStaff.GetStaffCode());
		}
	}
	public void DirLifeTimeLabel(int findFlorIndex,DataStaff dataStaff)
	{
		if(m_ListSections[findFlorIndex].DirLifeTimeLabel(dataStaff) == false) {
			Debug.LogError ("ExpireSales== "+ findFlorIndex+"dataStaff.GetStaffCode()- " + dataStaff.GetStaffCode());
		}
	}
	public void RemoveBackSales(int findFlorIndex,DataStaff dataStaff)
	{
		if (m_ListSections [findFlorIndex].RemoveBackSalesButton (dataStaff) == false) {
			Debug.LogError ("RemoveSales== "+ findFlorIndex+"dataStaff.GetStaffCode()- " + dataStaff.GetStaffCode());
		}
	}

	public void UpdateSectionList()
	{
		for (int i = 0; i < m_ListSections.Count; ++i) {
			m_ListSections [i].UpdateSectionButton ();
		}
	}

	/// <summary>
	/// Out-of-range floors are ignored.
	/// </summary>
	public void UpdateSectionList(int indexFloor)
	{
		if (m_ListSections.Count > indexFloor) {
			m_ListSections [indexFloor].UpdateSectionButton ();
		}
	}

	public void UpgradeGainMoney(int indexFloor)
	{		
		if (m_ListSections.Count > indexFloor) {
			m_ListSections [indexFloor].UpgradeGainGold (indexFloor);
		}
	}

	public void UpdateCashBar()
	{
		for (int i = 0; i < m_ListSections.Count; ++i) {
			m_ListSections [i].UpdateCashBar ();
		}
	}

	/// <summary>
	/// indexFloor must be a valid floor here.
	/// </summary>
	public void UpdateCashBar(int indexFloor)
	{
		m_ListSections [indexFloor].UpdateCashBar ();
	}

	/// <summary>
	/// Shows the S_Star_1 child of every placed shop with this code at or above the max section
	/// level; indexFloor only requires that the floor exists and does not filter shops.
	/// </summary>
	public void UpdateStar(int indexFloor, int sectionNumcode)
	{
		if (m_ListSections.Count > indexFloor) {
			for (int i = 0; i < m_InvenFloorShopData.Count; ++i) {
				if (m_InvenFloorShopData [i].sectionLevel >= WorldManager.instance.m_DataManager.m_SystemTable.GetMaxSectionLevel () && null != m_InvenFloorShopData [i].createObject) {
					if (m_InvenFloorShopData [i].section_numcode == sectionNumcode) {
						Transform tr = m_InvenFloorShopData [i].createObject.transform.Find ("S_Star_1");
						tr.gameObject.SetActive (true);
					}
				}
			}
		}
	}

	public void ReleaseMoney(int indexFloor)
	{
		if (m_ListSections.Count > indexFloor) {
			m_ListSections [indexFloor].ReleaseMoney ();
		}
	}

	public GameObject GetShopObject(int sectionNumcode)
	{
		GameObject result = null;

		// The first shop with this section_numcode is returned.
		int findIndex = m_InvenFloorShopData.FindIndex (info => info.section_numcode.Equals (sectionNumcode));
		if (findIndex >= 0) {
			result = m_InvenFloorShopData [findIndex].createObject;
		}

		return result;
	}

	/// <summary>
	/// Proceeds when start &gt;= last idle time. After a payout, CheckIdleCash saves now as the
	/// last idle time but not the start time, so later loads see start &lt; last and pay nothing
	/// until the next pause or quit stores a new start.
	/// </summary>
	public void LoadIdleTime()
	{
		m_IdleStartTime = PrefData.PrefManager.instance.LoadPrefIdleStartTime ();
		m_LastIdleTime = PrefData.PrefManager.instance.LoadPrefLastIdleTime ();

		if (m_IdleStartTime < m_LastIdleTime) {
			return;
		}

		if (m_IdleStartTime != 0) {
			// Shops but no cash yet: retry every half second until a popup is shown.
			if (WorldManager.instance.m_Player.GetTotalSection() > 0 && CheckIdleCash () == false) {
				// Each retry reloads both timestamps from prefs.
				StartCoroutine (DealyStartLoadIdle());
			}
		}
	}

	/// <summary>
	/// Returns false only when the time away yields no cash, which makes LoadIdleTime retry;
	/// returns true when the time away does not exceed the minimum or when the popup was shown.
	/// </summary>
	public bool CheckIdleCash()
	{
		bool bResult = true;

		double ppmnmk = WorldManager.instance.m_Player.GetAllIndexPPMnMK ();
		// Seconds away beyond IDLE_MIN_SECOND, capped at IDLE_MAX_SECOND; e.g. 500 s away with a
		// 300 s minimum counts 200 s.
		int diffSec = Util.GetNowUnixTimeInt () - m_IdleStartTime - Define.IDLE_MIN_SECOND;
		int remainSec = Mathf.Min (diffSec, Define.IDLE_MAX_SECOND);
		if (remainSec > 0) {
			// Cash = ppmnmk * SEC_GAIN_MONEY * seconds * IDLE_CASH_PERCENT, truncated; for example
			// 600 * 0.0167 * 1000 * 0.033 = 330.66 -> 330.
			double totalMoney = (ppmnmk * Define.SEC_GAIN_MONEY);
			totalMoney *= remainSec;
			totalMoney *= Define.IDLE_CASH_PERCENT;
			int totalIdleCash = (int)totalMoney;
			if (totalIdleCash <= 0) {
				bResult = false;
			} else {
				Game curScene = (Game)WorldManager.instance.GetCurScene ();
				GuiPopupStaff staffScript = curScene.GetGuiManagerGame ().m_GuiGameBottom.GetGuiPopupStaff ();
				int extraIdleCash = 0;

				// Bonus = staff idle multiplier × base cash, rounded; e.g. 0.2 × 330 = 66, giving
				// a total of 396.
				extraIdleCash = Mathf.RoundToInt (staffScript.GetAddTotalIdleCash () * totalIdleCash);

				m_FinalIdleCash = totalIdleCash + extraIdleCash;

				// Moving the start to now and saving it as the last idle time keeps the same
				// period from being paid twice.
				m_IdleStartTime = Util.GetNowUnixTimeInt ();
				PrefData.PrefManager.instance.SavePrefLastIdleTime (m_IdleStartTime);
				
				MessageBox.instance.CreateMgsBox (Str.instance.Get ("HQ_popup_upgrade_check_title"), Str.instance.GetString ("HQ_popup_idlecash") +
					"\n" + Str.instance.GetString ("HQ_popup_cash_2") + " " + Util.NumToCommaStr(totalIdleCash) +
					"\n" + Str.instance.GetString ("HQ_popup_extra_bonus") + " " + Util.NumToCommaStr(extraIdleCash) +
					"\n" + Str.instance.GetString ("HQ_popup_total") + " " + Util.NumToCommaStr(m_FinalIdleCash),
					MSGBOX_TYPE.IDLE,
                    MsgCallBackIdle);
			}
		}
		return bResult;
	}

	IEnumerator DealyStartLoadIdle()
	{
		yield return new WaitForSeconds(0.5f);
		LoadIdleTime();
	}

	/// <summary>
	/// Yes pays m_FinalIdleCash at once; no tries an IronSource reward ad first, then Unity Ads,
	/// then shows a not-ready notice. The ad branches pay nothing here.
	/// </summary>
	public void MsgCallBackIdle(MSGBOX_TYPE type, bool isYes)
	{
		if(isYes)
		{
			MonoSingleton<SoundManager>.instance.Play(CLIP_NAME.ADD);
			WorldManager.instance.m_Player.SetTotalMoney (m_FinalIdleCash, true, true);
		}
		else if(!isYes)
		{
			if (m_IronSourceManager.CheckReady ()) {
				m_IronSourceManager.ShowRewardAd (REWARD_TYPE.DOUBLE_IDLE_CASH);
			} else if (m_UnityAdsManager.CheckReady (REWARD_TYPE.DOUBLE_IDLE_CASH)) {
					m_UnityAdsManager.ShowRewardAd (REWARD_TYPE.DOUBLE_IDLE_CASH);
			} else {
				MessageBox.instance.CreateMgsBox (Str.instance.Get ("HQ_popup_upgrade_check_title"), Str.instance.GetString ("REWARD_READY_ADS_1") + "\n" + Str.instance.GetString ("REWARD_READY_ADS_2"),	MSGBOX_TYPE.OK);
			}
		}
	}
	
	public int GetFinalIdleCash()
	{
		return m_FinalIdleCash;
	}

	public void SetAdsPause(bool b)
	{
		bAdsPause = b;
	}

	/// <summary>
	/// Saves now as the idle start, and as the last idle time only when later than the stored one,
	/// so start &gt;= last and the next LoadIdleTime proceeds.
	/// </summary>
	public void SetStartTime()
	{
		m_IdleStartTime = Util.GetNowUnixTimeInt ();
		if (m_IdleStartTime > m_LastIdleTime) {
			PrefData.PrefManager.instance.SavePrefLastIdleTime (m_IdleStartTime);
		}
		PrefData.PrefManager.instance.SavePrefIdleStartTime (m_IdleStartTime);
	}
	
	/// <summary>
	/// Pausing records the idle start; a resume after that pause checks idle cash unless the ads
	/// flag is set, in which case the flag is cleared instead.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (pause) {
			bPaused = true;
			SetStartTime ();
		} else if(bPaused) {
			bPaused = false;
			if (bAdsPause) {
				bAdsPause = false;
			} else {
				LoadIdleTime ();
			}
		}
	}

	/// <summary>
	/// Same saving as SetStartTime, so quitting also begins an idle period for the next launch.
	/// </summary>
	void OnApplicationQuit() {
		m_IdleStartTime = Util.GetNowUnixTimeInt ();
		if (m_IdleStartTime > m_LastIdleTime) {
			PrefData.PrefManager.instance.SavePrefLastIdleTime (m_IdleStartTime);
		}
		PrefData.PrefManager.instance.SavePrefIdleStartTime (m_IdleStartTime);
    }
}

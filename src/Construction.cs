/*
 * Shows an under-construction marker over a shop section and completes the build when its timer
 * runs out. UpdateSprite stores a ConstructionData, places and sizes the marker, and starts
 * RemainTiming with the level's install seconds. Completion goes through CallBackFunc, called by
 * the timer or by the popup opened on click. CallBackFunc stops the timer and runs ActiveObject,
 * which enables the section and spawns a two-second effect. CheckDestroy then waits for that
 * effect to go before destroying the marker. The reduce methods change the stored time, which the
 * timer reads on its next frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Construction : MonoBehaviour {
	
	/// <summary>
	/// Holds one section's object, code, level and stored time, and applies completion to the
	/// player data and the scene.
	/// </summary>
	public class ConstructionData{
		
		string pathSectionRes = "[Prefabs]/[SC]/";
		/// <summary>
		/// The upgrade effect path is pathSectionRes + prefab name + this suffix: a prefab name "X"
		/// loads "[Prefabs]/[SC]/X_Upgrade".
		/// </summary>
		string pathUpgrade = "_Upgrade";
		string pathInstall = "[Prefabs]/[SC]/SC_Install";


		GameObject m_SectionObject;
		GameObject m_Effect;
		int m_Section_numcode;
		int m_SectionLevel;
		int m_Time;
		
		public ConstructionData(GameObject m_SectionObject, int m_Section_numcode, int m_SectionLevel, int m_Time){
			this.m_SectionObject = m_SectionObject;
			this.m_Section_numcode = m_Section_numcode;
			this.m_SectionLevel = m_SectionLevel;
			this.m_Time = m_Time;
		}
		
		//	게임 매니저의 data를 업해준다
		public void ActiveObject()
		{
			// A null section object skips everything here, including the player data update.
			if (null != m_SectionObject){
				WorldManager.instance.m_Player.SetDataShopInfoActive(m_Section_numcode, m_SectionLevel, true);
				m_SectionObject.gameObject.SetActive(true);
				
				// This returned size becomes the effect's X scale.
				int size = WorldManager.instance.m_Player.SetSizeShopInfo(m_Section_numcode);
				
				if (m_SectionLevel > 1){
					//	업그레이드 사운드
					SoundManager.instance.Play(CLIP_NAME.SECTION_UPGRADE);
					// At max level the sound still plays but no effect spawns, so m_Effect stays
					// null and GetActive is true at once.
					if(m_SectionLevel != WorldManager.instance.m_DataManager.m_SystemTable.GetMaxSectionLevel ())
					{
						
						string resPathName = WorldManager.instance.m_Player.GetPrefabName(m_Section_numcode);
						GameObject obj = Resources.Load(pathSectionRes + resPathName + pathUpgrade) as GameObject;
						
						GameObject SectionObject = (GameObject) GameObject.Instantiate (obj , Vector3.zero, Quaternion.identity);
						SectionObject.gameObject.transform.parent =	m_SectionObject.gameObject.transform;
						
						SectionObject.gameObject.transform.localScale = new Vector3(size,1,1);
						SectionObject.gameObject.transform.localPosition = Vector3.zero;
						m_Effect = SectionObject;
						
						// Once the delayed Destroy runs, Unity's null comparison on m_Effect
						// becomes true, which GetActive depends on.
						GameObject.Destroy(m_Effect , 2.0f);
					}
				}
				else if(m_SectionLevel == 1){
					//	인스톨 사운드
					SoundManager.instance.Play(CLIP_NAME.INSTALL_COMPLETE);
					GameObject obj = Resources.Load(pathInstall) as GameObject;
					
					GameObject SectionObject = (GameObject) GameObject.Instantiate (obj , Vector3.zero, Quaternion.identity);
					SectionObject.gameObject.transform.parent =	m_SectionObject.gameObject.transform;
					
					SectionObject.gameObject.transform.localScale = new Vector3(size,1,1);
					SectionObject.gameObject.transform.localPosition = Vector3.zero;
					m_Effect = SectionObject;
					
					GameObject.Destroy(m_Effect , 2.0f);				
				}
			}
		}
		public bool GetActive(){
			// True when no effect was spawned or the spawned one is destroyed; CheckDestroy polls
			// this.
			return m_Effect == null;
		}
		public int GetSectionNumCode(){
			return m_Section_numcode;
		}
		public int GetSectionLevel(){
			return m_SectionLevel;
		}
		public int GetTime(){
			return m_Time;
		}
		public void SetTime(int time){
			m_Time = time;
		}
	}
	
	/// <summary>
	/// Indexed by section_size - 1, so sizes 1 to 5 are valid: size 3 puts the time label at x 216.
	/// </summary>
	int[] SIZE_POS_X = new int[]{72,144,216,288,360};
	Transform		myTF;
	BoxCollider		m_Collider;			//	충돌체
	
	UISprite		m_UISprite;			//	스프라이트
	UILabel			m_LabelTime;		//	라벨 - 시간

	//	건설 시간
	int				m_RemainTime;
	
	ConstructionData m_ConstructionData;
	bool			m_sawAds;						//	광고를 봤는지 체크	
	

	public void Awake () {
		InitComponent();
	}	
	
	public void Init() {
		InitComponent();
		InitButton();
	}

	void InitComponent () {
		if (null == myTF) {
			myTF = GetComponent<Transform>();
		}

		if (null == m_Collider) {
			m_Collider = GetComponent<BoxCollider>();
		}
		
		if (null == m_UISprite) {
			m_UISprite = myTF.Find("SC_Construction").GetComponent<UISprite>();
		}
		
		if (null == m_LabelTime) {
			m_LabelTime = myTF.Find("LabelTime").GetComponent<UILabel>();
		}
	}
	
	//	건설 중 버튼
	void InitButton() {
		// Assignment replaces any earlier onClick handler rather than adding to it.
		myTF.GetComponent<UIEventListener>().onClick = OnClickConstruction;
	}
	
	//	스프라이트 이미지, 콜라이더 크기 조절
	public void UpdateSprite (GameObject sectionObject, int section_numcode, int sectionLevel, int time) {
		
		// Each call replaces the previous construction data.
		m_ConstructionData = new ConstructionData(sectionObject, section_numcode, sectionLevel, time);		

		if (m_ConstructionData != null) {

			//	현재 부모를 붙인다.
			myTF.parent = WorldManager.instance.GetGameLayer();
			//	스케일을 동일하게 한다.
			myTF.localScale = Vector3.one;
			//	현재 로컬좌표를 일치 시킨다.
			myTF.localPosition = sectionObject.transform.localPosition;
			
			SectionData sData = new SectionData ();
			WorldManager.instance.m_DataManager.m_SectionTable.GetSectionData(section_numcode, out sData);
			int sectionSize = sData.section_size;
			
			//	픽셀레벨 매치
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("construction_");
			// Size 2 at level 3 gives "construction_02_u"; at level 1 it gives "construction_02".
			sb.Append(sectionSize.ToString("00"));
			if(sectionLevel > 1){
				sb.Append("_u");
			}
			m_UISprite.spriteName = sb.ToString();

			// Pixel-perfect sizing must come first, because the collider uses the resulting width
			// and height.
			m_UISprite.MakePixelPerfect();
			m_LabelTime.transform.localPosition = new Vector2(SIZE_POS_X[sectionSize - 1], -105f);

			//	콜라이더 크기
			m_Collider.size	 = new Vector2(m_UISprite.width, m_UISprite.height * 0.6f);
			// A 200x100 sprite gives a 200x60 box centred at (100, -50), spanning y -80 to -20
			// below the sprite's top edge.
			m_Collider.center = new Vector2(m_UISprite.width * 0.5f, m_UISprite.height * -0.5f);

			//	현재 건설 시간 만큼의 시간을 체크한다.
			List<SectionLevelData> listLevelData = WorldManager.instance.m_DataManager.m_SectionLevelTable.GetListSectionType(section_numcode);

			//	해당 맵 레벨의 데이터를 찾는다.
			int index = listLevelData.FindIndex((SectionLevelData temp) => { return temp.section_level == sectionLevel; });
			
			// With no row for this level, FindIndex returns -1, so no timer starts and the label
			// is not updated.
			if (index >= 0) {
				// Stopping by name first keeps repeated UpdateSprite calls from running two
				// timers.
				StopCoroutine("RemainTiming");
				StartCoroutine("RemainTiming", listLevelData[index].section_install_second);
			}

		}
		else
		{
			Debug.LogError("Construction Null SectionObject");		
		}
	}	
	
	//	클릭 이벤트	
	public void OnClickConstruction (GameObject obj) {
		//	팝업 : 건축 중 팝업 호출
		Game scene = (Game)WorldManager.instance.GetCurScene();
		// Passes this marker and CallBackFunc, so the popup can finish construction early.
		scene.GetGuiManagerGame().m_GuiPopupConstruction.OpenGuiPopupConstruction(this, new GuiPopupConstruction.CallBackFunc(CallBackFunc), m_ConstructionData.GetSectionNumCode(), m_ConstructionData.GetSectionLevel(),m_ConstructionData.GetTime());
	}
	
	//	콜백 함수	
	public void CallBackFunc () {
		// Stopping the timer first keeps it from calling this method a second time.
		StopCoroutine("RemainTiming");
		m_ConstructionData.ActiveObject();

		//	destroy
		StartCoroutine("CheckDestroy");
	}

	public int GetRemainTime(){
		return m_RemainTime;
	}
	public void ClickReduceTime(){
		// m_RemainTime comes from the latest RemainTiming frame.
		if(m_RemainTime > 0){
			SoundManager.instance.Play(CLIP_NAME.TAP);
			int time = m_ConstructionData.GetTime();
			// Unity's integer Random.Range excludes the max, and unlike AdsReduceTime the result
			// is not clamped at zero.
			time -= Random.Range(Define.UPGRADE_SECTION_TOUCH_SECONT_MIN, Define.UPGRADE_SECTION_TOUCH_SECONT_MAX);
			m_ConstructionData.SetTime(time);
			WorldManager.instance.m_Player.SetDataShopReduceTime(m_ConstructionData.GetSectionNumCode(), time);
		}
	}

	public void AdsReduceTime(){
		if (m_RemainTime > 0) {
			int time = m_ConstructionData.GetTime();
			time -= Define.ADS_REWARD_INSTALLTIME;
			if( time < 0 ){
				// Clamped so the stored time never goes below zero.
				time = 0;
			}
			m_ConstructionData.SetTime(time);
			WorldManager.instance.m_Player.SetDataShopReduceTime(m_ConstructionData.GetSectionNumCode(), time);
		}
	}

	public void SetSawAds (bool b) {
		m_sawAds = b;
	}	
	//	광고를 봤는지 체크
	public bool GetSawAds () { return m_sawAds; }	


	/// <summary>
	/// Runs once per frame; the first pass runs inside StartCoroutine, so the label and
	/// m_RemainTime are set right away.
	/// </summary>
	IEnumerator RemainTiming(int totalTime) {
		while(true) {
			
			//남은 시간 계산
			m_RemainTime = Util.GetRemainTime(totalTime, m_ConstructionData.GetTime() );
			
			// 라벨 시간 갱신
			m_LabelTime.text = Util.GetTimeStringHHMMSS(m_RemainTime);				

			// 종료
			if (m_RemainTime <= 0) {				
				// Completes the build and stops the loop once the remaining time reaches zero or
				// less.
				CallBackFunc();
				break;
				
			}
			yield return null;
		}
	}

	/// <summary>
	/// Polls every frame until the completion effect is gone, then removes the marker at once.
	/// </summary>
	IEnumerator CheckDestroy() {
		while(true){
			
			if(m_ConstructionData.GetActive()){
				break;				
			}
			yield return null;
		}
		DestroyImmediate(myTF.gameObject);
		myTF = null;
	}
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrefData;
public class WorldManager : MonoSingleton<WorldManager> {
	//	매니저
	public BasicDataManager			m_DataManager;
	public SettingManager			m_SettingManager;
	public Player					m_Player;
	public AtlasManager				m_AtlasManager;
	
	//	전역 변수
	public SCENE_TYPE	m_CurSceneType;
	public SCENE_TYPE	m_LastSceneType;

	//	임시로 
	public Dictionary<SCENE_TYPE,SceneSuper>	m_SceneList;

	public void InitWorldManager() {
		StartCoroutine("InitGame");
	}
	IEnumerator InitGame() {

		SetApplicationOption();

		InitValue();

		yield return new WaitForSeconds(1f);

		//	게임씬 세팅
		InitSceneType();

		yield return null;
	}

	void InitValue() {
		
		 
		//	사운드 세팅
		GameObject.Find("Sound/BGM").GetComponent<AudioSource>().mute = !PrefManager.instance.LoadPrefOnOffBGM();
		
		//	string manager 초기화
		Str.instance.InitStr();
			
		//	building manager 초기화 
		m_DataManager = new BasicDataManager();
		m_DataManager.Init();
		
		//	basic setting 초기화 
		m_SettingManager = new SettingManager();
		m_SettingManager.Init();
		
		//	player 초기화
		m_Player = new Player();
		m_Player.Init();
		
		//	sprite atlas
		m_AtlasManager = new AtlasManager();
		m_AtlasManager.Init();
		
		
		//	define관련 data 가공
		Define.InitData();
		
		//	튜토리얼 관련 데이터
		GetTutSeq();
	}
	
	void InitSceneType(){
		
		m_SceneList = new Dictionary<SCENE_TYPE, SceneSuper>();

		SceneSuper title;
		title = gameObject.AddComponent<Title>();
		m_SceneList.Add(SCENE_TYPE.SCENE_TITLE, title);
		
		SceneSuper game;
		game = gameObject.AddComponent<Game>();
		m_SceneList.Add(SCENE_TYPE.SCENE_GAME, game);

		//	씬 이닛을 진행함
		SetCurSceneType(SCENE_TYPE.SCENE_TITLE);
	}
	
	//	application 옵션을 세팅 
	void SetApplicationOption () {
	
		Application.targetFrameRate = 60;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	//	데이터를 초기화 
	public void SetCurSceneType(SCENE_TYPE type){
		m_LastSceneType = m_CurSceneType;
		m_CurSceneType = type;
		switch(type){
		case SCENE_TYPE.SCENE_TITLE :
			m_SceneList[SCENE_TYPE.SCENE_TITLE].InitScene();
			break;
		case SCENE_TYPE.SCENE_GAME :
			m_SceneList[SCENE_TYPE.SCENE_GAME].InitScene();
			break;
		}
	}



	public void SetSaveTut(int seqNo){
		Define.IS_TUT = seqNo < Define.MAX_TUT_SEQ ? true : false;
		PrefManager.instance.SaveTutSeq(seqNo);
	}
	
	//	현재 씬 타입을 리턴
	public SCENE_TYPE GetCurSceneType()		{ return m_CurSceneType; }
	public SceneSuper GetCurScene() 	{ return m_SceneList[m_CurSceneType]; }
	public Transform GetGameLayer() {
		if (GetCurSceneType() == SCENE_TYPE.SCENE_GAME) {
			Game scene = (Game)GetCurScene();
			return scene.GetGuiManagerGame().m_GameLayer.GetLayer(GAME_LAYER.LAYER_GAME);
		}
		return null;
	}
	public string GetSceneTypeToName(SCENE_TYPE type){
		string name = "";
		switch(type){
		case SCENE_TYPE.SCENE_TITLE :
			name = "Title";
			break;
		case SCENE_TYPE.SCENE_GAME :
			name = "Game";
			break;
		}		
		return name;
	}
	public int GetTutSeq() {
		int seqNo = PrefManager.instance.LoadTutSeq();
		Define.IS_TUT = seqNo < Define.MAX_TUT_SEQ ? true : false;
		Debug.Log("seqNo == " + seqNo + "   Define.IS_TUT == " + Define.IS_TUT);
		return seqNo;
	}
	
	//-----------------------------------------------
	// Scene 전환
	//-----------------------------------------------
	public bool ChangeScene(SCENE_TYPE type) {
		if( m_CurSceneType == type)
		{
			return true;
		}

		
		StartCoroutine(WaitForChangeScene(type));

		return true;
	}

	IEnumerator WaitForChangeScene(SCENE_TYPE type)
	{
		
		yield return new WaitForSeconds(0f);

		StartCoroutine(LoadScene(type, 2f));
	}

	IEnumerator LoadScene(SCENE_TYPE type, float delay) {
		
		yield return new WaitForSeconds(delay); 
		
		m_SceneList[m_CurSceneType].RestoreScene(); 
		
		string sceneName = GetSceneTypeToName(type);

		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		Resources.UnloadUnusedAssets();
		
		AsyncOperation kLevelAsync = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
		while (kLevelAsync.isDone == false) {
			yield return true;
		}
		FinishLoadScene (type);
	}
	
	public void FinishLoadScene(SCENE_TYPE type) {
		SetCurSceneType(type);
	}
	
	//	섹션 스프라이트 네임을 리턴한다.
	public string GetSpriteName(SECTION_TYPE type){
		string name = "";
		switch (type){
		case SECTION_TYPE.CONVENIENT_FACILITY :
			name = "00_Icon_Convenient_Facility_b";
			break;		
		case SECTION_TYPE.GROCERY :
			name = "01_Icon_Grocery_b";
			break;		
		case SECTION_TYPE.HOUSEHOLD :
			name = "02_Icon_Household_b";
			break;	
		case SECTION_TYPE.ELECTRONIC :
			name = "03_Icon_Electronic_b";
			break;	
		case SECTION_TYPE.FASHION :
			name = "04_Icon_Fashion_b";
			break;			
		case SECTION_TYPE.SPORTS :
			name = "05_Icon_Sports_b";
			break;			
		case SECTION_TYPE.AUTOMOTIVE :
			name = "06_Icon_Automovie_b";
			break;			
		case SECTION_TYPE.TOY :
			name = "07_Icon_Toy_b";
			break;			
		case SECTION_TYPE.DINING :
			name = "08_Icon_Dining_b";
			break;		
		case SECTION_TYPE.ENTERTAINMENT :
			name = "09_Icon_Entertainment_b";
			break;			
		case SECTION_TYPE.PET :
			name = "10_Icon_Pet_b";
			break;			
		case SECTION_TYPE.BEAUTY :
			name = "11_Icon_Beauty_b";
			break;
		default :
			name = "01_Icon_Grocery";
			break;			
		}		
		return name;
	}
	
	public string GetBtnSpriteName(SECTION_TYPE type){
		string name = "";
		switch (type){
		case SECTION_TYPE.CONVENIENT_FACILITY :
			name = "section_button_Convenient";
			break;		
		case SECTION_TYPE.GROCERY :
			name = "section_button_Grocery";
			break;		
		case SECTION_TYPE.HOUSEHOLD :
			name = "section_button_Household";
			break;	
		case SECTION_TYPE.ELECTRONIC :
			name = "section_button_Electronic";
			break;	
		case SECTION_TYPE.FASHION :
			name = "section_button_Fashion";
			break;			
		case SECTION_TYPE.SPORTS :
			name = "section_button_Sports";
			break;			
		case SECTION_TYPE.AUTOMOTIVE :
			name = "section_button_Automovie";
			break;			
		case SECTION_TYPE.TOY :
			name = "section_button_Toy";
			break;			
		case SECTION_TYPE.DINING :
			name = "section_button_Dining";
			break;		
		case SECTION_TYPE.ENTERTAINMENT :
			name = "section_button_Entertainment";
			break;			
		case SECTION_TYPE.PET :
			name = "section_button_Pet";
			break;			
		case SECTION_TYPE.BEAUTY :
			name = "section_button_Beauty";
			break;
		default :
			name = "section_button_off";
			break;			
		}		
		return name;
	}
	
	public string GetTabSpriteName(SECTION_TYPE type){
		string name = "";
		switch (type){
		case SECTION_TYPE.CONVENIENT_FACILITY :
			name = "tab_Convenient";
			break;		
		case SECTION_TYPE.GROCERY :
			name = "tab_Grocery";
			break;		
		case SECTION_TYPE.HOUSEHOLD :
			name = "tab_Household";
			break;	
		case SECTION_TYPE.ELECTRONIC :
			name = "tab_Electronic";
			break;	
		case SECTION_TYPE.FASHION :
			name = "tab_Fashion";
			break;			
		case SECTION_TYPE.SPORTS :
			name = "tab_Sports";
			break;			
		case SECTION_TYPE.AUTOMOTIVE :
			name = "tab_Automovie";
			break;			
		case SECTION_TYPE.TOY :
			name = "tab_Toy";
			break;			
		case SECTION_TYPE.DINING :
			name = "tab_Dining";
			break;		
		case SECTION_TYPE.ENTERTAINMENT :
			name = "tab_Entertainment";
			break;			
		case SECTION_TYPE.PET :
			name = "tab_Pet";
			break;			
		case SECTION_TYPE.BEAUTY :
			name = "tab_Beauty";
			break;
		default :
			name = "tab_Diable";
			break;			
		}		
		return name;
	}

	
	//	부서 스트링을 리턴
	public string GetDepartMentString(SECTION_TYPE type){
		string str = Str.instance.Get("DEPARTMENT_NAME_GC");
		switch (type){
		case SECTION_TYPE.CONVENIENT_FACILITY :
			str = Str.instance.Get("DEPARTMENT_NAME_CF");
			break;		
		case SECTION_TYPE.GROCERY :
			str = Str.instance.Get("DEPARTMENT_NAME_GC");
			break;		
		case SECTION_TYPE.HOUSEHOLD :
			str = Str.instance.Get("DEPARTMENT_NAME_HH");
			break;	
		case SECTION_TYPE.ELECTRONIC :
			str = Str.instance.Get("DEPARTMENT_NAME_EC");
			break;	
		case SECTION_TYPE.FASHION :
			str = Str.instance.Get("DEPARTMENT_NAME_FS");
			break;			
		case SECTION_TYPE.SPORTS :
			str = Str.instance.Get("DEPARTMENT_NAME_SP");
			break;			
		case SECTION_TYPE.AUTOMOTIVE :
			str = Str.instance.Get("DEPARTMENT_NAME_AM");
			break;			
		case SECTION_TYPE.TOY :
			str = Str.instance.Get("DEPARTMENT_NAME_TY");
			break;			
		case SECTION_TYPE.DINING :
			str = Str.instance.Get("DEPARTMENT_NAME_DN");
			break;		
		case SECTION_TYPE.ENTERTAINMENT :
			str = Str.instance.Get("DEPARTMENT_NAME_EN");
			break;			
		case SECTION_TYPE.PET :
			str = Str.instance.Get("DEPARTMENT_NAME_PT");
			break;			
		case SECTION_TYPE.BEAUTY :
			str = Str.instance.Get("DEPARTMENT_NAME_BY");
			break;
		default :
			str = Str.instance.Get("DEPARTMENT_NAME_GC");
			break;				
		}		
		return str;
	}
	
	public UIAtlas GetSectionAtlas(SECTION_TYPE type)
	{
		return m_AtlasManager.GetSectionAtlas(type);
	}
	
	public UIAtlas GetEmployeeAtlas(EMPLOYEE_TYPE type)
	{
		return m_AtlasManager.GetEmployeeAtlas(type);
	}	
	
	//	직원 초상화 정보
	public string GetEmployeeDesc(EmployeeData eData){
		EMPLOYEE_TYPE type = eData.employee_duty;
		string str = WorldManager.instance.m_DataManager.m_DutyTable.GetDescID(eData.employee_duty);
		//	데이터 스트링을 가져옴
		str = Str.instance.GetString(str);

		//	text replace
		switch (type){
		case EMPLOYEE_TYPE.ADVISOR :
			break;		
		case EMPLOYEE_TYPE.SALES_STAFF :
		case EMPLOYEE_TYPE.SENIOR_SALES_STAFF :
		case EMPLOYEE_TYPE.SALES_MANAGER :
		case EMPLOYEE_TYPE.SENIOR_SALES_MANAGER :
			str = str.Replace("[%employee_value%]", eData.employee_value.ToString());
			break;	
		case EMPLOYEE_TYPE.DEPARTMENT_MANAGER :
		case EMPLOYEE_TYPE.DEPARTMENT_DIRECTOR :
		case EMPLOYEE_TYPE.DEPARTMENT_SENIOR_DIRECTOR :
			string depart = WorldManager.instance.m_DataManager.m_DepartmentTable.GetDepartmentName (eData.employee_department);
			str = str.Replace ("[%employee_department%]", depart);
			str = str.Replace ("[%employee_value%]", eData.employee_value.ToString ());
			break;		
		case EMPLOYEE_TYPE.HR_MANAGER :
		case EMPLOYEE_TYPE.HR_DIRECTOR :
			str = str.Replace("[%employee_value%]", eData.employee_value.ToString());
			break;
		case EMPLOYEE_TYPE.MARKETING_MANAGER :
		case EMPLOYEE_TYPE.MARKETING_DIRECTOR :
			str = str.Replace("[%employee_value%]", eData.employee_value.ToString());
			break;
		case EMPLOYEE_TYPE.FINANCE_MANAGER :
		case EMPLOYEE_TYPE.MAINTENANCE_MANAGER :
			str = str.Replace("[%employee_value%]", eData.employee_value.ToString());
			break;		
		case EMPLOYEE_TYPE.CUSTOMER_SERVICE_MANAGER :
		case EMPLOYEE_TYPE.CUSTOMER_SERVICE_DIRECTOR :
		case EMPLOYEE_TYPE.CUSTOMER_SERVICE_SENIOR_DIRECTOR :
		case EMPLOYEE_TYPE.VIP_MANAGER :
			str = str.Replace("[%employee_value%]", eData.employee_value.ToString());
			break;		
		default :
			break;		
		}
		
		return str;
	}
	
	//	게임 매니저에 함수를 전달한다. 
	public void PushBackFunc(UIEventListener.VoidDelegate func = null ){
		m_SceneList[m_CurSceneType].PushBackFunc( func );		
	}
	
	public void PopBackFunc(){
		m_SceneList[m_CurSceneType].PopBackFunc( );	
	}	
	
	void LateUpdate() {
		#if UNITY_ANDROID || UNITY_WINPHONE
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor) {
			if (m_SceneList != null && Input.GetKeyUp(KeyCode.Escape)) {
				m_SceneList[m_CurSceneType].InputAndroidEscape();
			}
		}
		#endif
	}
}

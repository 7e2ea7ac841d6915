using UnityEngine;

public class Define {
	// 투탑 버전 관리용
	public static int TOP_VERSION = 1;
	// 미들 버전 관리용
	public static int MIDDLE_VERSION = 0;
	// 하단 버전 관리용
	public static int BOTTOM_VERSION = 3;

	/// <summary>
	/// Gives, for example, "1.0.3".
	/// </summary>
	public static string GetVersionStr() {
		return Util.MakeString (TOP_VERSION.ToString (), ".", MIDDLE_VERSION.ToString (), ".", BOTTOM_VERSION.ToString ());
	}

	public static bool IS_TUT = false; // 튜토리얼이 끝났는지!

	public static int MAX_TUT_SEQ = 19; //신입사원 시퀀스 
	public static int MAX_TIP_IDX = 10; // 팁 갯수

	// 기변 좌표계 x1 공용 (기변)
	public static int MANUAL_RESOLUTION_X = 720;
	public static int MANUAL_RESOLUTION_Y = 1280;

	/// <summary>
	/// Section n sits SECTION_SIZE_Y further along y from this start, e.g. 460, 748, 1036.
	/// </summary>
	public static float SECTION_START_POS = 460; //섹션 고정 시작 위치 y축
	public static float SECTION_SIZE_Y = 288;    // 섹션간의 거리
	public static Vector3 NO_POSITION = new Vector3(9999,9999,9999); // BIKINI BOTTOM 

	//5개의 좌표 x축
	public static int[] XPOS = new int[5]{-360,-216,-72,72,216}; 

	public static int SALES_EMPLOY_TIME = 24; // EMPLOYEE 고정 시간(initTime값 설정)

	/// <summary>
	/// The zero values below stay zero until InitData has run.
	/// </summary>
	public static int ONEDAY_SECOND = 0; // 하루를 초 단위로
	public static int OFFSET_EMPLOYEE_TIME = 0; // 사원 근무 시간 차감
	public static int UPGRADE_HQ_TOUCH_SECONT_MIN = 0; // 건물 강화시 걸리는 시간 최소
	public static int UPGRADE_HQ_TOUCH_SECONT_MAX = 0; // 건물 강화시 걸리는 시간 최대
	public static int UPGRADE_SECTION_TOUCH_SECONT_MIN = 0; // 섹션 강화시 걸리는 시간 최소
	public static int UPGRADE_SECTION_TOUCH_SECONT_MAX = 0; // 섹션 강화시 걸리는 시간 최대
	public static float INSTANT_GOLD = 0; // 즉시 끝내기시 비용
	public static float CHECK_MONEY_TIME = 0.01f; // 돈을 올리는 속도
	public static float CHECK_PEOPLE_TIME = 3;  // 처리가 필요한 Idle상태 사람수
	public static int REFRESH_GOLD_TICKET = 0; // 갱신시 필요한 골드 티켓 개수
	public static int SNS_REWARD_GOLD = 5;	//SNS보상 골드티켓 개수
	public static int ADS_REWARD_GOLD = 1;	//ADS보상 골드티켓 개수
	public static int ADS_REWARD_INSTALLTIME = 900;	//신입사원 취침 보상 시간
	/// <summary>
	/// 9/16 = 0.5625, a portrait width-to-height ratio.
	/// </summary>
	public static float DEF_SCREEN_RATIO = 9f/16f;
	public static int LIFETIME_VALUE_PERCENT = 10;
	public static int CSI_PLUS_ON = 81;

	public static float SEC_GAIN_MONEY = 0.0167f; // 1초당 오르는 돈
	public static int PEOPLE_START_OFFSET = 100; // 사람 생성 문자 숫자 차이
	public static float PEOPLE_POS_OFFSETY = 213; //Y축 문자 위치 차이
	public static int VIP_SECOND = 0; // 1일 동안 유지되는 중복 결제 대기 시간
	public static int VIP_DROP_SECOND = 0; // 무료 결제 초 단위 시간
	public static float VIP_GAIN_CASH = 0f; // 무료 결제 드랍 캐쉬 오를 확률

	public static int IDLE_MIN_SECOND = 180;	// 방치 최소 시간
	public static int IDLE_MAX_SECOND = 18000;	// 방치 최대 시간
	/// <summary>
	/// 0.033 means 3.3 percent.
	/// </summary>
	public static double IDLE_CASH_PERCENT = 0.033;	// 방치 캐쉬 3.3%
	public static int TRANS_PEOPLE_MAX = 20;	// 한번에 이동할수 있는 사람의 수
	public static int BONUS_KINDS = 1; // 보너스 종류 1.타이머만 업 2.타이머+금화 업 3.타이머 금화 다이아 업

	/// <summary>
	/// The system table must already be loaded. Row 0 supplies the values, and the tutorial flag is
	/// reset.
	/// </summary>
	public static void InitData(){
		SystemTableData table;
		MonoSingleton<WorldManager>.instance.m_DataManager.m_SystemTable.GetLoadData(0 , out table );

		UPGRADE_HQ_TOUCH_SECONT_MIN	= table.str_con_td_min; //건물 강화 최소 시간
		// One is added to the table maximum, e.g. 10 becomes 11.
		UPGRADE_HQ_TOUCH_SECONT_MAX = table.str_con_td_max + 1; //건물 강화 최대 시간
		UPGRADE_SECTION_TOUCH_SECONT_MIN = table.sct_con_td_min; //섹션 강화 최소 시간
		UPGRADE_SECTION_TOUCH_SECONT_MAX = table.sct_con_td_max + 1; //섹션 강화 최대 시간
		INSTANT_GOLD 				= table.sp_gd_pm; //즉시 완료 금액

		REFRESH_GOLD_TICKET = table.def_refresh_gold; //새로고침 횟수
		OFFSET_EMPLOYEE_TIME 		= table.bs_emp_apl_time; // 차감되는 근무 시간
		ONEDAY_SECOND 			= table.bs_ptemp_time; //하루

		VIP_SECOND 				= table.vip_duration_second; // 버프 시간
		VIP_DROP_SECOND 			= table.vip_tab_drop_second; // 캐쉬 오를 시간
		VIP_GAIN_CASH 				= table.vip_tab_gain_cash; // 캐쉬 증가 확률

		IS_TUT =false;
	}
}

using UnityEngine;

/**
 * system Data Table 데이터 저장 구조체
 * 
*/
public struct SystemTableData
{
    public string language;
    /// <summary>
    /// The level bounds come from table data, and nothing here checks that def_store_level is at
    /// most max_store_level.
    /// </summary>
    public int max_store_level;     // 스토어 최대 레벨
    public int def_store_level;     // 스토어 초기 레벨
    public float day_time;          // 낮 시간
    public float night_time;        // 밤 시간
    public int str_exp;             // 스토어 확장에 사용 될 소모 공간
    public int str_exp_spc;         // 스토어 확장으로 얻는 공간
    public int str_exp_gd;          // 스토어 확장에 소요되는 골드
    public int max_spc;             // 최대 공간 
    public int def_spc;             // 처음 주어지는 공간 숫자
    public int def_csi;             // 최초에 주어지는 CSI
    /// <summary>
    /// A VIP comes once the CSI reaches max_csi, and its arrival takes max_drop_csi off the CSI.
    /// </summary>
    public int max_csi;             // 유저가 보유 할 수 있는 최대 CSI (600)
    public int max_drop_csi;        // 블루랭크를 드랍할 수 있는 최대 CSI(500)
    /// <summary>
    /// The CSI thresholds of the grades, rising from C to S; GetCsiGrade lists them.
    /// </summary>
    public int csi_c;               // C랭크 확률
    public int csi_b;               // B랭크 확률
    public int csi_a;               // A랭크 확률
    public int csi_s;               // S랭크 확률
    public int csr_f_rv;            // FREE CSR
    public int csr_c_rv;            // 그린 CSR
    public int csr_b_rv;            // 블루 CSR
    public int csr_a_rv;            // 옐로우 CSR
    public int csr_s_rv;            // 레드 CSR
    public int csr_c_usc_delay;     // 그린 CSR 가격
    public int csr_b_usc_delay;     // 블루 CSR 가격
    public int csr_a_usc_delay;     // 옐로우 CSR 가격
    public int csr_s_usc_delay;     // 레드 CSR 가격
    public string csr_c_mainicon;   // 그린 CSR 메인 이미지
    public string csr_b_mainicon;   // 블루 CSR 메인 이미지
    public string csr_a_mainicon;   // 옐로우 CSR 메인 이미지
    public string csr_s_mainicon;   // 레드 CSR 메인 이미지
    public string csr_c_hqicon;     // 그린 CSR HQ 이미지
    public string csr_b_hqicon;     // 블루 CSR HQ 이미지
    public string csr_a_hqicon;     // 옐로우 CSR HQ 이미지
    public string csr_s_hqicon;     // 레드 CSR HQ 이미지
    public int def_add_csi;         // 측정 SP 완료 시 지급되는 CSI
    public int drop_csi_delay;      // CSI 드랍 딜레이
    public int drop_csi;            // Idl용 csi가격 (before 1)
    public int csi_up_gold;         // 후원 gsi 가격 (before 70)
    /// <summary>
    /// The cash and gold limits are double, while gold prices elsewhere are int.
    /// </summary>
    public double max_csh;          // 유저 보유 CASH 최대치
    public double def_csh;          // 유저 보유 CASH 기본치
    public double max_gd;           // 유저 보유 골드 최대치
    public double def_gd;           // 유저 보유 골드 기본
    public float sp_gd_pm;          // 1SP = 골드 100개
    public int max_emp;             // 고용 가능 최대 종업원
    public int max_emp_slot;        // 종업원 슬롯 최대 숫자
    public int def_emp_slot;           // 종업원 슬롯 기본 숫자
    public int bs_emp_apl_time;        // 고용대기 기본 시간
    public int bs_ptemp_time;          // 신입사원 기본 시간
    public int bs_ptemp_re_time;     // 신입사원 재시도 시간
    /// <summary>
    /// Each min/max pair bounds one construction time, one pair for sections and one for the store.
    /// </summary>
    public int sct_con_td_min;      //섹션 건설 공사 시간 - SS
    public int sct_con_td_max;      //섹션 건설 공사 시간 - MAX
    public int str_con_td_min;      //스토어 건설 공사 시간 - SS
    public int str_con_td_max;      //스토어 건설 공사 시간 - MAX
    public int def_demolish_gold;   // 강아지 섹션 철거 방식 선택시 초기 재화 설정 
    public int def_refresh_gold;    // 강아지 섹션 리뉴얼 방식 선택시 초기 재화 설정
    /// <summary>
    /// The "dealy" spelling matches the CSV column names.
    /// </summary>
    public int qsc_cash_dealy;      // 현금 자동 지급 딜레이
    public float qsc_cash_value;    // 기본 자동 지급 기본 지급 값
    public int qsc_gold_dealy;      // 골드 자동 지급 딜레이
    public int qsc_gold_value;      // 골드 자동 지급 기본 값
    public int qsc_csi_dealy;       //CSI 자동 지급 딜레이
    public int qsc_csi_value;       //CSI 자동 지급 기본 값
    public int qsc_bonus_dealy;     // 부스트 자동 지급 딜레이
    public int qsc_dog_value;       // 강아지 자동 지급 기본 값
    /// <summary>
    /// In seconds, so a value of 3600 gives one hour of VIP.
    /// </summary>
    public int vip_duration_second; // VIP 유효기간(초)
    public int vip_tab_drop_second; // VIP tab reward 지급시간(초)
    public float vip_tab_gain_cash; // VIP tap revard 지급 기본값
    public int max_section_level;   // 섹션 최대 레벨
    public int csr_drop_csi;    // csr에서 드랍하는 csi
    public int min_csi; // CSI 최소 개수
    
}

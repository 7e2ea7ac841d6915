using UnityEngine;

/**
 * 섹션 레벨 데이터 저장 구조체
 * 
 * @param  section_numcode
 * @param  section_level           
 * @param  section_attribute       
 * @param  section_purchase_cash   
 * @param  section_purchase_goldticket 
 * @param  section_purchase_type       
 * @param  section_install_second      
 * @param  section_def_ppm             
 * @param  section_def_max             
 * @param  section_sp                  
 * @param  section_upgradable     //강아지 섹션 레벨업 여부  
 * @param  section_usc            //강아지 섹션 레벨업 재화 cash/goldticket
 * @param  section_upgrade_ppm    
 * @param  section_upgrade_max    
 * @param  section_upgrade_cash   
 * @param  section_upgrade_second 
 * @param  section_period_begin            // 특수 섹션 시작일자
 * @param  section_period_end              // 특수 섹션 종료일자
 * @param  section_expire_ppm              // 특수 섹션 만료 후 생산량
 * @param  section_expire_max              // 특수 섹션 만료 후 최대치
 * @param  section_skill_code              // 섹션 스킬 코드
*/
public struct SectionLevelData
{
    /// <summary>
    /// One row per pair of section_numcode and section_level.
    /// </summary>
    public int section_numcode;
    public int section_level;
    public int section_attribute;     //생산형/판매형/멀티형 (도움 마크)
    public double section_purchase_cash;
    public double section_purchase_goldticket;
    public int section_purchase_type;
    public int section_install_second;
    /// <summary>
    /// Per minute, as the field names say. A rate of 60 gives 1 per second.
    /// </summary>
    public double section_def_ppm;        // 기본 생산량 (def production per minute)
    public double section_def_max;        // 저장 가능량 (max storage)
    public int section_sp;
    public int section_upgradable;     
    public string section_usc;  
    public double section_upgrade_ppm;     // 레벨업 추가 생산량
    public double section_upgrade_max;     // 레벨업 추가 저장량
    public double section_upgrade_cash;
    public int section_upgrade_second;
    /// <summary>
    /// Held as plain ints, and their date encoding is not fixed here.
    /// </summary>
    public int section_period_begin;            // 특수 섹션 시작일자
    public int section_period_end;              // 특수 섹션 종료일자
    public double section_expire_ppm;           // 특수 섹션 만료 후 생산량
    public double section_expire_max;           // 특수 섹션 만료 후 최대치
    public int section_skill_code;              // 섹션 스킬 코드
    /// <summary>
    /// The lock fields are ints here. In CustomerData and EmployeeData the matching fields are also
    /// int, except the department codes, which are DEPARTMENT_TYPE.
    /// </summary>
    public int section_lock_def;                    // SPACE 달성 시
    public int section_lock_general;                // 일반 국장 고용 시
    public int section_lock_expire;                 // 특수 섹션의 경우 이용시간 이후 조건 미달 시 true
    public int section_lock_dept;                   // 특정 부서 국장 고용 시
    /// <summary>
    /// Compared against DEPARTMENT_TYPE numbers, so valid codes are 10–21 or -1.
    /// </summary>
    public int section_unlock_dept_code;            // 해금시킬 부서 코드
    public int section_lock_store_level;       // 스토어 레벨 달성 시 
    public int section_unlock_store_level;          // 해금시킬 스토어 레벨
}

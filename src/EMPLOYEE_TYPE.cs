using UnityEngine;

/**
 * 종업원 enum
 * 
*/
public enum EMPLOYEE_TYPE
{
    /// <summary>
    /// Values are implicit: ADVISOR is 0 and VIP_MANAGER is 17. DutyData, EmployeeData and
    /// HQListData all store these numbers, so inserting or reordering a member changes what every
    /// stored code means.
    /// </summary>
    ADVISOR,                    // 안내실전담
    SALES_STAFF,                // 점원
    SENIOR_SALES_STAFF,         // 점장
    SALES_MANAGER,              // 구역팀장
    SENIOR_SALES_MANAGER,       // 구역담당
    DEPARTMENT_MANAGER,         // 부서팀장
    DEPARTMENT_DIRECTOR,        // 부서담당
    DEPARTMENT_SENIOR_DIRECTOR, // 충력대장
    HR_MANAGER,                 // 인사팀장
    HR_DIRECTOR,                // 인사담당
    MARKETING_MANAGER,          // 마케팅팀장
    MARKETING_DIRECTOR,         // 마케팅담당
    FINANCE_MANAGER,            // 재정팀장
    MAINTENANCE_MANAGER,        // 설비팀장
    CUSTOMER_SERVICE_MANAGER,   // 고객팀장
    CUSTOMER_SERVICE_DIRECTOR,  // 고객담당
    CUSTOMER_SERVICE_SENIOR_DIRECTOR, // 고객대본부장
    VIP_MANAGER                 // VIP 담당 
}

/**
 * 종업원 데이터 저장 구조체
 * 
 * @param  employee_numcode
 * @param  employee_position
 * @param  employee_duty
 * @param  employee_department
 * @param  employee_str_firstname
 * @param  employee_str_lastname
 * @param  employee_str_duty
 * @param  employee_image_file
 * @param  employee_gender
 * @param  employee_fire_enable
 * @param  employee_ability_type
 * @param  employee_value
 * @param  employee_price_cash
 * @param  employee_price_gold
 * @param  employee_apply_chance
 * @param  employee_apply_time
 * @param  employee_autogain_time
 * @param  employee_lock_def
 * @param  employee_lock_general
 * @param  employee_lock_dept
 * @param  employee_unlock_dept_code
 * @param  employee_lock_store_level
 * @param  employee_unlock_store_level
*/
public struct EmployeeData
{
    public int employee_numcode;
    /// <summary>
    /// EMPLOYEE_POSITION has no 0 member, so a default EmployeeData holds a position that is
    /// neither HQ nor SALES.
    /// </summary>
    public EMPLOYEE_POSITION employee_position;
    public EMPLOYEE_TYPE employee_duty;
    public DEPARTMENT_TYPE employee_department;
    public string employee_str_firstname;
    public string employee_str_lastname;
    public string employee_str_duty;
    public int employee_image_file;
    public int employee_gender;
    public int employee_fire_enable;
    public string employee_ability_type;
    public float employee_value;
    public double employee_price_cash;
    public int employee_price_gold;
    public int employee_apply_chance;
    public int employee_apply_time;
    public float employee_autogain_time;
    public int employee_lock_def;
    public int employee_lock_general;
    /// <summary>
    /// The lock and unlock department fields are DEPARTMENT_TYPE, so -1 (DP_NONE), 0 (DP_ADVISOR)
    /// and 10–21 are their valid values. Their int twins in SectionLevelData compare against the
    /// same numbers.
    /// </summary>
    public DEPARTMENT_TYPE employee_lock_dept;
    public DEPARTMENT_TYPE employee_unlock_dept_code;
    public int employee_lock_store_level;
    public int employee_unlock_store_level;
}

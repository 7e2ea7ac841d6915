using UnityEngine;


/**
 * 직급 데이터 저장 구조체
 * 
 * @param  duty_numcode
 * @param  duty_name_id
 * @param  duty_des_id
 * @param  duty_position
 * @param  duty_apply_chance
*/
public struct DutyData
{
    /// <summary>
    /// Typed EMPLOYEE_TYPE, so the codes run from 0 (ADVISOR) to 17 (VIP_MANAGER).
    /// </summary>
    public EMPLOYEE_TYPE duty_numcode;
    public string duty_name_id;
    public string duty_des_id;
    public int duty_position;
    public int duty_apply_chance;
}

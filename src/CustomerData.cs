using UnityEngine;


/**
 * 손님 데이터 저장 구조체
 * 
 * @param  customer_numcode
 * @param  customer_prefab
 * @param  customer_lock_def
 * @param  customer_lock_general
 * @param  customer_lock_dept
 * @param  customer_unlock_dept_code
 * @param  customer_lock_store_level
 * @param  customer_unlock_store_level
*/
public struct CustomerData
{
    public int customer_numcode;
    public string customer_prefab;
    public int customer_lock_def;
    public int customer_lock_general;
    /// <summary>
    /// Typed DEPARTMENT_TYPE, so DP_NONE (-1), DP_ADVISOR (0) and the 10–21 department codes are
    /// the valid values.
    /// </summary>
    public DEPARTMENT_TYPE customer_lock_dept;
    public DEPARTMENT_TYPE customer_unlock_dept_code;
    public int customer_lock_store_level;
    public int customer_unlock_store_level;
}

using UnityEngine;

/**
 * HQList 데이터 저장 구조체
 * 
 * @param int id;
 * @param int sort;
 * @param string str_name_id_1;
 * @param string str_name_id_2;
 * @param string color;
 * @param EMPLOYEE_TYPE employee_type;
 * @param DEPARTMENT_TYPE employee_department;
 * @param bool hide;
 * @param DEPARTMENT_TYPE hqlist_unlock_dept_code;
 * @param int hqlist_unlock_store_level;
 */
public struct HQListData
{
    public int id;
    public int sort;
    public string str_name_id_1;
    public string str_name_id_2;
    public string color;
    /// <summary>
    /// These fields store enum numbers. Both enums use implicit values in places, so inserting a
    /// member shifts what saved rows mean.
    /// </summary>
    public EMPLOYEE_TYPE employee_type;
    public DEPARTMENT_TYPE  employee_department;
    public bool hide;
    public DEPARTMENT_TYPE hqlist_unlock_dept_code;
    public int hqlist_unlock_store_level;
}

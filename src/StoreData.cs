using UnityEngine;

/**
 * 스토어 데이터 저장 구조체
 * 
 * @param  storeLv
 * @param  storeName
 * @param  str_img_day
 * @param  str_img_night
 * @param  str_up
 * @param  str_exp_spc
 * @param  str_up_sp
 * @param  str_up_csh
 * @param  str_up_gd
 * @param  str_up_time
*/
public struct StoreData
{
    public int storeLv;
    public string storeName;
    public string str_img_day;
    public string str_img_night;
    public int str_up;
    public int str_exp_spc;
    public int str_up_sp;
    /// <summary>
    /// Cash costs are double while gold costs are int, the same split used in EmployeeData.
    /// </summary>
    public double str_up_csh;
    public int str_up_gd;
    public int str_up_time;
}

using UnityEngine;

/**
 * 마케팅 데이터 저장 구조체
 * 
 * @param  marketing_code
 * @param  marketing_name_id
 * @param  marketing_des_id
 * @param  marketing_type
 * @param  marketing_icon
 * @param  marketing_scticon
 * @param  marketing_btnimg
 * @param  marketing_second
 * @param  marketing_value
 * @param  marketing_purchase
*/
public struct MarketingData
{
    public int marketing_code;
    public string marketing_name_id;
    public string marketing_des_id;
    /// <summary>
    /// Typed MARKETING_TYPE, so a row can hold TYPE_NONE (-1) as well as 0–3.
    /// </summary>
    public MARKETING_TYPE marketing_type;
    public string marketing_icon;
    public string marketing_scticon;
    public string marketing_btnimg;
    public int marketing_second;
    public int marketing_value;
    public int marketing_purchase;
}

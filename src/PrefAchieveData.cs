using UnityEngine;

//
//Class Name : PrefAchieveData 
//Brief Setting : 업적 데이터 저장,관리
//
[System.Serializable]

public struct PrefAchieveData
{
    /// <summary>
    /// Serialized under this field name, so renaming it stops saved data from loading into it.
    /// </summary>
    public PrefAchieveInfo[] m_DataShopInfo;
}

//
//Class Name : PrefAchieveInfo 
//Brief Setting : 업적 정보 저장
//
[System.Serializable]
public struct PrefAchieveInfo
{
    public int achieveIndex;            // 인덱스
    public bool isComplete;             // 사용 여부
}

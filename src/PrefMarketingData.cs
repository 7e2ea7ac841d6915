using UnityEngine;

//
//Class Name : PrefMarketingData 
//Brief Setting : 마켓팅 아이템 데이터 저장,관리
//
[System.Serializable]

public struct PrefMarketingData
{
    /// <summary>
    /// The array stays null until it is assigned. Each entry pairs an index and number with an int
    /// endTime.
    /// </summary>
    public PrefMarketingInfo[] m_DataMarketingInfos;
}

//
//Class Name : PrefMarketingInfo 
//Brief Setting : 마켓팅 아이템
//
[System.Serializable]
public struct PrefMarketingInfo
{
    public int marketingIndex;          // 인덱스
    public int marketingNumber;         // 번호
    public int endTime;                 // 남은 시간
}

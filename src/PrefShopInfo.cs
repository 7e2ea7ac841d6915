using UnityEngine;

//
//Class Name : PrefShopInfo 
//Brief Setting : 섹션 정보 저장
//
[System.Serializable]
public struct PrefShopInfo
{
    public int section_numcode;         // 섹션 생성한 숫자 코드
    public int sectionLevel;            // 섹션 레벨
    public int startIndex;              // 시작 인덱스
    /// <summary>
    /// A double, while PrefStaff.time is an int, so copying between them drops the fraction.
    /// </summary>
    public double time;                 // 남은 시간
    public bool isActive;               // 현재 구동 여부
}

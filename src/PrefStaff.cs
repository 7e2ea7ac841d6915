using UnityEngine;

//
//Class Name : PrefStaff 
//Brief Setting : 임시 직원 정보 저장
//
[System.Serializable]
public struct PrefStaff
{
    /// <summary>
    /// A default entry has code 0 with both flags false.
    /// </summary>
    public int staffCodes;              // 직원 식별 코드
    public int time;                    // 남은 시간
    public bool isUsed;                 // 사용 여부
    public bool isActive;               // 현재 구동 여부
}

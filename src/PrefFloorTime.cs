using UnityEngine;

//
//Class Name : PrefFloorTime
//Brief Setting : 매출 발생 시간을 저장
//
public struct PrefFloorTime
{
    /// <summary>
    /// Stored as double, unlike the int times in PrefStaff and the idle records.
    /// </summary>
    public double time;             // 시간
}

using UnityEngine;

//
//Class Name : PrefFloorStaff 
//Brief Setting : 임시 직원 리스트 저장
//
public struct PrefFloorStaff
{
    /// <summary>
    /// Holds PrefStaff entries, and stays null until it is assigned.
    /// </summary>
    public PrefStaff[] m_DataStaffs;
}

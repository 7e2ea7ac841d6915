using UnityEngine;

//
//Class Name : PrefEmployeeData 
//Brief Setting : 종업원 데이터를 Pref에 저장
//
[System.Serializable]
public struct PrefEmployeeData
{
    /// <summary>
    /// Serializable wrapper around one employee code.
    /// </summary>
    public int employee_numcode;
}

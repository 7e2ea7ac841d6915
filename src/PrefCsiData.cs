using UnityEngine;

//
//Class Name : PrefCsiData
//Brief Setting : CSI 데이터 저장,관리
//
[System.Serializable]
public struct PrefCsiData
{
    /// <summary>
    /// Serializable wrapper around one int, so it can be stored as an object.
    /// </summary>
    public int m_CsiNum;
}

using UnityEngine;

//
//Class Name : PrefFloorShop 
//Brief Setting : Section 데이터 저장,관리
//
[System.Serializable]

public struct PrefFloorShop
{
    /// <summary>
    /// The array stays null until it is assigned.
    /// </summary>
    public PrefShopInfo[] m_DataShopInfo;
}

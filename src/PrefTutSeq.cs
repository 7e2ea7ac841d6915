using UnityEngine;

//
//Class Name : PrefTutSeq 
//Brief Setting : 튜토리얼 셋팅
//
[System.Serializable]
public struct PrefTutSeq
{
    /// <summary>
    /// A new record starts at sequence 0.
    /// </summary>
    public int m_TutSeq;
}

using UnityEngine;

//
//Class Name : PrefIdleStartTime
//Brief Setting : 광고 시청해 Idle 보상 증가 했을 시, 그 시작 시간을 저장하기 위함
//
[System.Serializable]
public struct PrefIdleStartTime
{
    /// <summary>
    /// Stored as int, and 0 is also the value of a freshly made record.
    /// </summary>
    public int m_IdleStartTime;
}

using UnityEngine;

//
//Class Name : PrefLastIdleTime
//Brief Setting : Idle보상을 받은 유저가 해당 보상 받을 당시의 idle 시간을 저장.
//
public struct PrefLastIdleTime
{
    /// <summary>
    /// Stored as int, and 0 is also the value of a freshly made record.
    /// </summary>
    public int m_LastIdleTime;
}

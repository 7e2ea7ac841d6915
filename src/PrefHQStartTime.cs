using UnityEngine;

/**
 * 본사 업그레이드 시작 시간을 저장
 * 
 * @param m_UpgrageStartTime : 업그레이드 시작 시간
*/
[System.Serializable]
public struct PrefHQStartTime
{
    /// <summary>
    /// The field is read back by this exact name, so keep its spelling as it stands.
    /// </summary>
    public int m_UpgrageStartTime;
}

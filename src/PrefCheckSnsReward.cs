using UnityEngine;

//
//Class Name : PrefCheckSnsReward
//Brief Setting : 각 SNS 별 최초 1회 리워드를 알리기 위한 변수
//
[System.Serializable]
public struct PrefCheckSnsReward
{
    /// <summary>
    /// A new record starts with all four flags false.
    /// </summary>
    public bool checkRewardFacebook;
    public bool checkRewardInstagram;
    public bool checkRewardTwitter;
    public bool checkRewardRateUs;
}

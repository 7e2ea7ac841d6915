using UnityEngine;

//
//Class Name : PrefOnOffBGM
//Brief Setting : PlayerPref에 세팅된 On,Off 값 받아서 배경 사운드 세팅한다  
//
[System.Serializable]
public struct PrefOnOffBGM
{
    /// <summary>
    /// A freshly made record reads as false.
    /// </summary>
    public bool b_OnOffBGM;         // BGM 온오프
}

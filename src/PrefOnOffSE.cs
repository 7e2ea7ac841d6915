using UnityEngine;



//
//Class Name : PrefOnOffSE
//Brief Setting : PlayerPref에 세팅된 On,Off 값 받아서 효과음 사운드 세팅한다  
//
public struct PrefOnOffSE
{
    /// <summary>
    /// A freshly made record reads as false.
    /// </summary>
    public bool b_OnOffSE;              // SE 온오프
}

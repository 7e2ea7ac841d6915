/*
 * Serializable record of a level, three double amounts and an SP total.
 */
using UnityEngine;


[System.Serializable]
public struct GameInit
{
    public int level;
    public double gainMoney;
    public double money;
    public double goldTicket;
    public int totalSP;
}

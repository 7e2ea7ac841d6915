using UnityEngine;

public enum EMPLOYEE_POSITION
{
    /// <summary>
    /// Starts at 1, so a default field holding 0 matches neither member.
    /// </summary>
    HQ = 1,                 // 본사 직원
    SALES = 2               // 현장 직원
}

using UnityEngine;

/// <summary>
/// Tip indexes passed to TipBox.CreateTipBox from outside the tutorial.
/// </summary>
public static class WHERE__TIP_BOX
{
	public const int COMMON = 0;	// the first tip; help mode pages on from here
}

/*
 * Holds Google Play Games resource IDs as compile-time string constants.
 */
using UnityEngine;

public static class GPGSIds
{
    public const string leaderboard_asset_value = "LEADERBOARD_ID_PLACEHOLDER";
}

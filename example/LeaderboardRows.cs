// The leaderboard rows view placed in the menu's leaderboards dialog.
using UnityEngine;

public static class LeaderboardRows
{
    public static void Place(Transform dialog)
    {
    }
}

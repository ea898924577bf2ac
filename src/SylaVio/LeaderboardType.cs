/*
 * The two leaderboards, whose int values MenuScene passes to LoadLeaderBoard.
 */
namespace SylaVio
{
    public enum LeaderboardType
    {
        BeardyCameTheBottle,
        BeardyCatchTheBottle,
    }
}

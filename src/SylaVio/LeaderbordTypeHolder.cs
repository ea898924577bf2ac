/*
 * Reports which leaderboard an object belongs to.
 */
namespace SylaVio
{
    public interface LeaderbordTypeHolder
    {
        LeaderboardType GetLeaderboardType();
    }
}

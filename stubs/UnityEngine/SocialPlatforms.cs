// Stand-in for the Unity engine: UnityEngine.SocialPlatforms interfaces. Renders nothing; runs scripts frame by frame.
namespace UnityEngine.SocialPlatforms
{
    public interface IScore
    {
        string formattedValue { get; }
        string userID { get; }
        int rank { get; }
    }
}

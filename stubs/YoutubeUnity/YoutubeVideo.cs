// Stand-in for the YoutubeUnity video plug-in: only the member this game calls, handed on to YoutubeExplode.
using System.Linq;
using YoutubeExplode;
using YoutubeExplode.Videos.Streams;

namespace YoutubeUnity
{
    public class YoutubeVideo
    {
        public static readonly YoutubeVideo Instance = new YoutubeVideo();
        readonly YoutubeClient client = new YoutubeClient();

        public string RequestVideo(string videoId, int maxHeight)
        {
            var manifest = client.Videos.Streams.GetManifestAsync(videoId).AsTask().GetAwaiter().GetResult();
            return manifest.GetMuxedStreams().Where(s => s.VideoQuality.MaxHeight <= maxHeight).GetWithHighestVideoQuality().Url;
        }
    }
}

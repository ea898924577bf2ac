// Stand-in for the Appodeal ad SDK (AppodealAds.Unity.Api/Common): only the members this game calls; no ad network.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed();
    }

    public interface ISkippableVideoAdListener
    {
        void onSkippableVideoLoaded();
        void onSkippableVideoFailedToLoad();
        void onSkippableVideoShown();
        void onSkippableVideoFinished();
        void onSkippableVideoClosed();
    }
}

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        public const int SKIPPABLE_VIDEO = 2;
        public const int REWARDED_VIDEO = 128;

        static IRewardedVideoAdListener rewardedListener;
        static ISkippableVideoAdListener skippableListener;
        static int loaded;

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            rewardedListener = listener;
        }

        public static void setSkippableVideoCallbacks(ISkippableVideoAdListener listener)
        {
            skippableListener = listener;
        }

        public static void disableLocationPermissionCheck()
        {
        }

        public static void confirm(int adTypes)
        {
        }

        /// <summary>
        /// Unlike the real SDK, which loads ads over the network and reports later, the stub marks
        /// the types loaded and fires the loaded callbacks at once.
        /// </summary>
        public static void initialize(string appKey, int adTypes)
        {
            loaded |= adTypes;
            if ((adTypes & REWARDED_VIDEO) != 0 && rewardedListener != null)
                rewardedListener.onRewardedVideoLoaded();
            if ((adTypes & SKIPPABLE_VIDEO) != 0 && skippableListener != null)
                skippableListener.onSkippableVideoLoaded();
        }

        public static bool isLoaded(int adTypes)
        {
            return (loaded & adTypes) != 0;
        }

        public static bool show(int adTypes)
        {
            // No ad is displayed: shown, finished (amount 0, empty name) and closed all fire
            // immediately.
            if ((loaded & adTypes & REWARDED_VIDEO) != 0 && rewardedListener != null)
            {
                rewardedListener.onRewardedVideoShown();
                rewardedListener.onRewardedVideoFinished(0, string.Empty);
                rewardedListener.onRewardedVideoClosed();
                return true;
            }
            if ((loaded & adTypes & SKIPPABLE_VIDEO) != 0 && skippableListener != null)
            {
                skippableListener.onSkippableVideoShown();
                skippableListener.onSkippableVideoFinished();
                skippableListener.onSkippableVideoClosed();
                return true;
            }
            return false;
        }
    }
}

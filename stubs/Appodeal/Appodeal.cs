// Stand-in for the Appodeal ad SDK, which cannot be had here: Appodeal hands each call to the
// client from AppodealAdsClientFactory; the Android client is a plain stand-in of the ad network.
using System;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int REWARDED_VIDEO = 2;

        static IAppodealAdsClient client;

        static IAppodealAdsClient Client
        {
            get { return client ?? (client = AppodealAdsClientFactory.GetAppodealAdsClient()); }
        }

        public static void initialize(string appKey, int adTypes)
        {
            Client.initialize(appKey, adTypes);
        }

        public static void disableNetwork(string network)
        {
            Client.disableNetwork(network);
        }

        public static void disableLocationPermissionCheck()
        {
            Client.disableLocationPermissionCheck();
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            Client.setRewardedVideoCallbacks(listener);
        }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener)
        {
            Client.setInterstitialCallbacks(listener);
        }

        public static bool isLoaded(int adTypes)
        {
            return Client.isLoaded(adTypes);
        }

        public static bool show(int adTypes)
        {
            return Client.show(adTypes);
        }
    }
}

namespace AppodealAds.Unity.Common
{
    public interface IAppodealAdsClient
    {
        void initialize(string appKey, int adTypes);
        void disableNetwork(string network);
        void disableLocationPermissionCheck();
        void setRewardedVideoCallbacks(IRewardedVideoAdListener listener);
        void setInterstitialCallbacks(IInterstitialAdListener listener);
        bool isLoaded(int adTypes);
        bool show(int adTypes);
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed(bool finished);
    }

    public interface IInterstitialAdListener
    {
        void onInterstitialShown();
        void onInterstitialClosed();
    }
}

namespace AppodealAds.Unity.Android
{
    using AppodealAds.Unity.Api;

    /// <summary>
    /// Loads an ad of each type given to initialize and plays it at once when shown. NoFill (or
    /// ADS_NO_FILL=1) leaves every ad unloaded; CloseEarly (or ADS_CLOSE_EARLY=1) closes a video
    /// before its end.
    /// </summary>
    public class AndroidAppodealClient : IAppodealAdsClient
    {
        public static bool NoFill = Environment.GetEnvironmentVariable("ADS_NO_FILL") == "1";
        public static bool CloseEarly = Environment.GetEnvironmentVariable("ADS_CLOSE_EARLY") == "1";

        int loaded;
        IRewardedVideoAdListener rewarded;
        IInterstitialAdListener interstitial;

        public void initialize(string appKey, int adTypes)
        {
            // Marks the given types loaded at once; Appodeal instead loads ads in the background
            // after initialize.
            loaded |= adTypes;
        }

        /// <summary>
        /// Does nothing in this stub; Appodeal stops requesting ads from the named network.
        /// </summary>
        public void disableNetwork(string network)
        {
        }

        /// <summary>
        /// A no-op here as well; Appodeal skips its location permission check.
        /// </summary>
        public void disableLocationPermissionCheck()
        {
        }

        public void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            rewarded = listener;
        }

        public void setInterstitialCallbacks(IInterstitialAdListener listener)
        {
            interstitial = listener;
        }

        public bool isLoaded(int adTypes)
        {
            return !NoFill && (loaded & adTypes) == adTypes;
        }

        public bool show(int adTypes)
        {
            if (!isLoaded(adTypes))
                return false;
            // Appodeal fires these callbacks later, as the ad plays; this stub calls them all
            // before show returns, and always with the same reward of 1 named "reward".
            if (adTypes == Appodeal.REWARDED_VIDEO)
            {
                rewarded.onRewardedVideoShown();
                if (!CloseEarly)
                    rewarded.onRewardedVideoFinished(1, "reward");
                rewarded.onRewardedVideoClosed(!CloseEarly);
            }
            else
            {
                interstitial.onInterstitialShown();
                interstitial.onInterstitialClosed();
            }
            return true;
        }
    }
}

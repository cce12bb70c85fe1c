/*
 * Connects the game to the Appodeal SDK. Awake sets up and initializes interstitial and
 * rewarded-video ads, then registers this object for both sets of callbacks. Before calling
 * WatchADS, callers set state to the reward they want. The rewarded-video callbacks read state to
 * grant gems, coins or an ad box through GetDrop, then reset it to none. GetDrop shows
 * interstitials after repeated box openings, and onInterstitialShown resets that count.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class ADSController : MonoBehaviour, IRewardedVideoAdListener, IInterstitialAdListener
{
    public const string APP_KEY = "YOUR_APPODEAL_APP_KEY";
    public GameManager GM;
    public AdState state;

     private void Awake()
    {
        Appodeal.disableNetwork("inmobi");
        Appodeal.disableNetwork("yandex");
        Appodeal.disableLocationPermissionCheck();
        // The two ad-type flags are combined with a bitwise OR, so only these two ad types are
        // initialized.
        Appodeal.initialize(APP_KEY, Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO);
 
        // Callbacks are registered after initialize, and this component implements both listener
        // interfaces.
        Appodeal.setRewardedVideoCallbacks(this);
        Appodeal.setInterstitialCallbacks(this);
    }
    /// <summary>
    /// The caller must set state first. When no video is loaded, the request is dropped and state
    /// is cleared, so nothing is granted later.
    /// </summary>
    public void WatchADS()
    {
        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO)){
            Appodeal.show(Appodeal.REWARDED_VIDEO);
        }
        else{
            GM.View("An error occurred while trying to download ads");
            state = AdState.none;
        }
    }
    public void GetAds()
    {
        if(Appodeal.isLoaded(Appodeal.INTERSTITIAL))
            Appodeal.show(Appodeal.INTERSTITIAL);
    }
 
    /// <summary>
    /// Only the unfinished case is handled here. A finished view is rewarded in
    /// onRewardedVideoFinished, which clears state itself.
    /// </summary>
    public void onRewardedVideoClosed(bool finished)
    {
        if(!finished){
            if(state == AdState.box)
                GM.View("You have not watched the ad until the end, the chest will not be issue!");
            if(state == AdState.gems)
                GM.View("You have not watched the ad until the end, the gems will not be issue!");
            if(state == AdState.coins)
                GM.View("You have not watched the ad until the end, the gold will not be issue!");
            state = AdState.none;
        }
    }
 
    public void onRewardedVideoFailedToLoad()
    {
    }
 
    /// <summary>
    /// The amount and name passed by the SDK are ignored. The rewards are the fixed values below,
    /// chosen by state.
    /// </summary>
    public void onRewardedVideoFinished(int amount, string name)
    {
        if(state == AdState.box)
            GM.getDrop.GetAdBox();
        if(state == AdState.gems){
            GM.View("50 gems credited to your account");
            GameManager.js.Gems += 50;
            GameManager.js.CollectGems += 50;
        }
        if(state == AdState.coins){
            GM.View("400 coins credited to your account");
            GameManager.js.Coins += 400;
            GameManager.js.CollectCoins += 400;
        }
        state = AdState.none;
    }

    public void onRewardedVideoLoaded()
    {
    }
 
    public void onRewardedVideoShown()
    {
    }

    public void onInterstitialLoaded(bool isPrecache)
    {
    }
 
    public void onInterstitialFailedToLoad()
    {
    }
 
    public void onInterstitialShown()
    {
        // Restarts the box-opening count that GetDrop.CheckBox uses to decide when to show an
        // interstitial.
        GetDrop.countBox = 0;
    }
 
    public void onInterstitialClosed()
    {
    }
 
    public void onInterstitialClicked()
    {
    }

    public void GetCoins()
    {
        GM.Click();
        state = AdState.coins;
        WatchADS();
    }
    public void GetGems()
    {
        GM.Click();
        state = AdState.gems;
        WatchADS();
    }

    public enum AdState
    {
        none,
        box,
        gems,
        coins,
        tickets
    }
}

// Stand-in for the ad SDK's manager: banners and interstitials print what a real ad would show; a
// rewarded ad is always ready, and its video ends at once and grants its reward by sending "magicPen"
// to the object named LevelManager.
using UnityEngine;

public class AdMobManager : MonoBehaviour
{
    public void Init()
    {
        Debug.Log("ad: init");
    }

    public void bannerShow_1()
    {
        Debug.Log("ad: banner 1");
    }

    public void bannerShow_2()
    {
        Debug.Log("ad: banner 2");
    }

    public void ShowInterstitialAd()
    {
        Debug.Log("ad: interstitial");
    }

    public bool isRewardAdsReady()
    {
        return true;
    }

    public void unityAdsShow()
    {
        Debug.Log("ad: rewarded video, reward granted");
        GameObject.Find("LevelManager").SendMessage("magicPen");
    }
}

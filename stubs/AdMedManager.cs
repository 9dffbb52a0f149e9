// Stand-in for the ad mediation service: no ad network is reached; what it would show or hide is printed.
using UnityEngine;

public class AdMedManager
{
    public static AdMedManager Instance { get; } = new AdMedManager();

    public void ShowInterstitial() => Debug.Log("Ad: interstitial shown");
    public void HideBanner() => Debug.Log("Ad: banner hidden");
}

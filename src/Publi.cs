/*
 * Enables Chartboost ad auto-caching; Instir shows a home-screen interstitial.
 */
using UnityEngine;

using ChartboostSDK;

public class Publi : MonoBehaviour {

void Start()
{
    Chartboost.setAutoCacheAds(true);


}

    void Update()
    {

    }

    public void Instir()
    {
        Chartboost.showInterstitial(CBLocation.HomeScreen);
    }

}

// Stand-in for the Chartboost ad SDK (namespace ChartboostSDK): no ad network. It prints which ad
// would show at which location and keeps what it showed, with the members that the scripts call.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public class CBLocation
    {
        readonly string nombre;
        CBLocation(string nombre) { this.nombre = nombre; }

        public static readonly CBLocation Default = new CBLocation("Default");
        public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");

        public override string ToString() { return nombre; }
    }

    public static class Chartboost
    {
        /// <summary>Every ad shown, as "interstitial at Home Screen".</summary>
        public static readonly List<string> mostrados = new List<string>();
        public static bool autoCache;

        public static void setAutoCacheAds(bool autoCacheAds) { autoCache = autoCacheAds; }
        public static void showInterstitial(CBLocation location) { Mostrar("interstitial", location); }
        public static void showRewardedVideo(CBLocation location) { Mostrar("rewarded video", location); }

        static void Mostrar(string anuncio, CBLocation lugar)
        {
            string texto = anuncio + " at " + lugar;
            mostrados.Add(texto);
            Console.WriteLine("Ad: " + texto);
        }
    }
}

/*
 * The plugin calls init, then begin-load, then checks readiness before each show.
 */
namespace Dordevel
{
    public interface INetworkInterstitial
    {
        void OnInitInterstitial();
        void OnBeginLoadInterstitial();
        bool IsInterstitialReady();
        void ShowInterstitial();
        bool IsInterstitialEnabled();
    }
}

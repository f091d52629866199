// Stand-in for the ad SDKs (YFAPI.ADV and CSJ.Scripts.Unity): no ad shows here; each call says which ad it would show.
namespace YFAPI.ADV
{
    public class YFAdvMgr
    {
        public static YFAdvMgr Instance { get; } = new YFAdvMgr();

        public void ShowExpressFullScreenVideoAd() => UnityEngine.Debug.Log("Ad: express full-screen video");

        public void ShowExpressBannerAd() => UnityEngine.Debug.Log("Ad: express banner");
    }
}

namespace CSJ.Scripts.Unity
{
    internal class CSJSdk
    {
    }
}

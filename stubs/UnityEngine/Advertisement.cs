// Stand-in for the ad service, which is not rebuilt here: it only reports the placement it was
// asked to show.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show(string placementId) => Debug.Log("Ad: showing " + placementId);
    }
}

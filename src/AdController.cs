using UnityEngine;
using UnityEngine.Advertisements;

public class AdController : MonoBehaviour
{
    public static AdController instance;                    // The scene's ad controller

    void Awake()
    {
        instance = this;
    }

    // Asks the ad service to show the rewarded video
    public void ShowRewardedVideo()
    {
        Advertisement.Show("rewardedVideo");
    }
}

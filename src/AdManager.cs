using UnityEngine;

/// <summary>
/// Holds the placement key of the rewarded video currently in progress.
/// </summary>
public class AdManager:Singleton<AdManager> {
      public string CurrentRewardVideoSource {
            get; set;
      }

      /// <summary>
      /// The reward it waited for has been given, so no video is in progress any more.
      /// </summary>
      public void OnRewardShowOk() {
            CurrentRewardVideoSource = null;
      }

      /// <summary>
      /// No interstitial state is kept here, so nothing changes.
      /// </summary>
      public void OnInterstitialShowOk() {
      }
}

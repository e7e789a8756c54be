using UnityEngine;

/// <summary>
/// Holds the placement key of the rewarded video currently in progress.
/// </summary>
public class AdManager:Singleton<AdManager> {
      public string CurrentRewardVideoSource {
            get; set;
      }
}

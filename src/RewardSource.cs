/// <summary>
/// Shared string identifiers for ad placements. RewardVideoSource names each rewarded-video trigger
/// and InterstitialSource the interstitial cases, so callers compare and send the same spelling.
/// </summary>
public class RewardVideoSource {
      public const string GuessWin = "guess_win";
      public const string GuessHint1 = "guess_hint1";
      public const string GuessHint2 = "guess_hint2";
      public const string MainHint = "hint";
      public const string AddHp = "add_power";
      public const string RedPack = "five_level_reward";
      public const string JudgeGameEnd = "jduge_endgame";
      public const string JudgeWrong = "judge_wrong_answer";
      public const string DailyCheckIn = "daily_reward";
      public const string DailyDoubleCheck = "daily_reward_double";
      public const string DailyTaskGet = "daily_task";
      public const string GameTaskGet = "game_task";
      public const string CashRedPacket = "red_packet";
      public const string LuckyClicked = "phone_turntable";
      public const string LuckyReward = "phone_prize";
      public const string SignTenAd="daily_reward_high";
}
/// <summary>
/// Only two interstitial identifiers exist, each a short uppercase code.
/// </summary>
public class InterstitialSource {
      public const string LVU = "LVU";
      public const string NON_LVU = "NLVU";
}

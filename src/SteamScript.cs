/*
 * Bridges the game's achievements and pause handling to Steamworks whenever SteamManager reports
 * it is initialized. Start registers the overlay, stats-received and achievement-stored callbacks,
 * keeps the object alive across scene loads, and reconciles each local achievement with Steam's
 * state. UnlockAchievement only marks an achievement and sets a shared static flag. Update then
 * performs the actual StoreStats call, retrying every frame until it succeeds, and likewise keeps
 * requesting current stats until the request is accepted.
 */
using Steamworks;
using UnityEngine;

public class SteamScript : MonoBehaviour
{
  protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;
  protected Callback<UserStatsReceived_t> m_UserStatsReceived;
  protected Callback<UserAchievementStored_t> m_UserAchievementStored;
  private CGameID m_GameID;
  private static bool m_bStoreStats;
  private static bool m_bRequestedStats;

  private void Start()
  {
    if (!SteamManager.Initialized)
      return;
    string friendPersonaName = SteamFriends.GetPersonaName();
    this.m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(this.OnGameOverlayActivated);
    this.m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(this.OnUserStatsReceived);
    this.m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(this.OnAchievementStored);
    this.m_GameID = new CGameID(SteamUtils.GetAppID());
    SteamScript.m_bStoreStats = false;
    SteamScript.m_bRequestedStats = false;
    Object.DontDestroyOnLoad(this.gameObject);
    Achievement.GenerateAchievements();
    // Reconciliation runs both ways: an achievement unlocked locally but not on Steam is pushed to
    // Steam, and one unlocked on Steam but not locally is applied locally through Achieve(true).
    foreach (Achievement achievement in Achievement.all)
    {
      bool pbAchieved = false;
      SteamUserStats.GetAchievement(achievement.id, out pbAchieved);
      if (!pbAchieved && achievement.isAchieved)
        SteamScript.UnlockAchievement(achievement);
      else if (pbAchieved && !achievement.isAchieved)
        achievement.Achieve(true);
    }
  }

  private void Update()
  {
    if (!SteamManager.Initialized)
      return;
    if (!SteamScript.m_bRequestedStats)
    {
      if (!SteamManager.Initialized)
      {
        SteamScript.m_bRequestedStats = true;
        return;
      }
      SteamScript.m_bRequestedStats = SteamUserStats.RequestCurrentStats();
    }
    if (!SteamScript.m_bStoreStats)
      return;
    // The flag stays set while StoreStats returns false, so a failed store is retried on the next
    // frame.
    SteamScript.m_bStoreStats = !SteamUserStats.StoreStats();
  }

  private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
  {
    // Only opening the overlay pauses the game, and not while at the menu scene or already paused;
    // closing the overlay does not unpause.
    if (pCallback.m_bActive != 0)
    {
      if (Game.instance == null || Game.instance.atMenuScene || Game.paused)
        return;
      Game.PauseUnpause();
    }
  }

  public static void UnlockAchievement(Achievement achievement)
  {
    if (!SteamManager.Initialized)
      return;
    SteamUserStats.SetAchievement(achievement.id);
    SteamScript.m_bStoreStats = true;
  }

  private void OnUserStatsReceived(UserStatsReceived_t pCallback)
  {
    // Callbacks for other app ids are ignored.
    if (!SteamManager.Initialized || pCallback.m_nGameID != this.m_GameID.m_GameID)
      return;
    if (pCallback.m_eResult == EResult.k_EResultOK)
    {
      foreach (Achievement achievement in Achievement.all)
      {
        bool pbAchieved = false;
        SteamUserStats.GetAchievement(achievement.id, out pbAchieved);
        if (!pbAchieved && achievement.isAchieved)
          SteamScript.UnlockAchievement(achievement);
        else if (pbAchieved && !achievement.isAchieved)
          achievement.Achieve(true);
      }
    }
    else
      Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
  }

  private void OnAchievementStored(UserAchievementStored_t pCallback)
  {
    if (pCallback.m_nGameID != this.m_GameID.m_GameID)
      return;
    // A max progress of 0 marks a full unlock rather than a progress update.
    if (pCallback.m_nMaxProgress == 0)
      Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
    else
      Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
  }
}

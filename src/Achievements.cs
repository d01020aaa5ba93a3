using UnityEngine;
using Steamworks;

/// <summary>
/// Syncs kill and death counts with the Steam stats store and unlocks achievements; does nothing
/// when SteamManager is not initialized at enable time.
/// </summary>
public class Achievements : MonoBehaviour
{
    public enum STATS
    {
        KILL_COUNT,
        DEATH_COUNT
    }

    private bool m_bRequestedStats;
    private bool m_bStatsValid;
    private bool m_bStoreStats;

    private CGameID m_GameID;

    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    protected Callback<UserStatsStored_t> m_UserStatsStored;
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;

    int _SteamKillCount;
    int _LocalKillCount;

    /// <summary>
    /// Deaths this session not yet stored, added to the loaded _SteamDeathCount as kills are.
    /// </summary>
    int _LocalDeathCount;
    int _SteamDeathCount;

    bool _SteamAlive;

    private void OnEnable()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // DoStats and the callbacks depend on this flag; it stays false when Steam was not up at
        // enable, so stat calls are skipped for the whole session.
        _SteamAlive = true;

        m_GameID = new CGameID(SteamUtils.GetAppID());

        m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
        m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
        m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

        // These need to be reset to get the stats upon an Assembly reload in the editor.
        m_bRequestedStats = false;
        m_bStatsValid = false;
    }


    private void Update()
    {
        // Stats are requested once per enable; the request is retried each frame only while
        // RequestCurrentStats returns false.
        if (!m_bRequestedStats)
        {
            // Is Steam Loaded? if no, can't get stats, done
            if (!SteamManager.Initialized)
            {
                m_bRequestedStats = true;
                return;
            }

            // If yes, request our stats
            bool bSuccess = SteamUserStats.RequestCurrentStats();

            // This function should only return false if we weren't logged in, and we already checked that.
            // But handle it being false again anyway, just ask again later.
            m_bRequestedStats = bSuccess;
        }

        // Nothing is stored until Steam has sent the current values, so local totals are never
        // written over values not yet loaded.
        if (!m_bStatsValid)
        {
            return;
        }

        // Store stats in the Steam database if necessary
        if (m_bStoreStats)
        {
            bool bSuccess = SteamUserStats.StoreStats();
            m_bStoreStats = !bSuccess;  // Try again next frame if it failed.
        }
    }

    /// <summary>
    /// iCount is ignored; each call adds exactly one kill or one death.
    /// </summary>
    public void DoStats(STATS eStats, int iCount)
    {
        if (!_SteamAlive)
        {
            return;
        }

        switch (eStats)
        {
            case STATS.KILL_COUNT:
                _LocalKillCount++;

                // Steam receives the loaded total plus kills not yet stored, e.g. 40 loaded and 3
                // local gives 43, so a reload of _SteamKillCount does not lose session kills.
                SteamUserStats.SetStat("KILL_COUNT", _SteamKillCount + _LocalKillCount);
                break;
            case STATS.DEATH_COUNT:
                _LocalDeathCount++;

                SteamUserStats.SetStat("DEATH_COUNT", _SteamDeathCount + _LocalDeathCount);
                break;
        }

        // Actual upload happens in Update on a later frame, and only after stats have been
        // received.
        m_bStoreStats = true;
    }

    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("Received stats and achievements from Steam\n");

                // Set before reading values; a later failed request does not clear it.
                m_bStatsValid = true;

                // load stats
                SteamUserStats.GetStat("KILL_COUNT", out _SteamKillCount);
                SteamUserStats.GetStat("DEATH_COUNT", out _SteamDeathCount);

                Debug.Log("KILL_COUNT = " + _SteamKillCount + " DEATH_COUNT = " + _SteamDeathCount);
            }
            else
            {
                Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    //-----------------------------------------------------------------------------
    // Purpose: Our stats data was stored!
    //-----------------------------------------------------------------------------
    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("StoreStats - success");
                // The stored totals now hold the session's counts, which a reload reads back.
                _SteamKillCount += _LocalKillCount;
                _LocalKillCount = 0;
                _SteamDeathCount += _LocalDeathCount;
                _LocalDeathCount = 0;
            }
            else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                // One or more stats we set broke a constraint. They've been reverted,
                // and we should re-iterate the values now to keep in sync.
                Debug.Log("StoreStats - some failed to validate");
                // Fake up a callback here so that we re-load the values.
                UserStatsReceived_t callback = new UserStatsReceived_t();
                callback.m_eResult = EResult.k_EResultOK;
                callback.m_nGameID = (ulong)m_GameID;
                // Re-reads the reverted values from Steam through the normal received path.
                OnUserStatsReceived(callback);
            }
            else
            {
                Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    //-----------------------------------------------------------------------------
    // Purpose: An achievement was stored
    //-----------------------------------------------------------------------------
    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            // A max progress of zero marks a full unlock rather than a progress report.
            if (0 == pCallback.m_nMaxProgress)
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
            }
            else
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
            }
        }
    }

    /// <summary>
    /// Does not check _SteamAlive or whether stats are loaded; the store is deferred to Update like
    /// the stats.
    /// </summary>
    public void TriggerAchievement(string pName)
    {
        SteamUserStats.SetAchievement(pName);
        m_bStoreStats = true;
    }
}

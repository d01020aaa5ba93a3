// Stand-in for the Steam API (Steamworks) and its SteamManager: Steam is taken as up and signed in,
// with a language the host may set ("english" by default), and the user stats live in an in-memory
// store. Callbacks are delivered at once.
using System;
using System.Collections.Generic;

public static class SteamManager
{
	public static bool Initialized = true;
}

namespace Steamworks
{
	public enum EResult { k_EResultOK = 1, k_EResultInvalidParam = 8 }

	public struct AppId_t
	{
		public uint m_AppId;
	}

	public struct CGameID
	{
		readonly ulong _Id;
		public CGameID(AppId_t app) { _Id = app.m_AppId; }
		public static explicit operator ulong(CGameID id) => id._Id;
	}

	public struct UserStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserStatsStored_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserAchievementStored_t
	{
		public ulong m_nGameID;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}

	/// <summary>Callbacks belong to the scripts that made them, so they go with the scene.</summary>
	internal static class CallbackDispatcher
	{
		internal static readonly List<Action> _Clears = new List<Action>();
		internal static void Reset() { _Clears.ForEach(clear => clear()); }
	}

	public class Callback<T>
	{
		internal static readonly List<Action<T>> _Handlers = new List<Action<T>>();

		static Callback() { CallbackDispatcher._Clears.Add(_Handlers.Clear); }

		public static Callback<T> Create(Action<T> handler)
		{
			_Handlers.Add(handler);
			return new Callback<T>();
		}

		internal static void Post(T value)
		{
			foreach (Action<T> handler in _Handlers.ToArray())
			{
				handler(value);
			}
		}
	}

	public static class SteamApps
	{
		public static string Language = "english";
		public static string GetCurrentGameLanguage() => Language;
	}

	public static class SteamFriends
	{
		public static string GetPersonaName() => Environment.UserName;
	}

	public static class SteamUtils
	{
		public static AppId_t GetAppID() => new AppId_t { m_AppId = 480 };
	}

	public static class SteamUserStats
	{
		public static readonly Dictionary<string, int> Stats = new Dictionary<string, int>();
		public static readonly HashSet<string> Achievements = new HashSet<string>();
		static readonly List<string> _NewAchievements = new List<string>();

		static ulong GameID => (ulong)new CGameID(SteamUtils.GetAppID());

		public static bool RequestCurrentStats()
		{
			Callback<UserStatsReceived_t>.Post(new UserStatsReceived_t { m_nGameID = GameID, m_eResult = EResult.k_EResultOK });
			return true;
		}

		public static bool GetStat(string name, out int value) => Stats.TryGetValue(name, out value);

		public static bool SetStat(string name, int value)
		{
			Stats[name] = value;
			return true;
		}

		public static bool SetAchievement(string name)
		{
			if (Achievements.Add(name))
			{
				_NewAchievements.Add(name);
			}
			return true;
		}

		public static bool StoreStats()
		{
			Callback<UserStatsStored_t>.Post(new UserStatsStored_t { m_nGameID = GameID, m_eResult = EResult.k_EResultOK });
			foreach (string name in _NewAchievements.ToArray())
			{
				Callback<UserAchievementStored_t>.Post(new UserAchievementStored_t { m_nGameID = GameID, m_rgchAchievementName = name });
			}
			_NewAchievements.Clear();
			return true;
		}
	}
}

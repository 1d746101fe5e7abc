// Stand-in for Steamworks.NET (Steamworks, and its SteamManager): a sign-in and stats service kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    /// <summary>Every call the stand-in gets, in order; also written through Debug.Log. Cleared by Host.Reset.</summary>
    public static class SteamLog
    {
        public static readonly List<string> lines = new List<string>();
        internal static readonly HashSet<string> achieved = new HashSet<string>();
        internal static readonly Dictionary<string, int> stats = new Dictionary<string, int>();

        static SteamLog()
        {
            Host.Resetting += () => { lines.Clear(); achieved.Clear(); stats.Clear(); };
        }

        internal static T Call<T>(string call, T result)
        {
            var line = "Steam " + call + " -> " + result;
            lines.Add(line);
            Debug.Log(line);
            return result;
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName() => SteamLog.Call("GetPersonaName()", Environment.UserName);
    }

    public static class SteamUserStats
    {
        public static bool SetAchievement(string pchName)
        {
            SteamLog.achieved.Add(pchName);
            return SteamLog.Call("SetAchievement(" + pchName + ")", true);
        }

        public static bool ClearAchievement(string pchName)
        {
            SteamLog.achieved.Remove(pchName);
            return SteamLog.Call("ClearAchievement(" + pchName + ")", true);
        }

        /// <summary>Fails, as Steam does, for an unlocked achievement or progress not below the maximum.</summary>
        public static bool IndicateAchievementProgress(string pchName, uint nCurProgress, uint nMaxProgress) =>
            SteamLog.Call("IndicateAchievementProgress(" + pchName + ", " + nCurProgress + ", " + nMaxProgress + ")",
                !SteamLog.achieved.Contains(pchName) && nCurProgress < nMaxProgress);

        public static bool GetStat(string pchName, out int pData)
        {
            SteamLog.stats.TryGetValue(pchName, out pData);
            return SteamLog.Call("GetStat(" + pchName + ") = " + pData, true);
        }

        public static bool SetStat(string pchName, int nData)
        {
            SteamLog.stats[pchName] = nData;
            return SteamLog.Call("SetStat(" + pchName + ", " + nData + ")", true);
        }

        public static bool StoreStats() => SteamLog.Call("StoreStats()", true);
    }

    public struct GameOverlayActivated_t { public byte m_bActive; }

    public struct NumberOfCurrentPlayers_t { public byte m_bSuccess; public int m_cPlayers; }

    /// <summary>Keeps its handler; Post is the host's part, delivering what Steam would send (e.g. the overlay opening).</summary>
    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);
        static readonly List<Callback<T>> live = new List<Callback<T>>();
        static Callback() { Host.Resetting += live.Clear; }

        readonly DispatchDelegate func;
        Callback(DispatchDelegate func) { this.func = func; }

        public static Callback<T> Create(DispatchDelegate func)
        {
            var c = new Callback<T>(func);
            live.Add(c);
            SteamLog.Call("Callback<" + typeof(T).Name + ">.Create", "registered");
            return c;
        }

        public static void Post(T param)
        {
            foreach (var c in live.ToArray()) c.func(param);
        }
    }

    /// <summary>Keeps its handler for the result of an asynchronous request.</summary>
    public sealed class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);
        readonly APIDispatchDelegate func;
        CallResult(APIDispatchDelegate func) { this.func = func; }

        public static CallResult<T> Create(APIDispatchDelegate func = null) => SteamLog.Call("CallResult<" + typeof(T).Name + ">.Create", new CallResult<T>(func));

        public override string ToString() => "registered";
    }
}

/// <summary>Stand-in for Steamworks.NET's SteamManager: the Steam client is always signed in here.</summary>
public static class SteamManager
{
    public static bool Initialized => true;
}

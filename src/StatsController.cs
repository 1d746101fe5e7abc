using System.Collections.Generic;
using UnityEngine;

public class StatsController : SingletonConstant<StatsController>
{
    Dictionary<string, int> stats_list;
    HashSet<string> stats_names;

    /// <summary>
    /// Seeds every known stat with 0 so increment accepts it before Steam returns values.
    /// </summary>
    void Awake () {
        foreach(string stat_name in stats_names) {
            stats_list.Add(stat_name, 0);
        }
    }

    /// <summary>
    /// Refreshes the local copies from Steam every frame.
    /// </summary>
    void Update () {
        int update_val = 0;
        foreach(string stat_name in stats_names) {
            if (SteamManager.Initialized) {
                Steamworks.SteamUserStats.GetStat(stat_name, out update_val);
                stats_list[stat_name] = update_val;
            }
        }
    }

    /// <summary>
    /// Unknown stat names are ignored; the new value is based on the local copy, which is kept
    /// up to date so a second increment in the same frame adds to the first.
    /// </summary>
    public void increment (string stat_name, int inc_val = 1)
    {
        if (!stats_list.ContainsKey(stat_name))
            return;
        var stat_cur_value = stats_list[stat_name];
        stats_list[stat_name] = stat_cur_value + inc_val;
        Steamworks.SteamUserStats.SetStat(stat_name, stat_cur_value + inc_val);
        Steamworks.SteamUserStats.StoreStats();
    }

    public int get(string stat_name)
    {
        int value;
        if (stats_list.TryGetValue(stat_name, out value))
        {
            return value;
        }
        else {
            return 0;
        }
    }
    // Use this for initialization
    public StatsController () {
        stats_list = new Dictionary<string, int>();
        stats_names = new HashSet<string>();
        stats_names.Add("levels");
        stats_names.Add("gems");
    }
}

/*
 * Registers every configured achievement at start and passes each one this controller's progress
 * and completion callbacks. It forwards those callbacks to Steam's user-stats API, but only when
 * Steam is initialised. ClearAll resets each registered achievement id on Steam.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievmentsController : SingletonConstant<AchievmentsController>
{
    /// <summary>
    /// Keyed by achievement id, so a duplicate id in the configuration makes Add throw and stops
    /// registration of the rest.
    /// </summary>
    private Dictionary<string, Achievment> achievments_dict = new Dictionary<string, Achievment>();



    Vector2 m_ScrollPos;



    bool m_AchievedWinOneGame;
    // Use this for initialization
    public  void Start () {
        Achievment[] achievments =  AchievmentsConf.Instance.data.achievments;
        // A second controller instance destroys itself so each achievement is initialised and
        // subscribed only once.
        if (SingletonConstant<AchievmentsController>.Instance != this)
            {
                Destroy(this);
                return;
            }
        foreach (Achievment ach in achievments)
         {
             // сохраняем в ачивмент в удобном нам формате.
             achievments_dict.Add(ach.id, ach);
             // инициализируем
             ach.init(progress, completed);
         }
    }

    /// <summary>
    /// notification_border is the threshold just crossed and final_value the watched value, both
    /// passed to Steam as unsigned.
    /// </summary>
    public void progress(string name, int notification_border, int final_value)
     {
        if (SteamManager.Initialized)
        {
            var indicated = Steamworks.SteamUserStats.IndicateAchievementProgress(name, (uint)notification_border, (uint) final_value);
            print("Achievment progress - " + name + ", cur_value - " + notification_border + ", max_value - " + final_value + ") : " + indicated);
        }
    }

    // Выполнение ачивментс, тут у них добавлены параметры но они не ставятся в стиме, в Steamworks такого нету
    public void completed(string name)
     {
        if (SteamManager.Initialized) {
            Steamworks.SteamUserStats.SetAchievement(name);
            // StoreStats uploads the unlock set just above.
            Steamworks.SteamUserStats.StoreStats();
        }
    }

    // Очистка ачивментс , беру из Steamworks
    public static void ClearAll () {
        if (SteamManager.Initialized) {
            Debug.Log("clear_achievments");
            // Iterates only ids registered in Start, so it clears nothing before Start has run.
            foreach(string key in SingletonConstant<AchievmentsController>.Instance.achievments_dict.Keys)
            {
                Steamworks.SteamUserStats.ClearAchievement(key);
            }
        }
    }
}

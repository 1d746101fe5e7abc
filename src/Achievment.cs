using UnityEngine;


[System.Serializable]
public class Achievment 
{
    public string id;
    //  <Condition> список условий, которые необходимо соблюдать, когда все это выполнится то мы считаем ачивку выполнению
    public Condition[] condition;

    //колбэк который позволяет вывзать функцию обработки достижения ачивки по поярдку
    private OnAchievmentProgress callback_progress;
    // колбек выполнения
    private OnAchievmentCompleted callback_completed;
    // Значение, лдя получения значения достижения ачивки и подсчета эвентов - количество монстров и тд
    // отличается от condition, потому что тут всегда одно условие
    public Condition watchValue;
    //notification - точки оповещания о достижении достижения ачивки
    public int[] notifications; 
    // условия для оповещеняи
    private Condition[] notifications_conditions;
    // награда за каждый достигнутый уровень
    private Reward[] notifications_rewards;
    // условие для первого получения ведомлния о выполнения ачивки
    private Condition completed;
    // награда за выполнение
    private Reward reward;
    public void start_listening()
    {
        // Тут мы задаем прослушку на ивенты, для каждого подключение прослушки, для изменений  в прогрессе
        string[] progress_storages = { "counters", "stats" };
        foreach(Condition cond in condition) {
            foreach (string storage in progress_storages) {
                if (cond.storage == storage) {
                    EventManager.StartListening(storage  + ":" + cond.key, new UnityEngine.Events.UnityAction(onProgress));
                }
            }
        }
    }

    public void stop_listening()
    {
        // Отписка если ачивка уже исполнена
        string[] progress_storages = { "counters", "stats" };
        foreach(Condition cond in condition) {
            foreach (string storage in progress_storages) {
                if (cond.storage == storage) {
                    // A new delegate over the same method compares equal, so this removes the
                    // listener added in start_listening.
                    EventManager.StopListening(storage  + ":" + cond.key, new UnityEngine.Events.UnityAction(onProgress));
                }
            }
        }
    }

    public void init(OnAchievmentProgress callback_progress, OnAchievmentCompleted callback_completed)
    {
        // СОздаем свойство на основе выполнения или нет ачивки, если она выполнена уже то колбэки заранее не привязываются
        completed = new Condition ("counters", "achivement" + id, 1f, "gte");

        // Already completed achievements get no callbacks or listeners, so they never report
        // again.
        if (completed.Test ()) return;

        this.callback_progress = callback_progress;

        this.callback_completed = callback_completed;

        reward = new Reward ("counters", "achivement" + id, 1);
         // Начинаем слушать ивенты
        start_listening();

        // Компилируем условия и точки оповещения о достижении уровня ачивки
        if (notifications != null && notifications.Length > 0)  
        {   
            notifications_conditions = new Condition[notifications.Length];
            notifications_rewards = new Reward[notifications.Length];
            for (int i = 0; i < notifications.Length; i ++)
            {
                var threshold = notifications[i];
                // One counter per notification threshold, e.g. id "x", threshold 10 gives
                // "achivement_x_not_10", so each threshold is reported once.
                notifications_conditions[i] = new Condition ("counters", "achivement_" + id + "_not_" + threshold, 1f, "gte");
                notifications_rewards[i] = new Reward ("counters", "achivement_" + id + "_not_" + threshold, 1);
            }
        }
    }

    public void onProgress()
    {
       // проверяем условия ачивки для всей ачивки.
        if (Condition.Test(condition))
        {
            Complete();
            return;
        }

        if (notifications != null && notifications.Length > 0)  
        {
            check_progress();
        }
    }


    public void check_progress()
    {
        for (int i = 0; i < notifications.Length; i ++)
        {
            var threshold = notifications[i];

            // Reports a threshold once the watched value reaches it, then claims its counter so
            // later events skip it.
            if (cur_val >= threshold && !notifications_conditions[i].Test())
            {
                notifications_rewards[i].Claim();
                callback_progress(id, threshold, (int)watchValue.value);
            }
        }
    }

    public void Complete()
    {
        reward.Claim();
        stop_listening();
        callback_completed(id);
    }
    /// <summary>
    /// Zero when no watchValue is set, so no threshold is ever reached.
    /// </summary>
    private float cur_val
    {
        get
        {
            var val = 0f;
            if (watchValue != null) 
            {
                val = watchValue.get_current_value();
            }
            return val;
        }
    }
}

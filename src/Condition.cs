/*
 * Describes one test of a key in a named storage, with the comparator defaulting to "gte", and
 * combines arrays of such tests.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class Condition {
    public string storage;
    public string key;
    public float value;
    public string comparator = "gte";

    public Condition(string storage, string key, float value, string comparator = "gte") {
        this.storage = storage;
        this.key = key;
        this.value = value;
        this.comparator = comparator; 
    }

    public bool Test() {
        if (string.IsNullOrEmpty(comparator)) {
            comparator = "gte";
        }
        if (storage == "counters") {
            return Storage.Instance.test(storage, key, value, comparator);
        } else if (storage == "inventory") {
            // For inventory, Convert.ToInt32 parses the key string and rounds the float value to
            // the nearest integer. Any storage name other than the two checked here passes.
            return InventoryManager.Instance.test(System.Convert.ToInt32(key), System.Convert.ToInt32(value), comparator);
        }
        return true;
    }

    /// <summary>
    /// Only counters and stats are read; inventory or any other storage yields 0.
    /// </summary>
    public float get_current_value() {
        if (storage == "counters") {
            return Storage.Instance.get(storage, key);
        } else if (storage == "stats") {
            return StatsController.Instance.get(key);
        }
        return 0;
    }

    public static void subscribe(Condition[] conditions, UnityAction func) {
        foreach (Condition condition in conditions) {
            // Listens for events named "storage:key", for example "counters:coins". Every
            // condition subscribes the same func.
            EventManager.StartListening(condition.storage + ":" + condition.key, func);
        }

    }

    /// <summary>
    /// A null array passes. Every condition is evaluated with no early exit. With "not_and", the
    /// result is the negation of the AND, so results [true, false] give true, and only all-pass
    /// gives false.
    /// </summary>
    public static bool Test(Condition[] conditions, string comparator = "") {
        bool passed = true;

        // предполагается что все условия проходят
        if (conditions == null) {
            return passed;
        }
        
        if (comparator == "not_and") {
            passed = true;
            foreach (var condition in conditions) {
                passed &= condition.Test();
            }
            return !passed;
        } else {
            foreach (var condition in conditions) {
                passed &= condition.Test();
            }
            return passed;
        }
    }
}

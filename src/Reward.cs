/*
 * A serializable reward that, when claimed, fires its UnityEvent and then applies value to the
 * system named by storage.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class Reward  {
    public string storage;
    public string key;
    public float value;
    public UnityEvent m_MyEvent;
    public Reward(string storage, string key, float value) {
        this.storage = storage;
        this.key = key;
        this.value = value;
    }

    public void Claim() {
        m_MyEvent?.Invoke();
        // Unknown storage names only fire the event. For inventory, key is an item id parsed with
        // Convert.ToInt32; a positive value adds the item, a negative one removes it and zero does
        // nothing.
        if (storage == "counters") {
            Storage.Instance.assign(storage, key, value);
        } else if (storage == "inventory") {
            if (value > 0) {
                Singleton<InventoryManager>.Instance.addById(System.Convert.ToInt32(key), true);
            } else if (value < 0) {
                Singleton<InventoryManager>.Instance.removeById(System.Convert.ToInt32(key));
            }
        } else if (storage == "event") {
            EventManager.TriggerEvent(key);
        } else if (storage == "scene_event") {
            Singleton<SceneEvents>.Instance.call_event(key);
        }
    }

    public static void Claim(Reward[] rewards) {
        // A null array does nothing; otherwise each reward is claimed in order.
        if (rewards == null) {
            return;
        }
        foreach (Reward reward in rewards) {
            reward.Claim();
        }
    }
}

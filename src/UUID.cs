/*
 * Base component giving an object a serialized string ID, which also serves as a key in the
 * counters storage. used_id tests that counter against counter_max through a Condition. save_id
 * adds 1 through a Reward unless the id is already used, and unsave_id subtracts 1. The static
 * maps link objects and IDs in both directions and are emptied by Clear.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;

public class UUID : MonoBehaviour, ISerializationCallbackReceiver {
    public bool disable_register;
    private bool disable_register_test = true;
    [SerializeField]
    private string m_UUID;

    [HideInInspector]
    public int counter_max = 1;

    private string m_IDBackup;

    private static Dictionary<UUID, string> m_ObjToUUID = new Dictionary<UUID, string>();
    private static Dictionary<string, UUID> m_UUIDtoObj = new Dictionary<string, UUID>();

    public static void Clear() {
        m_ObjToUUID.Clear();
        m_UUIDtoObj.Clear();
    }

    private bool id_debug;


    private static void RegisterUUID(UUID aID, bool id_debug) {
        if(aID.disable_register_test){
            return;
        }
        if (aID.disable_register){
            return;
        }
    }

    /// <summary>
    /// Removes the mapping in both directions; a null object, or one without an ID, is skipped.
    /// </summary>
    private static void UnregisterUUID(UUID aID) {
        if (aID == null || aID.m_UUID == null) {
            return;
        }

        m_UUIDtoObj.Remove(aID.m_UUID);
        m_ObjToUUID.Remove(aID);
    }

    public string ID { 
        get {
            return m_UUID;
        }
        set {
            m_UUID = value;
        }
    }

    /// <summary>
    /// Returns early once the id is used, so repeated calls don't push the counter further.
    /// </summary>
    public void save_id(){
        if (used_id()){
            return;
        }
        var reward = new Reward("counters", ID, 1);
        reward.Claim();
    }

    public void unsave_id(){
        var reward = new Reward("counters", ID, -1);
        reward.Claim();
    }

    public bool used_id(){
        var condition = new Condition("counters", ID, this.counter_max);
        return condition.Test();
    }

    public void OnAfterDeserialize() {
    }

    public void OnBeforeSerialize() {
    }


    Reward save_reward;
    Condition save_condition;
}

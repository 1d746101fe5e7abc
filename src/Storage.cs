/*
 * Keeps game progress as named float counters plus inventory ids and location in a DataS, and
 * persists it to save.file under Application.persistentDataPath with DataContractSerializer.
 * Storage holds two copies: data is the live state and save_data is a deep copy of the last saved
 * or loaded state, which loose_progress uses to roll back. Game code changes counters through
 * assign, which also raises the event "counters:<key>", and reads them with get, test and isSet.
 */
using System.IO;
using UnityEngine;
using System;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

[Serializable]
public class Counters {
    public Dictionary<string, float> counters_;
    public Counters()
    {
        counters_ = new Dictionary<string, float>();
    }
    public string toString()
    {
        
        // Each entry prints as "[key, value]", and the entries are joined with ";".
        return string.Join(";", counters_);
    }
    /// <summary>
    /// Adds to the existing value rather than replacing it; a missing key starts at the given
    /// value, so assigning 1 twice gives 2.
    /// </summary>
    public void Add(string key, float value) {
        float counter;
        if (counters_.TryGetValue(key, out counter))
        {
            counters_[key] = counter+value;
        }
        else
        {
            counters_.Add(key, value);
        }
    }
    /// <summary>
    /// A missing key reads as 0, the default TryGetValue leaves.
    /// </summary>
    public float Get(string key)
    {
        float value;
        counters_.TryGetValue(key, out value);
        return value;
    }
        
}
/**
 * Сохраняемые данные об игре
 */
[Serializable]
public class DataS {
    public Counters counters;
    public int[] items_ids;
	public int cur_location;
	public SerializableVector2 position;
	public DataS() {
        counters = new Counters();
    }
    public string toString() {
        return counters.toString();
    }
    public void copy_lists() {

    }

    /// <summary>
    /// Reads a public field of DataS by name through reflection and casts it to T.
    /// </summary>
    public T GetAttribute<T>(string _name)
    {
        return (T)typeof(DataS).GetField(_name).GetValue(this);
    }

}


[Serializable]
public class SerializableList<T> {
    public List<T> list = new List<T>();
}

public class Storage : MonoBehaviour {
    private static Storage _instance;
    public DataS save_data;
    public DataS data;

    /// <summary>
    /// On first access, finds a Storage in the scene. If there is none, it creates a persistent one
    /// and loads the save file into it; a Storage found in the scene is returned without loading.
    /// </summary>
    public static Storage Instance {
        get {
            if (_instance == null) {
                _instance = (Storage)FindObjectOfType(typeof(Storage));
                if (_instance == null) {
                    GameObject container = new GameObject();
                    _instance = container.AddComponent<Storage>();
                    container.name = "Storage (Singleton)";
                    DontDestroyOnLoad(container);
                    _instance.data = new DataS();
                    _instance.Load();
                }
            }
            if (_instance == null) {
                GameObject container = new GameObject("Storage");
                _instance = container.AddComponent<Storage>();
                _instance.Load();
            }
            return _instance;
        }
    }

    public void save_items(int[] item_ids) {

        data.items_ids = item_ids;
    }
    /// <summary>
    /// Clears the cached reference, so the next Instance access searches or creates again.
    /// </summary>
    public void refresh()
    {
        _instance = null;
    }

    /// <summary>
    /// Only the "counters" store is handled; other names change nothing and raise no event. The
    /// event fires after the update, so listeners read the new total.
    /// </summary>
    public void assign(string storage_name, string key, float value) {

        if (storage_name == "counters")
        {
            data.counters.Add(key, value);
            EventManager.TriggerEvent(storage_name+":"+key);
        }
    }
    public float get(string storage_name, string key)
    {
        if (storage_name == "counters")
        {
            return data.counters.Get(key);
        }
        return 0;
    }

    public float get(string key)
    {
        return data.counters.Get(key);
    }
    /// <summary>
    /// A key counts as set once its counter reaches 1 or more.
    /// </summary>
    public bool isSet(string key) {
        return test("counters", key, 1, "gte");
    }
    /// <summary>
    /// A null operand means "eq". Unknown operands and stores other than "counters" return true.
    /// With counter 2, value 3 and "lt", the result is true.
    /// </summary>
    public bool test(string storage_name, string key, float value, string operand = "eq")
    {
        operand = (operand==null)?"eq":operand;
        if (storage_name == "counters")
        {
            float val = data.counters.Get(key);
            if (operand == "eq")
            {
                return val == value;
            }else if (operand == "gte")
            {
                return val >= value;
            }
            else if (operand == "lt")
            {
                return val < value;
            }

        }
        return true;
    }

	/// <summary>
	/// When save_location is set, records the active scene's build index and the GameMaster
	/// position. The inventory then writes its state, and "before_save" listeners can still update
	/// data before it is serialized.
	/// </summary>
	public void save_prepare(bool save_location = true, bool save_position = false) {
        MainCharacter mainChar = Singleton<MainCharacter>.Instance;
        if (save_location)
        {
            data.cur_location = SceneManager.GetActiveScene().buildIndex;
            data.position = GameMaster.instance.pos;
        }


        Singleton<InventoryManager>.Instance.save();
        EventManager.TriggerEvent("before_save");
    }
    
	/// <summary>
	/// Replaces the live data with a fresh copy of the last saved state, so later edits to data
	/// cannot alter save_data.
	/// </summary>
	public void loose_progress() {
        data = DeepCopy.CreateCopy(save_data);
    }
    /// <summary>
    /// File.Create overwrites any earlier save. save_data is copied from data after writing, so the
    /// rollback point matches what is on disk.
    /// </summary>
    public void Save(bool save_location = true, bool save_position = false)
    {

        save_prepare(save_location, save_position);
		DataContractSerializer serializer = new DataContractSerializer(typeof(DataS));
		FileStream file = File.Create(Application.persistentDataPath + "/save.file");
		serializer.WriteObject(file, Instance.data);
		save_data = DeepCopy.CreateCopy(data);
		file.Close();
        Debug.Log("SAVED");
    }
    public void save_obj_pos(string ID, Transform transform) {

    }
    public void set_obj_pos(string ID, Transform transform)
    {

    }

    public bool have_save() {
        return File.Exists(Application.persistentDataPath + "/save.file");
    }

    /// <summary>
    /// Resets both live and saved state in memory only; the file stays until the next Save or
    /// delete.
    /// </summary>
    public void start_new() {
        Instance.data = new DataS();
        Instance.save_data = new DataS();
        if (GameMaster.instance != null)
            GameMaster.instance.set_pos(Vector2.zero, 0);
    }

    /// <summary>
    /// A file that cannot be parsed resets data to an empty DataS and copies that into save_data.
    /// Without a file, both copies are reset through Instance.
    /// </summary>
    public void Load() {
		string path = Application.persistentDataPath + "/save.file";
		if (File.Exists(path)) {
			DataContractSerializer serializer = new DataContractSerializer(typeof(DataS));
			FileStream file = File.Open(path, FileMode.Open);
			try {
				data = serializer.ReadObject(file) as DataS;
			} catch (SerializationException) {
				data = new DataS();
			}
			file.Close();

			save_data = DeepCopy.CreateCopy(data);
		} else {
			Instance.data = new DataS();
			Instance.save_data = new DataS();
		}
    }

    /// <summary>
    /// Removes only the file; data and save_data in memory keep their values.
    /// </summary>
    public void delete() {
        string path = Application.persistentDataPath + "/save.file";
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        else
        {
            Debug.LogError("Couldn't save file not found in " + path);
        }
        Debug.Log("SAVE DELETED");
    }

}

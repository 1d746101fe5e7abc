using UnityEngine;


[System.Serializable]
public class AchievmentsConf: MonoBehaviour
{       
    private static AchievmentsConf _instance;

    [HideInInspector] public Achievments data;

    public TextAsset asset;

    /// <summary>
    /// Needs an AchievmentsConf already in the scene; if none is found the init call throws. Data
    /// is parsed once, on first access.
    /// </summary>
    public static AchievmentsConf Instance
    {
        get 
        {
            // If the _instance reference is null:
            if (_instance == null)
            {
                // Try and find the object
                _instance = FindObjectOfType<AchievmentsConf>();
                _instance.init ();
                // Set the DontDestroyOnLoad flag on:
                DontDestroyOnLoad(_instance.gameObject);
            }

            // Return the _instance reference value:
            return _instance;
        }
    }
    /// <summary>
    /// The asset text must match the Achievments layout: an "achievments" array.
    /// </summary>
    public void init()
    {
        // Deserialises the JSON into the achievements data, all in one neat one-liner.
        data = JsonUtility.FromJson<Achievments>(asset.text);
    }
}

using UnityEngine;

[System.Serializable]
public class PhoneLayerObj
{
    public PhoneLayer layer;
    public GameObject obj;
    /// <summary>
    /// Filled by PhoneManager from obj's parent; null when the parent has no layer script.
    /// </summary>
    [HideInInspector]
    public IPhoneLayer phone_script;
}

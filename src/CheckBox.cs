/*
 * Shows or hides a checkmark object and saves the state to PlayerPrefs under checkboxSaveName as 1
 * or 0. Start restores the saved value, or uses default_val when no value has been saved.
 */
using UnityEngine;

public class CheckBox : MonoBehaviour {
    public GameObject check_obj;
    public string checkboxSaveName;
    public bool default_val;

    bool check {
        get {
            // Reads activeInHierarchy, so an inactive parent makes this read false.
            return check_obj.activeInHierarchy;
        } set {
            check_obj.SetActive(value);
            PlayerPrefs.SetInt(checkboxSaveName, value ? 1 : 0);
            
        }
    }

    void Start() {
        if (PlayerPrefs.HasKey(checkboxSaveName)) {
            check = PlayerPrefs.GetInt(checkboxSaveName) == 1;
            return;
        }

        check = default_val;
    }

    public void change_check() {
        check = !check;
    }
}

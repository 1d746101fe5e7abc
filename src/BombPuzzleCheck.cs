/*
 * A toggle for the slider puzzle: each click flips its state, shows or hides the "on" marker and
 * reports the name and state to BombPuzzleSliders.
 */
using UnityEngine;

public class BombPuzzleCheck : MonoBehaviour
{
    public GameObject on;
    BombPuzzleSliders manager;

    public string check_name;
    public bool active = false;
    void Start()
    {
        manager = Singleton<BombPuzzleSliders>.Instance;
        // Only toggles that start on report at Start; the manager's set starts empty, so toggles
        // that start off need no report.
        if(active)
        {
            on.SetActive(active);
            manager.onCheckClick(check_name, active);
        }
    }

    public void onClick()
    {
        active = !active;
        on.SetActive(active);
        manager.onCheckClick(check_name, active);
    }

}

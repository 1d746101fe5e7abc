/*
 * A two-state button: pressing swaps the first object for the second, and releasing sets off the
 * bomb through BombPuzzle.boom.
 */
using UnityEngine;

public class BombButton : MonoBehaviour
{
    public GameObject first;
    public GameObject second;
    

    public void down()
    {
        first.SetActive(false);
        second.SetActive(true);
    }
    public void up()
    {
        Singleton<BombPuzzle>.Instance.boom();
    }
    
}

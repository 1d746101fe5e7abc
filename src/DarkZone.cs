/*
 * Marks a 2D trigger area that registers itself with the player's ActionsManager when the player
 * enters and all its conditions pass, and clears that on exit. check tells whether a given walking
 * direction is blocked.
 */
using UnityEngine;

public class DarkZone : MonoBehaviour
{
    public CommonAction action;
    public bool right_prohibited;
    public bool all_directions_prohibied;
    public Condition[] conditions;

    private MainCharacter player;

    public void Start()
    {
        player = MainCharacter.Instance;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag != Tags.player)
        {
            return;
        }

        if (!Condition.Test(conditions, ""))
        {
            return;
        }

        player.actionsManager.setDarkZone(this);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag != Tags.player)
        {
            return;
        }

        // Exit clears the dark zone without testing conditions, so leaving any zone clears
        // whichever zone is set.
        player.actionsManager.clearDarkZone();
    }

    public bool check(bool walk_right)
    {
        if (all_directions_prohibied)
        {
            return true;
        }

        // With right_prohibited true, walking right returns true (blocked) and left false; with it
        // false the result flips, so walking left is blocked.
        return walk_right == right_prohibited;    
    }
}

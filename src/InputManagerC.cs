/*
 * Static wrappers that forward axis and button queries to one Rewired player, so any script can
 * read input without holding a reference. The player is fetched in Awake, so these calls only work
 * once the singleton instance has run Awake.
 */
using UnityEngine;
using Rewired;

public class InputManagerC : Singleton<InputManagerC>
{
    public int playerId = 0; // The Rewired player id of this character
    private Player player; // The Rewired Player

    void Awake()
    {
        // playerId is read only here, so changing it later does not switch to another Rewired
        // player.
        player = ReInput.players.GetPlayer(playerId);
    }

    public static float GetAxis(string axis_name)
    {
        return Instance.player.GetAxis(axis_name);
    }

    public static float GetAxisRaw(string axis_name)
    {
        return Instance.player.GetAxisRaw(axis_name);
    }


    public static bool GetButtonDown(string button_name)
    {
        return Instance.player.GetButtonDown(button_name);
    }

    public static bool GetButtonUp(string button_name)
    {
        return Instance.player.GetButtonUp(button_name);
    }

    public static bool GetButton(string button_name)
    {
        return Instance.player.GetButton(button_name);
    }
}

// Stand-in for Rewired (Rewired input manager).
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    /// <summary>Every player's actions map one to one onto the Input stand-in's named axes and buttons.</summary>
    public class Player
    {
        public int id { get; }
        public Player(int id) { this.id = id; }
        public float GetAxis(string actionName) => Input.GetAxis(actionName);
        public float GetAxisRaw(string actionName) => Input.GetAxisRaw(actionName);
        public bool GetButton(string actionName) => Input.GetButton(actionName);
        public bool GetButtonDown(string actionName) => Input.GetButtonDown(actionName);
        public bool GetButtonUp(string actionName) => Input.GetButtonUp(actionName);
    }

    public static class ReInput
    {
        static readonly Dictionary<int, Player> list = new Dictionary<int, Player>();
        static ReInput() { Host.Resetting += list.Clear; }

        public static PlayerHelper players { get; } = new PlayerHelper();

        public sealed class PlayerHelper
        {
            public Player GetPlayer(int playerId)
            {
                // Any id gets a Player on first request. Real Rewired only has the players set up
                // in its Input Manager.
                if (!list.TryGetValue(playerId, out var p)) list[playerId] = p = new Player(playerId);
                return p;
            }
        }
    }
}

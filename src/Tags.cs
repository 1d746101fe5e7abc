/*
 * Collects the tag strings compared against GameObject.tag and a set of comparison operator names,
 * so each spelling is set once. DarkZone, for example, compares colliders against Tags.player to
 * react only to the player.
 */
using UnityEngine;

public static class Tags
{
    public static string press => "press";
    public static string ground => "ground";
    /// <summary>
    /// The player tag is capitalized to match Unity's built-in Player tag, unlike the lowercase
    /// tags around it.
    /// </summary>
    public static string player => "Player";
    public static string box => "box";
    public static string atack => "atack";
    public static string shield => "shield";
    public static string moveable => "moveable";
    public static string bubble => "bubble";
    public static string kvadro => "kvadro";

    public static string atackable => "atackable";
    public static string destroyable_object => "destroyable_object";    
}

/// <summary>
/// Operator names given as plain strings, so a comparison can be chosen by name.
/// </summary>
public static class Comparators
{
    public static string eq => "eq";
    public static string gt => "gt";
    public static string gte => "gte";
    public static string lt => "lt";
    public static string lte => "lte";
}

/*
 * Names the physics layer indices used in code, so numbers such as 14 for enemy are set in one
 * place.
 */
using UnityEngine;

public static class Layers
{
    public static int back => 8;

    public static int enemy => 14;

    public static int kvadro => 15;

    public static int water_pazzle => 16;

}

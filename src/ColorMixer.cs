/*
 * Mixes puzzle colors by averaging vector weights. The constructor fills the vector-to-color
 * table, and Awake builds the reverse table that MixColors needs. Each color becomes its vector,
 * CombineColors averages them, and the average is looked up again: red (1,0,0) with yellow (0,1,0)
 * gives (0.5,0.5,0), which is orange.
 */
using System.Collections.Generic;
using UnityEngine;

public enum puzzle_color
{
    blue,
    red,
    yellow,
    purple,
    orange,
    green
}
public class ColorMixer : Singleton<ColorMixer>
{
    Dictionary<Vector3, puzzle_color> color_enum_dict;
    Dictionary<puzzle_color, Vector3> enum_color_dict;

    public ColorMixer()
    {
        var init_dict = new Dictionary<Vector3, puzzle_color>();
        init_dict.Add(new Vector3(1,0,0), puzzle_color.red);
        init_dict.Add(new Vector3(0,1,0), puzzle_color.yellow);
        init_dict.Add(new Vector3(0,0,1), puzzle_color.blue);
        init_dict.Add(new Vector3(0.5f,0,0.5f), puzzle_color.purple);
        init_dict.Add(new Vector3(0.5f,0.5f,0), puzzle_color.orange);
        init_dict.Add(new Vector3(0,0.5f,0.5f), puzzle_color.green);

        color_enum_dict = init_dict;
        enum_color_dict = new Dictionary<puzzle_color, Vector3>();
    }

    void Awake(){
        foreach (var color in color_enum_dict){
            enum_color_dict.Add(color.Value, color.Key);
        }
    }

    /// <summary>
    /// An average that is not exactly one of the six keys makes the final lookup throw
    /// KeyNotFoundException; red plus purple, for example, gives (0.75,0,0.25).
    /// </summary>
    public puzzle_color MixColors(puzzle_color[] colors){
        var vec_colors = new Vector3[colors.Length];
        for (int i=0; i<colors.Length; i++){
            vec_colors[i] = enum_color_dict[colors[i]];
        }

        var color_vec = CombineColors(vec_colors);
        return color_enum_dict[color_vec];
    }

    private Vector3 CombineColors(Vector3[] aColors){
        Vector3 result = new Vector3(0,0,0);

        foreach (var color in aColors){
            result = result + color;
        }
        result = result / aColors.Length;

        return result;
    }
}

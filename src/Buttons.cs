/*
 * Holds the input names passed to Unity's input lookups as static read-only string properties, so
 * every caller uses the same spelling for a button or axis. Buttons lists the mapped buttons,
 * TrueButtons repeats four of those strings as a smaller set, and Axis lists analog axes and
 * triggers.
 */
using UnityEngine;

public static class Buttons 
{
    /// <summary>
    /// Each property is expression-bodied and returns a literal, so no code can reassign these
    /// names at runtime.
    /// </summary>
    public static string left=>"left";
    public static string right => "right";
    public static string up => "up";
    public static string down => "down";
    public static string inventory => "inventory";
    public static string tasktable => "tasktable";
    /// <summary>
    /// ctrl returns the input named aim, so callers asking for ctrl read that input.
    /// </summary>
    public static string ctrl => "aim";
    public static string atack => "atack";
    public static string fps => "fps";
    public static string right_trigger => "rt";
    public static string ui_submit => "UISubmit";
    public static string ui_cancel => "UICancel";
    public static string exit => "exit";
    public static string use => "use";
    public static string exit2 => "back";
    public static string jump => "Jump";

}

public static class TrueButtons
{
    public static string use => "use";
    public static string inventory => "inventory";
    public static string exit2 => "back";
    public static string jump => "Jump";
}

public static class Axis
{

    public static string left_trigger => "fire_prepare";
    public static string right_trigger => "fire_axis";

    public static string horizontal => "Horizontal";
    public static string vertical => "Vertical";

    public static string ui_horizontal => "UIHorizontal";
    public static string ui_vertical => "UIVertical";

    /// <summary>
    /// The right-stick axes go by the dialog scroll names, so anything reading right_stick_vertical
    /// or right_stick_horizontal gets the input set up under those names.
    /// </summary>
    public static string right_stick_vertical => "dialog_scroll";
    public static string right_stick_horizontal => "dialog_scroll_horizontal";
}

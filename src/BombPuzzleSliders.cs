/*
 * Third bomb puzzle, made of three parts: toggles (green), a slider (blue) and circles (pink).
 * Green holds when exactly the toggles named in solution are on, pink holds when two circles
 * report correct, and the slider sets blue. Toggle and circle changes schedule check after 0.5 s;
 * check completes puzzle three once all three flags hold, and finished keeps that from happening
 * twice. Activate, Deactivate and MakeUpdate do nothing here.
 */
using System.Collections.Generic;
using UnityEngine;

public class BombPuzzleSliders : Singleton<BombPuzzleSliders>, IBombPuzzle
{
    public Animator checksAnim;
    public Animator circleAnim;

    HashSet<string> cur_solution = new HashSet<string>();
    HashSet<string> circle_solution = new HashSet<string>();

    string[] solution = new string[] { "left_trigger", "right_trigger" };

    BombPuzzle manager;


    bool green_win = false;
    bool blue_win = false;
    bool pink_win = false;

    bool finished = false;
    void Start()
    {
        manager = Singleton<BombPuzzle>.Instance;
    }
    public void Activate()
    {
    }

    public void Deactivate()
    {
    }

    public void MakeUpdate()
    {

    }

    public void onCheckClick(string check_name, bool active)
    {
        checksAnim.SetBool(check_name, active);
        // The extra trigger fires only when the left toggle is switched off.
        if(check_name == "left_trigger" && !active)
        {
            checksAnim.SetTrigger("left_out");
        }
        if (active)
            cur_solution.Add(check_name);
        else
            cur_solution.Remove(check_name);
        check_green();
    }

    void check_green()
    {
        // Reset first so any change that breaks the match clears green.
        green_win = false;
        // A matching count plus containment means an exact set match: left and right on wins,
        // while left, right and one more gives 3, not 2, and fails.
        if (cur_solution.Count != solution.Length)
            return;
        foreach(string check_name in solution)
        {
            if (!cur_solution.Contains(check_name))
                return;
        }
        green_win = true;
        Utils.SetTimeOut(() =>
        {
            check();
        }, 0.5f);
    }

    void check()
    {
        
        // The flags are read when the delayed call runs, so changes made within the 0.5 s count.
        if(green_win && blue_win && pink_win && !finished)
        {
            finished = true;
            manager.completed(bombPuzzleType.three);
        }
    }

    public void blue_finish()
    {
        blue_win = true;
        check();
    }


    public void circle_rotated(string circle_name, bool active)
    {
        circleAnim.SetBool(circle_name, active);
        if (active)
            circle_solution.Add(circle_name);
        else
            circle_solution.Remove(circle_name);
        // Counts circles currently at their right angle; exactly two sets pink, and any other
        // count clears it.
        if (circle_solution.Count == 2)
            pink_win = true;
        else
            pink_win = false;

        Utils.SetTimeOut(() =>
        {
            check();
        }, 0.5f);
    }
}

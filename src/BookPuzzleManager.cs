/*
 * Runs a selection puzzle: child elements report each toggle through onClickEl, and after every
 * toggle the selected elements are compared with the configured solution. On a match the rewards
 * are claimed and the Animator's "show" flag is cleared. Awake must run before any click, since it
 * hands this manager to every child element and copies the solution array.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BookPuzzleManager : MonoBehaviour
{
    private List<BookPuzzleEl> solution_list = new List<BookPuzzleEl>();
    private List<BookPuzzleEl> current_solution = new List<BookPuzzleEl>();

    public BookPuzzleEl[] solution;
    public Reward[] rewards;

    private bool active;
    private Animator anim;

    public void show()
    {
        anim.SetBool("show", true);
    }

    void Awake()
    {
        anim = GetComponent<Animator>();
        foreach (var el in GetComponentsInChildren<BookPuzzleEl>())
        {
            el.init(this);
        }
        solution_list = solution.ToList();
    }

    public void onClickEl(BookPuzzleEl el, bool active)
    {
        if (active)
        {
            current_solution.Add(el);
        } else
        {
            current_solution.Remove(el);
        }
        check();
    }

    public void close() 
    {
            anim.SetBool("show", false);
    }

    public void onHide() {
        Singleton<ActionsManager>.Instance.actionFinished();
    }

    private void check()
    {
        if (check_equality())
        {
            Reward.Claim(rewards);
            close();
        }
    }

    private bool check_equality()
    {
        // Except compares as sets, so selection order and repeated entries don't matter; a win
        // needs nothing missing and nothing extra.
        var missing = solution_list.Except(current_solution).ToList();
        var extra = current_solution.Except(solution_list).ToList();

        return !missing.Any() && !extra.Any();
    }
}

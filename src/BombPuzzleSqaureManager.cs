/*
 * Second bomb puzzle: the player picks squares in groups of three. An explosive square sets off
 * the bomb at once. Each picked square lights its type's highlighter. On the third pick, three
 * different types destroy the group and add progress; otherwise the group is deselected. Clear
 * then resets the group and the highlighters, and eight successful groups complete puzzle two.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BombSquareTypeHighlighter
{
    public GameObject obj;
    public bombSqaureType type;
}
public class BombPuzzleSquares : Singleton<BombPuzzleSquares>, IBombPuzzle
{

    public BombSquareTypeHighlighter[] highlighters;
    Dictionary<bombSqaureType, GameObject> highlight_dict = new Dictionary<bombSqaureType, GameObject>();
    HashSet<bombSqaureType> cur_solution = new HashSet<bombSqaureType>();

    List<BombPuzzleSqaureEl> seleted_squares = new List<BombPuzzleSqaureEl>();


    int need_progress = 8;
    int cur_progress = 0;
    BombPuzzle manager;

    void Start()
    {
        manager = Singleton<BombPuzzle>.Instance;
        foreach(BombSquareTypeHighlighter highlighter in highlighters)
        {
            // Add throws if two highlighters share a type.
            highlight_dict.Add(highlighter.type, highlighter.obj);
        }
    }

    public void onClick(BombPuzzleSqaureEl sqaure)
    {
        if (sqaure.type == bombSqaureType.explosive)
        {
            // An explosive square returns before it is added to the group.
            manager.boom();
            return;
        }
        seleted_squares.Add(sqaure);
        // The set counts each type once: picks A, A, B give 2, so the group is deselected.
        cur_solution.Add(sqaure.type);
        highlight(sqaure.type);
        if (seleted_squares.Count == 3)
        {
            if (cur_solution.Count == 3)
            {
                foreach(BombPuzzleSqaureEl sq in seleted_squares)
                {
                    sq.make_destory();
                }
                cur_progress++;
                // The exact comparison reports completion only on the eighth success.
                if(cur_progress== need_progress)
                {
                    manager.completed(bombPuzzleType.two);
                }
            }
            else
            {
                foreach (BombPuzzleSqaureEl sq in seleted_squares)
                {
                    sq.deselect();
                }
            }
            Clear();
        }
    }
    void highlight(bombSqaureType type)
    {
        GameObject obj;
        // A type without a highlighter is skipped silently.
        if( highlight_dict.TryGetValue(type, out obj))
        {
            obj.SetActive(true);
        }
    }

    void Clear()
    {
        cur_solution.Clear();
        seleted_squares.Clear();
        foreach (BombSquareTypeHighlighter h in highlighters)
        {
            h.obj.SetActive(false);
        }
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

    private void Update()
    {
    }
}

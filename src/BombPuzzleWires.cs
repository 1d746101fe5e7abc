/*
 * First bomb puzzle. Child wires register with this component in Start. Cutting a danger wire sets
 * off the bomb; any other cut is added to current_solution and compared with the solution as sets,
 * and a match completes puzzle one. Wires ignore clicks unless active, which is switched by
 * Activate and Deactivate from BombPuzzle.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BombPuzzleWires : MonoBehaviour, IBombPuzzle
{
    public BombWire[] solution;
    List<BombWire> solution_list = new List<BombWire>();
    List<BombWire> current_solution = new List<BombWire>();

    public bool active = false;

    BombPuzzle manager;

    public void Activate()
    {
        active = true;
    }

    public void Deactivate()
    {
        active = false;
    }

    public void MakeUpdate()
    {
    }

    void Start()
    {
        manager = Singleton<BombPuzzle>.Instance;
        BombWire[] wires = GetComponentsInChildren<BombWire>();
        foreach(BombWire wire in wires)
        {
            wire.init(this);
        }
        // A list copy of the inspector array, used by the Except comparison.
        solution_list = solution.ToList();

    }

    public void wire_cut(BombWire wire)
    {
        if (wire.danger)
        {
            manager.boom();
        }
        else
        {
            // Cuts are only ever added here and never removed.
            current_solution.Add(wire);
            check();
        }
    }

    void check()
    {
        if(check_equality())
        {
            Singleton<BombPuzzle>.Instance.completed(bombPuzzleType.one);
            print("wires completed");
        }
    }

    bool check_equality()
    {
        // Find elements in first but not second
        List<BombWire> firstNotSecond = solution_list.Except(current_solution).ToList();

        // Find elements in second but not first
        List<BombWire> secondNotFirst = current_solution.Except(solution_list).ToList();

        // Except works as a set difference, so cut order and duplicates do not matter: with
        // solution {A, B}, cutting A leaves B missing, and cutting B then matches.
        return !(firstNotSecond.Any() || secondNotFirst.Any());
    }
}

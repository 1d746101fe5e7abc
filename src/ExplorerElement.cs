/*
 * Makes one menu choice a hover zone measured by distance from the mouse, sending enter and exit
 * to Explorer and clicks to select_choice. Hover is tracked only while Explorer is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExplorerElement : MonoBehaviour
{
    public explorer_action action_name;
    /// <summary>
    /// Squared radius, about 0.62 units, compared with sqrMagnitude so no square root is needed.
    /// </summary>
    private float rangeSqr= 0.39f;

    private Explorer explorer;

    [HideInInspector]
    bool entered = false;

    public void Start()
    {
        explorer = Explorer.Instance;

    }


    public void onHideExplorer()
    {
        entered = false;       
    }
    private void OnMouseDown()
    {
        explorer.select_choice(action_name);
    }

    public void Update()
    {
        if (!explorer.active)
        {
            return;
        }

        if ((MainCharacter.Instance.mouse_pos() - transform.position).sqrMagnitude < rangeSqr)
        {
            in_radius();
        }
        else
        {
            out_radius();
        }
    }

    void in_radius()
    {
        // entered makes Enter fire once each time the mouse comes into range.
        if (entered)
        {
            return;            
        }

        entered = true;
        onMouseEnter();
       
    }

    void out_radius()
    {
        // Exit is sent every frame while out of range; Explorer.Exit ignores it unless this
        // element holds the current action.
        entered = false;
        onMouseExit();

    }


    private void onMouseEnter()
    {
        explorer.Enter(action_name);
    }

    private void onMouseExit()
    {
        explorer.Exit(action_name);
    }


}

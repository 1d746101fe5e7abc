/*
 * One square of the square puzzle. select highlights it and reports it to BombPuzzleSquares unless
 * it is already selected or destroyed. The manager then either destroys it, which hides its image
 * for good, or deselects it.
 */
using UnityEngine;
using UnityEngine.UI;


public class BombPuzzleSqaureEl : MonoBehaviour
{
    public bombSqaureType type;
    bool selected = false;
    bool destroyed = false;

    public GameObject highlighter;
    
    BombPuzzleSquares manager;

    Image image;
    void Start()
    {
        manager = Singleton<BombPuzzleSquares>.Instance;
        image = GetComponent<Image>();
    }

    public void make_destory()
    {
        image.enabled = false;
        destroyed = true;
        highlighter.SetActive(false);
    }

    public void deselect()
    {
        selected = false;
        highlighter.SetActive(false);
    }
    public void select()
    {
        // This guard keeps one square from being counted twice in a group, and keeps destroyed
        // squares from being picked again.
        if (selected || destroyed)
            return;
        selected = true;
        highlighter.SetActive(true);
        manager.onClick(this);
    }
}

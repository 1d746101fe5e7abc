/*
 * Sets a configured sorting order on whichever of a MeshRenderer or SpriteRenderer the object has.
 * The write happens at the end of the frame through execute's coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeSortingOrder : MonoBehaviour {
    public int sorting_order = 0;
    MeshRenderer mesh;
    SpriteRenderer rend;

    void Start () {
        mesh = GetComponent<MeshRenderer>();  
        rend = GetComponent<SpriteRenderer>();
    }

    public void execute () {
        StartCoroutine(change_sorting());
    }

    IEnumerator change_sorting () {
        yield return new WaitForEndOfFrame();

        if (mesh != null) {
            mesh.sortingOrder = sorting_order;
        }
        
        if (rend != null) {
            rend.sortingOrder = sorting_order;
        }
    }
}

/*
 * Dissolves a sprite through a shader float: Disapear starts a coroutine that lowers
 * _DisolveAmount from 0.85 by speed per second until it reaches -0.1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisolveEffect : MonoBehaviour
{
    private Material material;
    public float speed = 1f;

    float disolveAmount = 0.85f;

    void Start()
    {
        material = GetComponent<SpriteRenderer>().material;
    }

    public void Disapear() {
        StartCoroutine(disolve());
    }

    private IEnumerator disolve() 
    {
        WaitForEndOfFrame en = new WaitForEndOfFrame();
        while (disolveAmount > -0.1f)
        {
            // The clamp pins the value at -0.1 so the loop ends; at speed 1 this takes about 0.95
            // seconds. The amount is never reset, so a later call ends at once.
            disolveAmount = Mathf.Clamp(disolveAmount - speed * Time.deltaTime, -0.1f, 1f);
            material.SetFloat("_DisolveAmount", disolveAmount);
            yield return en;
        }
    }
}

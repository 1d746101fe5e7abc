/*
 * Fades a sprite in or out by stepping its alpha once per frame, at speed units per second, inside
 * a coroutine. With speed 1 a full fade takes about one second; with speed 2, about half a second.
 * Both show and hide activate the object first, and hide leaves it active at alpha 0.
 */
using System.Collections;
using UnityEngine;

public class Appear : MonoBehaviour
{
    SpriteRenderer renderer_;
    public float speed = 1;
    float alpha;
    Color color;

    void Start()
    {
        renderer_ = GetComponent<SpriteRenderer>();
        color = renderer_.color;
    }

    public void show()
    {
        // The renderer is fetched again because show can run on an inactive object before its
        // Start has run.
        renderer_ = GetComponent<SpriteRenderer>();
        color = renderer_.color;
        alpha = 0;
        color.a = 0;
        renderer_.color = color;
        gameObject.SetActive(true);
        StartCoroutine(disolve());
    }

    IEnumerator disolve()
    {
        WaitForEndOfFrame en = new WaitForEndOfFrame();
        while (alpha < 1)
        {
            // Clamp01 makes the alpha land exactly on 1, so the loop ends.
            alpha = Mathf.Clamp01(alpha + speed * Time.deltaTime);
            color.a = alpha;
            renderer_.color = color;
            yield return en;
        }
    }

    public void hide()
    {
        renderer_ = GetComponent<SpriteRenderer>();
        color = renderer_.color;
        color.a = 1;
        alpha = 1;
        renderer_.color = color;
        gameObject.SetActive(true);
        StartCoroutine(disappear());
    }

    IEnumerator disappear()
    {
        WaitForEndOfFrame en = new WaitForEndOfFrame();
        while (alpha > 0)
        {
            // Clamp01 makes the alpha land exactly on 0, so the loop ends.
            alpha = Mathf.Clamp01(alpha - speed * Time.deltaTime);
            color.a = alpha;
            renderer_.color = color;
            yield return en;
        }
    }
}

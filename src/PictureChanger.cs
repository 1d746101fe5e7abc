/*
 * Cycles an Image through a sprite array with fades. Start sets the resting alpha and shows the
 * first sprite. The process coroutine then loops forever: a random wait, a fade to zero, a sprite
 * swap with a resize, and a fade back. Each fade runs as its own DoFadeTo coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PictureChanger : MonoBehaviour
{
    private int cur_sprite = 0;
    private float alfa = 0.35f;
    public Image image;
    public float fade_time = 1f;
    public float wait_time_min = 2f;
    public float wait_time_max = 4f;
    private RectTransform rectTransform;


    public Sprite[] sprites;

    // Start is called before the first frame update
    void Start()
    {
        rectTransform = image.gameObject.GetComponent<RectTransform>() ;
        var helpColor = image.color;
        helpColor.a = alfa;
        image.color = helpColor;
        // next_sprite increments before reading, so the first sprite shown is sprites[1], or
        // sprites[0] when the array has a single entry.
        change_sprite();

        StartCoroutine(process());

        
    }

    void change_sprite()
    {
        var sprite = next_sprite();
        image.sprite = sprite;
        rectTransform.sizeDelta = new Vector2(sprite.rect.width, 1024f);
    }


    private Sprite next_sprite()
    {

        cur_sprite += 1;
        if (cur_sprite >= sprites.Length)
        {
            cur_sprite = 0;
        }
        
        return sprites[cur_sprite];
    }


    IEnumerator process()
    {
        while(true)
        {
            float wait_time = Random.Range(wait_time_min, wait_time_max);
            // The fade-in from the previous pass is not awaited and runs inside this wait; with
            // fade_time 1 and a wait of 3, full alpha holds for about 2 seconds.
            yield return new WaitForSeconds(wait_time);

            FadeTo(0f, fade_time);
            yield return new WaitForSeconds(fade_time);

            change_sprite();

            FadeTo(alfa, fade_time);
        }

    }



    private void FadeTo(float aplha, float fadeTime)
    {
        StartCoroutine(DoFadeTo(aplha, fadeTime));
    }

    private IEnumerator DoFadeTo(float aplha, float fadeTime)
    {
        Color startCol = image.color;
        Color endCol = image.color;
        endCol.a = aplha;
        float fTimer = 0;

        while (fTimer < fadeTime)
        {
            fTimer += Time.deltaTime;

            // Color.Lerp clamps its factor, so the frame where fTimer passes fadeTime lands
            // exactly on the target colour.
            image.color = Color.Lerp(startCol, endCol, fTimer / fadeTime);
            yield return null;
        }
    }
}

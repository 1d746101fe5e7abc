/*
 * Plays the open or close door clip through SoundManager at volume 1 and shows or hides sosed_hand
 * to match; Start hides it.
 */
using UnityEngine;

public class SosedAudio : MonoBehaviour
{
    public AudioClip open_door_clip;
    public AudioClip close_door_clip;
    public GameObject sosed_hand;

    
    public void Start()
    {
        sosed_hand.SetActive(false);
    }

    public void open_door() {
        SoundManager.Instance.PlaySingle(open_door_clip, 1);
        sosed_hand.SetActive(true);
    }

     public void hide_door() {
        SoundManager.Instance.PlaySingle(close_door_clip, 1);
        sosed_hand.SetActive(false);
    }
}

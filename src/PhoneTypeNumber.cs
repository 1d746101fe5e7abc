/*
 * Keypad screen that keeps the typed number directly in its text mesh. Digits are appended until
 * the text reaches nine characters. go_back deletes the last character, or returns to the number
 * list when the text is empty, and make_call hands non-empty text to PhoneSelectNumber. Every
 * button plays the click sound, even when the press is ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class PhoneTypeNumber : Singleton<PhoneTypeNumber>
{
    public TextMeshProUGUI number_text_mesh;

    public void init(){
        number_text_mesh.text = "";
    }

    public void click_button(string button_text){
        SoundManager.Instance.play_phone_click();
        if (number_text_mesh.text.Length >= 9){
            return;
        }
        number_text_mesh.text += button_text;
    }

    public void make_call(){
        SoundManager.Instance.play_phone_click();
        if (number_text_mesh.text.Length == 0){
            return;
        }

        Singleton<PhoneSelectNumber>.Instance.make_call(number_text_mesh.text);
    }

    public void go_back(){
        SoundManager.Instance.play_phone_click();
        var text = number_text_mesh.text;
        if (text.Length == 0){
            Singleton<PhoneManager>.Instance.selectLayer(PhoneLayer.select_number);
        }else{
            number_text_mesh.text = text.Remove(text.Length - 1, 1);
        }
    }
}

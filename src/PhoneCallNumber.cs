using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// Calling layer: shows who is called while the phone rings for ring_time seconds. An entry with an
/// action answers: the phone hides and the action (the conversation) runs through ActionsManager.
/// Otherwise nobody answers and the number list comes back.
/// </summary>
public class PhoneCallNumber : Singleton<PhoneCallNumber>
{
    public TextMeshProUGUI text_mesh;
    public float ring_time = 2;

    private IEnumerator call_en;

    public void init(PhoneNumber phoneNumber)
    {
        start_call(phoneNumber.name, phoneNumber.action);
    }

    public void init(string number)
    {
        start_call(number, null);
    }

    private void start_call(string text, CommonAction action)
    {
        text_mesh.text = text;
        if (call_en != null)
            StopCoroutine(call_en);
        call_en = call(action);
        StartCoroutine(call_en);
    }

    private IEnumerator call(CommonAction action)
    {
        SoundManager.Instance.start_phone_call();
        yield return new WaitForSeconds(ring_time);
        SoundManager.Instance.stop_phone_call();
        call_en = null;
        if (action == null)
        {
            Singleton<PhoneManager>.Instance.selectLayer(PhoneLayer.select_number);
            yield break;
        }
        Singleton<PhoneManager>.Instance.close(false);
        Singleton<ActionsManager>.Instance.self_call_action(action);
    }
}

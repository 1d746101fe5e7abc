/*
 * Shows a typed-out message on a singleton panel, spoken by an angel when the action is good and
 * by a demon otherwise. showApprovement raises the "show" animator flag, picks the speaker's text
 * mesh and starts the typing coroutine. process_en is shared with Update: while it is non-null, a
 * click stops the typing and shows the full text at once. Once it is null, the next click closes
 * the panel and reports the action finished to ActionsManager half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class AfterSolutionAction : CommonAction
{
    public bool good = true;
    public string text;

    public override void execute()
    {
        Singleton<AfterSolutionAprove>.Instance.showApprovement(text, good);
    }
}

public class AfterSolutionAprove : Singleton<AfterSolutionAprove>
{
    private Animator anim;
    public TMPro.TextMeshProUGUI demonTextMesh;
    public TMPro.TextMeshProUGUI angelTextMesh;

    public GameObject demon;
    public GameObject angel;

    private float speed_mult = 2;

    private TMPro.TextMeshProUGUI curTextMesh;

    private string cur_text;

    private bool active = false;

    private IEnumerator process_en = null;
    public void Start()
    {
        anim = GetComponent<Animator>();
    }

    private void close()
    {
        active = false;
        anim.SetBool("show", false);
        // The finish callback fires 0.5 s after the hide animation flag is cleared, not at once.
        Utils.SetTimeOut(Singleton<ActionsManager>.Instance.actionFinished, 0.5f);
    }

    public void Update()
    {
        if (!active) return;

        if (Input.GetMouseButtonDown(0))
        {
            if (process_en != null)
            {
                StopCoroutine(process_en);
                process_en = null;
                // cur_text keeps the whole message, so a skip shows all of it, tags included.
                curTextMesh.text = cur_text;
            }
            else
            {
                close();
            }

        }
    }

    public void showApprovement(string text, bool good)
    {
        active = true;
        anim.SetBool("show", true);
        // good shows the angel and hides the demon; otherwise the reverse, and curTextMesh follows
        // the visible one.
        setTextMesh(good, !good);
        cur_text = text;
        process_en = process(text);
        StartCoroutine(process_en);
    }

    void setTextMesh(bool angelActive, bool demonActive)
    {
        angel.SetActive(angelActive);
        demon.SetActive(demonActive);
        curTextMesh = angelActive ? angelTextMesh : demonTextMesh;
    }

    IEnumerator process(string text)
    {
        curTextMesh.text = "";
        yield return new WaitForSeconds(0.5f);

        // Starts as a character that is neither '.' nor '!', so the first space never gets the
        // long pause.
        char last_letter = '8';
        int id = 0;

        bool skip = false;

        foreach (char letter in text.ToCharArray())
        {
            // Characters from '<' up to '>' take no step of their own, so a whole tag is revealed
            // in the single step at its '>'.
            if (letter == '<') skip = true;
            if (letter == '>') skip = false;
            id++;
            if(!skip)
            {
                StringBuilder new_text = new StringBuilder();
                // The visible prefix is followed by the rest wrapped in a fully transparent color,
                // which keeps the layout fixed while letters appear; for "Hi, you" at id 3 this
                // gives "Hi,<color=#00000000> you</color>".
                new_text.Append(text.Substring(0, id));
                new_text.Append("<color=#00000000>");
                // Color open tags of the form <#...> and </color> closers are stripped from the
                // hidden part so they cannot override the transparent wrapper.
                new_text.Append(Regex.Replace(text.Substring(id), @"<#\w+>|<\/color>", ""));
                new_text.Append("</color>");
                curTextMesh.text = new_text.ToString();

                // With speed_mult 2: a comma waits 0.075 s, a space after '.' or '!' waits 0.15 s,
                // and any other letter waits 0.0175 s.
                if (letter == ',')
                {
                    yield return new WaitForSeconds(0.15f / speed_mult);
                }
                else if ((letter == ' ' && last_letter == '.') || (letter == ' ' && last_letter == '!'))
                {
                    yield return new WaitForSeconds(0.3f / speed_mult);
                }
                else
                {
                    yield return new WaitForSeconds(0.035f / speed_mult);
                }

                last_letter = letter;
            }
        }
        // Cleared at the end so the next click closes the panel instead of skipping.
        process_en = null;
    }
}

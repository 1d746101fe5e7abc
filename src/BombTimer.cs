/*
 * Displays a time value as four digit labels, minutes then seconds, and redraws them only when the
 * whole-second value changes.
 */
using TMPro;
using UnityEngine;


public class BombTimer :Singleton<BombTimer>
{
    public TextMeshProUGUI[] chars;

    int time;
    float start_time = 410;

    private void Start()
    {
    
    }

    private void Update()
    {
    }

    public void show_time(float new_time)
    {
        // The cast drops the fraction, so 479.8 shows as 479.
        int whole_seconds = (int)new_time;
        // time starts at 0, so a first value below 1 draws nothing.
        if (time == whole_seconds)
            return;
        time = whole_seconds;
        update_ui();
    }

    void update_ui()
    {
        fill_chars(recalc_time());
    }

    float[] recalc_time()
    {
        // time / 60 is already integer division: 479 gives minutes 7 and seconds 59, so the digits
        // are 0, 7, 5, 9.
        float minutes = Mathf.Floor(time / 60);
        float seconds = (time - (minutes * 60));

        float m1 = Mathf.Floor(minutes / 10);
        float m2 = minutes - m1 * 10;

        float s1 = Mathf.Floor(seconds / 10);
        float s2 = seconds - s1 * 10;

        return new float[] { m1, m2, s1, s2 };
    }

    void fill_chars(float[] digits)
    {
        // Loops over chars.Length, while digits always holds four entries.
        for(int i = 0; i < chars.Length;i++)
        {
            chars[i].text = digits[i].ToString();
        }
    }

}

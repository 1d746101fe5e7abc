/*
 * Animates the colour filter and lens distortion of the Volume on this object. Start reads the
 * overrides and whitens the filter. start_process enables colour cycling and sets activate. After
 * that, Update steps the filter through seven colours and drives the lens through a warm-up ramp
 * before a steady swing between lens_min and lens_max. Film grain is fetched but not animated.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;


public class PostEffectManagerLift : MonoBehaviour
{
    private Volume volumeComponent;

    Color white = new Color(1, 1, 1);

    FilmGrain grain;
    private ColorAdjustments colorAdjustments;
    private LensDistortion lensDistortion;

    public bool activate;

    bool color_process;
    bool color_available;
    private int color_id;
    public float velocity = 0.001f;

    float ca_blue = 1f;
    float ca_green = 1f;
    float ca_red = 1f;


    float lens_value;

    float lens_t = 0;

    float lens_sign = 1;
    public float lens_velocity = 0.5f;
    public float lens_min = 0.3f;
    public float lens_max = 0.5f;

    /// <summary>
    /// The first and last entries are both blue, so after the wrap the filter already matches index
    /// 0 and the target moves on to white the next frame.
    /// </summary>
    Color[] colorAdjustmentsVariants = new Color[]
       {
            new Color(0f,0f,1f),
            new Color(1f,1f,1f),
            new Color(0f,1f,0f),
            new Color(1f, 1f, 0f),
            new Color(1f, 0f, 0f),
            new Color(1f, 0f, 1f),
            new Color(0f, 0f, 1f),
       };

    public void color_adjustments(bool activate)
    {
        if (activate)
        {
            colorAdjustments.active = true;
            color_process = true;
            color_available = true;
        }
        else
        {
            color_process = false;
            Utils.SetTimeOut(() =>
            {
                color_available = false;
                colorAdjustments.active = false;
            }, 1f);

        }
    }

    public void start_process()
    {
        color_adjustments(true);
        activate = true;
        lensDistortion.active = true;
        colorAdjustments.active = true;
    }


    // Start is called before the first frame update
    void Start()
    {
        volumeComponent = GetComponent<Volume>();
        volumeComponent.profile.TryGet<FilmGrain>(out grain);
        volumeComponent.profile.TryGet<LensDistortion>(out lensDistortion);

        if (volumeComponent.profile.TryGet<ColorAdjustments>(out colorAdjustments))
        {
            colorAdjustments.colorFilter.value = white;           
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (color_available || color_process)
        {
            update_color_process();
        }

        if(activate)
            update_lens();

    }

    void update_lens()
    {
        lens_t += lens_sign * lens_velocity * Time.deltaTime;

        if (lens_t > 1)
        {
            lens_sign = -1;
        }

        if (lens_t < 0)
        {
            lens_sign = 1;
        }

        // lens_value starts at 0, so the first pass ramps from 0 up to lens_min as lens_t goes
        // from 0 to 1. When lens_t reaches 1, the value is pinned at lens_min and lens_t restarts
        // at 0, so later frames only swing between lens_min and lens_max. With lens_velocity 0.5
        // the ramp lasts 2 seconds.
        if (lens_value < lens_min)
        {
            if(lens_t >= 1)
            {
                lens_value = lens_min;
                lens_t = 0;
                // This overrides the -1 set above, so the swing starts upward from lens_min
                // instead of heading back down.
                lens_sign = 1;
            }
            else
            lens_value = Mathf.SmoothStep(0, lens_min, lens_t);

        } else
            lens_value = Mathf.SmoothStep(lens_min, lens_max, lens_t);

        lensDistortion.intensity.value = lens_value;


    }

    Color get_cur_color()
    {
        if (!color_available || !color_process)
            return UnityEngine.Color.white;
        return colorAdjustmentsVariants[color_id];
    }

    void update_color_process()
    {
        var cur_color = get_cur_color();
        if (colorAdjustments.colorFilter.value == cur_color)
        {
            set_next_color();
        }
        bring_colors();
    }

    void set_next_color()
    {
        color_id += 1;

        if(color_id >= colorAdjustmentsVariants.Length)
        {
            color_id = 0;
        }

    }


    void update_color(float target, ref float channel)
    {
        // Steps by velocity per frame regardless of frame time and snaps once within one step; at
        // 0.001 a full change of a channel from 0 to 1 takes 1000 frames.
        if (Mathf.Abs(target - channel) < velocity)
            channel = target;
        else if (channel > target)
            channel -= velocity;
        else if (channel < target)
            channel += velocity;
    }

    void bring_colors()
    {
        var cur_color = get_cur_color();



        update_color(cur_color.b, ref ca_blue);
        update_color(cur_color.g, ref ca_green);
        update_color(cur_color.r, ref ca_red);

        colorAdjustments.colorFilter.value = new Color(ca_red, ca_green, ca_blue);
    }
}

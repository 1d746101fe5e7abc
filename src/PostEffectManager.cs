/*
 * Drives post-processing overrides on the Volume attached to the same object, every frame. Start
 * fetches film grain, lens distortion and colour adjustments from the profile and sets the colour
 * filter to white. Update then ramps grain intensity, steps the colour filter toward the current
 * target colour, and keeps lens distortion swinging between lens_min and lens_max. The public
 * methods only flip flags and swap the colour list, which Update reads on the next frame.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;


public class PostEffectManager : MonoBehaviour
{
    private Volume volumeComponent;

    Color white = new Color(1, 1, 1); 

    FilmGrain grain;
    private ColorAdjustments colorAdjustments;
    private LensDistortion lensDistortion;

    bool color_process;
    bool color_available;
    private int color_id;
    public float velocity = 0.001f;


    /// <summary>
    /// Working copy of the filter channels, moved one step per frame and written back as a whole;
    /// starting at 1 matches the white filter set in Start.
    /// </summary>
    float ca_blue = 1f;
    float ca_green = 1f;
    float ca_red = 1f;


    float lens_value;

    float lens_t = 0;

    float lens_sign = 1;
    public float lens_velocity = 0.5f;
    public float lens_min = 0.3f;
    public float lens_max = 0.5f;

    Color[] colorAdjustmentsVariants = new Color[]
       {
            new Color(0.8f,0.8f,1f),
            new Color(1f,1f,1f),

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
            // Clearing color_process first makes get_cur_color return white, so the filter starts
            // easing back while the override stays enabled until the callback given to
            // Utils.SetTimeOut with 1f clears it.
            Utils.SetTimeOut(() =>
            {
                color_available = false;
                colorAdjustments.active = false;
            }, 1f);

        }
    }

    public float grain_speed = 1f;
    bool grain_active = false;

    public void start_old_filter()
    {
        colorAdjustments.active = true;
        // Replaces the variants with a single sepia tone and starts at it.
        color_id = 0;
        colorAdjustmentsVariants = new Color[]
        {
            new Color(0.82f,0.63f,0.51f),
        };
        color_process = true;
        color_available = true;

        grain.active = true;
        grain_active = true;
        grain.intensity.value = 0;
    }

    public void stop_old_filter()
    {
        color_available = false;
        grain_active = false;


        Utils.SetTimeOut(() =>
        {
            colorAdjustments.active = false;
            grain.active = false;
            color_process = false;

        }, 1f);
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
        // The profile must hold FilmGrain and LensDistortion overrides, since both are
        // dereferenced every frame.
        if (grain.active)
            grain_update();

        if (color_available || color_process)
        {
            update_color_process();
        }
        update_lens();
    }

    void grain_update()
    {
        if(grain_active && grain.intensity.value < 1)
        {
            grain.intensity.value += Time.deltaTime * grain_speed;            
        }
        else if(!grain_active && grain.intensity.value > 0)
        {
            grain.intensity.value -= Time.deltaTime * grain_speed;
        }
    }

    void update_lens()
    {
        // lens_t ping-pongs between 0 and 1 at lens_velocity per second and can overshoot by one
        // frame's step, which SmoothStep clamps; at 0.5 one sweep takes 2 seconds, so a full swing
        // takes 4.
        lens_t += lens_sign * lens_velocity * Time.deltaTime;

        if (lens_t > 1)
        {
            lens_sign = -1;
        }

        if(lens_t < 0)
        {
            lens_sign = 1;
        }

        lens_value = Mathf.SmoothStep(lens_min, lens_max, lens_t);
        lensDistortion.intensity.value = lens_value;


    }

    Color get_cur_color()
    {
        if (!color_available || !color_process)
            return UnityEngine.Color.white ;
        return colorAdjustmentsVariants[color_id];
    }

    void update_color_process()
    {
        var cur_color = get_cur_color();
        // Once the filter reaches the target, the next variant becomes the target; with a single
        // variant the index wraps back to 0 and the filter holds that colour.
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
        // Moves by a fixed velocity per frame, not scaled by frame time, and snaps once closer
        // than one step; going from 1 to 0.8 at 0.001 takes 200 frames.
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

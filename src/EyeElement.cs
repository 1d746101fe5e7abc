/*
 * One eye in the eye fight. Start registers it with EyesController, outside code sets its alert
 * and attack animation flags, collisions play a sound, and drop hands it to physics, first
 * detaching it from its parent when drop_parent is set.
 */
using UnityEngine;

public class EyeElement : MonoBehaviour
{
    public eyeType type;
    public bool isLeft;
    public bool drop_parent;

    private AudioSource source;


    public AudioClip drop_clip;
    public AudioClip collide_clip;

    private Rigidbody2D body;
    private Animator anim;
    void Start()
    {
        anim = GetComponent<Animator>();
        body = GetComponent<Rigidbody2D>();
        source = GetComponent<AudioSource>();
        Singleton<EyesController>.Instance.init_eye(this);
    }


    public void OnCollisionEnter2D(Collision2D collision)
    {
        SoundManager.Instance.play_source(source, collide_clip, true, 0.8f, 1.2f);
    }

    public void set_alert(bool val) {
        anim.SetBool("alert", val);
    }

    public void start_attack() {
        anim.SetBool("attack", true);
    }

    public void end_attack() {
        anim.SetBool("attack", false);
    }

    public void drop() {
        if (drop_parent) {
            // Detaching keeps the world position but stops the eye following its parent.
            transform.parent = null;
        }
        body.simulated = true;
    }


    void Update()
    {
        
    }
}

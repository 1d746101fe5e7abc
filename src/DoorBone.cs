/*
 * Fires its event when the animation finishes, but only once per saved id, which it records
 * afterwards.
 */
using UnityEngine;
using UnityEngine.Events;

public class DoorBone : UUID
{
    public UnityEvent event_;

    private void anim_finish()
    {
        if (!used_id()) {
            event_?.Invoke();
            save_id();
        }
    }
}

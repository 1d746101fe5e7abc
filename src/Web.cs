/*
 * Stretches this object along its x axis according to its distance from bind_object. Awake records
 * the starting distance and scale, so bind_object must be set by then. Update recalculates only
 * when the bound object has moved.
 */
using UnityEngine;

public class Web : MonoBehaviour
{
    public GameObject bind_object;
    private float start_dist;
    private Vector3 start_scale;
    private Vector3 last_pos;

    void Awake()
    {
        start_dist = Vector3.Distance(transform.position, bind_object.transform.position);
        start_scale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        if (bind_object != null && bind_object.transform.position != last_pos){
            var cur_dist = Vector3.Distance(transform.position, bind_object.transform.position);
            last_pos = bind_object.transform.position;
            // The x scale becomes start x times cur_dist/(0.8 times start_dist): a start distance
            // of 2, x of 1 and current distance of 4 give a ratio of 0.4 and x of 2.5.
            var dist_ratio = start_dist/cur_dist * 0.8f;
            transform.localScale = new Vector3(start_scale.x/dist_ratio, start_scale.y, start_scale.z);
        }
    }
}

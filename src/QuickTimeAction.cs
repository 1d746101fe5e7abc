/*
 * Hands control to the QuickTimeMesh singleton when executed and reacts to its outcome. The result
 * comes back through call_back, which runs the matching hit, miss or critical_miss action and
 * skips any that is null.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class QuickTimeAction : CommonAction
{
    public QuickTimeZoneData data;
    public QuickTimeZoneData[] dataArr;
    public CommonAction miss;
    public CommonAction critical_miss;
    public CommonAction hit;
    public Vector2 pos;
    public bool hideOnEnd = true;
    public UnityEngine.Events.UnityEvent onStartEvent;
    public override void execute()
    {
        onStartEvent?.Invoke();
        QuickTimeMesh.Instance.show(this);
    }


    public void call_back(quickTimeResult result)
    {
        switch (result)
        {
            case quickTimeResult.hit:
                hit?.self_execute(); break;
            case quickTimeResult.miss:
                miss?.self_execute(); break;
            case quickTimeResult.critical_miss:
                critical_miss?.self_execute(); break;
        }
    }

    public override Vector2 closePosition()
    {
        // A zero pos means none was set, so a position of exactly (0,0) cannot be chosen and falls
        // back to the mouse position.
        if (pos != Vector2.zero)
        {
            return pos;
        }
        return Singleton<MainCharacter>.Instance.mouse_pos();
    }
}

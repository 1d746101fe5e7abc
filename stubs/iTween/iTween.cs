// Stand-in for iTween (the tweening package).
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each tween is an iTween component on the moved GameObject, advanced in Update on scaled time.
/// On arrival it sends its oncomplete message to oncompletetarget (default: the moved object)
/// and removes itself; Stop removes it without the message.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only three ease names exist here, so Enum.Parse throws on any other name, such as
    /// easeInQuad, which iTween itself accepts.
    /// </summary>
    public enum EaseType { linear, easeInOutCubic, easeOutExpo }

    Hashtable args;
    string kind;
    Vector3 from, to;
    float time = 1, speed, elapsed, last;
    bool started, done;
    EaseType ease = EaseType.easeOutExpo;

    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0) throw new ArgumentException("Hash requires an even number of arguments!");
        var h = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);
    public static void RotateAdd(GameObject target, Hashtable args) => Launch(target, "rotateadd", args);
    public static void RotateAdd(GameObject target, Vector3 amount, float time) => RotateAdd(target, Hash("amount", amount, "time", time));
    public static void RotateTo(GameObject target, Vector3 rotation, float time) => Launch(target, "rotateto", Hash("rotation", rotation, "time", time));

    public static void Stop(GameObject target)
    {
        foreach (var t in target.GetComponents<iTween>()) t.Dispose();
    }

    static void Launch(GameObject target, string kind, Hashtable raw)
    {
        var args = new Hashtable();
        foreach (DictionaryEntry e in raw) args[e.Key.ToString().ToLowerInvariant()] = e.Value is int || e.Value is double ? Convert.ToSingle(e.Value) : e.Value;
        // A running tween of the same kind gives way, unless it is identical (then the new one is dropped).
        foreach (var t in target.GetComponents<iTween>())
        {
            if (t.done || t.kind != kind) continue;
            if (Same(t.args, args)) return;
            t.Dispose();
        }
        var tw = target.AddComponent<iTween>();
        tw.kind = kind;
        tw.args = args;
        // Only time, speed, easetype and the oncomplete keys are read, so iTween's delay,
        // looptype, islocal and ignoretimescale are ignored here.
        if (args["time"] is float tm) tw.time = tm;
        if (args["speed"] is float sp) tw.speed = sp;
        var ease = args["easetype"];
        if (ease is EaseType et) tw.ease = et;
        else if (ease is string name) tw.ease = (EaseType)Enum.Parse(typeof(EaseType), name, true);
    }

    static bool Same(Hashtable a, Hashtable b)
    {
        if (a.Count != b.Count) return false;
        foreach (DictionaryEntry e in b)
            if (!a.ContainsKey(e.Key) || !Equals(a[e.Key], e.Value)) return false;
        return true;
    }

    void Dispose()
    {
        done = true;
        Destroy(this);
    }

    void Begin()
    {
        started = true;
        if (kind == "move") { from = transform.position; to = (Vector3)args["position"]; }
        else if (kind == "rotateadd") { from = Vector3.zero; to = (Vector3)args["amount"]; }
        else
        {
            from = transform.eulerAngles;
            var r = (Vector3)args["rotation"];
            to = new Vector3(Shortest(from.x, r.x), Shortest(from.y, r.y), Shortest(from.z, r.z));
        }
        if (speed > 0) time = Vector3.Distance(from, to) / speed;
    }

    static float Shortest(float a, float b)
    {
        float d = ((b - a) % 360 + 540) % 360 - 180;
        return a + d;
    }

    float Ease(float p)
    {
        if (ease == EaseType.linear) return p;
        if (ease == EaseType.easeOutExpo) return p >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * p);
        p *= 2;
        if (p < 1) return p * p * p / 2;
        p -= 2;
        return (p * p * p + 2) / 2;
    }

    void Update()
    {
        if (done) return;
        if (!started) Begin();
        elapsed += Time.deltaTime;
        float p = time <= 0 ? 1 : Math.Min(elapsed / time, 1), e = Ease(p);
        var v = p >= 1 ? to : from + (to - from) * e;
        if (kind == "move") transform.position = v;
        else if (kind == "rotateadd") transform.Rotate(to * (e - last));
        else transform.eulerAngles = v;
        last = e;
        if (p < 1) return;
        Dispose();
        if (args["oncomplete"] is string message)
        {
            var target = args["oncompletetarget"] as GameObject ?? gameObject;
            target.SendMessage(message, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        }
    }
}

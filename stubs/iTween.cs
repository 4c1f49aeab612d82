// Stand-in for the iTween tweening library: MoveTo (the "y" key) and ScaleTo (the "scale" key)
// bring an object to the target over "time" seconds after "delay", frame by frame. Every
// easeType is run as linear.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Hashtable args;
    bool scale, begun;
    float elapsed;
    Vector3 from;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, false);

    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, true);

    static void Launch(GameObject target, Hashtable args, bool scale)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.scale = scale;
    }

    float Get(string key) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0;

    void Update()
    {
        elapsed += Time.deltaTime;
        float delay = Get("delay"), time = Get("time");
        if (elapsed < delay)
            return;
        if (!begun)
        {
            begun = true;
            from = scale ? transform.localScale : transform.position;
        }
        float done = time <= 0 ? 1 : Math.Min(1, (elapsed - delay) / time);
        Vector3 to = scale ? (Vector3)args["scale"] : new Vector3(from.x, Get("y"), from.z);
        if (scale)
            transform.localScale = Vector3.Lerp(from, to, done);
        else
            transform.position = Vector3.Lerp(from, to, done);
        if (done >= 1)
            Destroy(this);
    }
}

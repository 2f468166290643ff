// Stand-in for the iTween tweening library: the members the game calls (Hash, MoveFrom, ColorFrom,
// PunchScale), each a real tween run by a component on the target until its time is up.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    enum Kind
    {
        MoveFrom,
        ColorFrom,
        PunchScale
    }

    Kind kind;
    float duration = 1f;
    float elapsed;
    bool elastic;
    bool isLocal;
    Vector3 fromPosition, toPosition;
    Color fromColor, toColor;
    Vector3 baseScale, amount;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Jumps to the given coordinates and moves back to where the object was.</summary>
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, Kind.MoveFrom, args);
        t.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        t.elastic = args.ContainsKey("easetype") && (string)args["easetype"] == "easeOutElastic";
        t.toPosition = t.isLocal ? target.transform.localPosition : target.transform.position;
        t.fromPosition = t.toPosition;
        if (args.ContainsKey("x")) t.fromPosition.x = (float)args["x"];
        if (args.ContainsKey("y")) t.fromPosition.y = (float)args["y"];
        if (args.ContainsKey("z")) t.fromPosition.z = (float)args["z"];
        t.Apply(0);
    }

    /// <summary>Jumps to the given color and fades back to the object's own.</summary>
    public static void ColorFrom(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, Kind.ColorFrom, args);
        Graphic g = target.GetComponent<Graphic>();
        t.toColor = g != null ? g.color : Color.white;
        t.fromColor = args.ContainsKey("color") ? (Color)args["color"] : t.toColor;
        t.Apply(0);
    }

    /// <summary>Scales out by the amount and springs back to the object's own scale.</summary>
    public static void PunchScale(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, Kind.PunchScale, args);
        t.baseScale = target.transform.localScale;
        t.amount = args.ContainsKey("amount") ? (Vector3)args["amount"] : Vector3.zero;
    }

    /// <summary>A new tween of a kind ends the one of that kind already running on the object.</summary>
    static iTween Launch(GameObject target, Kind kind, Hashtable args)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running.kind == kind && running != null)
            {
                running.Apply(1);
                DestroyImmediate(running);
            }
        }
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        if (args.ContainsKey("time")) t.duration = System.Convert.ToSingle(args["time"]);
        return t;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float p = Mathf.Clamp01(elapsed / duration);
        Apply(p);
        if (p >= 1) Destroy(this);
    }

    void Apply(float p)
    {
        switch (kind)
        {
            case Kind.MoveFrom:
                float e = elastic ? ElasticOut(p) : p;
                Vector3 pos = fromPosition + (toPosition - fromPosition) * e;
                if (isLocal) transform.localPosition = pos;
                else transform.position = pos;
                break;
            case Kind.ColorFrom:
                Graphic g = GetComponent<Graphic>();
                if (g != null) g.color = Color.Lerp(fromColor, toColor, p);
                break;
            case Kind.PunchScale:
                float punch = p >= 1 ? 0 : Mathf.Sin(p * Mathf.PI * 3) * (1 - p);
                transform.localScale = baseScale + amount * punch;
                break;
        }
    }

    static float ElasticOut(float p)
    {
        if (p <= 0 || p >= 1) return p;
        return Mathf.Pow(2, -10 * p) * Mathf.Sin((p - 0.075f) * (2 * Mathf.PI) / 0.3f) + 1;
    }
}

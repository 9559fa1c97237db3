// Stand-in for iTween, which is not to be had here: MoveBy moves an object by an amount, evenly over
// the given time, frame by frame, then sends oncomplete to oncompletetarget (default: the moved
// object). Positions carry no rotation or scale here, so a local move and a world move are alike.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 amount, moved;
    float time, startTime;
    string oncomplete;
    GameObject oncompletetarget;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveBy(GameObject target, Vector3 amount, float time) => MoveBy(target, Hash("amount", amount, "time", time));

    public static void MoveBy(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.amount = (Vector3)args["amount"];
        tween.time = Convert.ToSingle(args["time"]);
        tween.oncomplete = args["oncomplete"] as string;
        tween.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
        tween.startTime = Time.time;
    }

    void Update()
    {
        float done = Math.Min(1, (Time.time - startTime) / time);
        Vector3 step = amount * done - moved;
        transform.localPosition += step;
        moved += step;
        if (done < 1) return;
        Destroy(this);
        if (oncomplete != null) oncompletetarget.SendMessage(oncomplete);
    }
}

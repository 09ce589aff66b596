// Stand-in for NGUI's tweens: each frame moves a value from `from` to `to` over `duration`, then stops.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float elapsed;

    void Update()
    {
        elapsed += Time.deltaTime;
        float f = Math.Min(1f, elapsed / duration);
        Sample(f);
        if (f >= 1f) enabled = false;
    }

    protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f)
    {
        transform.localPosition = new Vector3(from.x + (to.x - from.x) * f, from.y + (to.y - from.y) * f, from.z + (to.z - from.z) * f);
    }
}

/// <summary>Tweens the orthographic size of the object's Camera.</summary>
public class TweenOrthoSize : UITweener
{
    public float from;
    public float to;

    protected override void Sample(float f)
    {
        GetComponent<Camera>().orthographicSize = from + (to - from) * f;
    }
}

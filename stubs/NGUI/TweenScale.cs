// Stand-in for NGUI's TweenScale: tweens an object's localScale to a value over a duration.
using UnityEngine;

public class TweenScale : MonoBehaviour
{
    private Vector3 _from;
    private Vector3 _to;
    private float _duration;
    private float _elapsed;

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = go.GetComponent<TweenScale>() ?? go.AddComponent<TweenScale>();
        tween._from = go.transform.localScale;
        tween._to = scale;
        tween._duration = duration;
        tween._elapsed = 0;
        return tween;
    }

    private void Update()
    {
        // A zero duration never applies the scale, unlike NGUI, which jumps there.
        if (_elapsed >= _duration) return;
        _elapsed += Time.deltaTime;
        transform.localScale = _from + (_to - _from) * Mathf.Clamp(_elapsed / _duration, 0, 1);
    }
}

using System;
using System.Collections;
using UnityEngine;

// Shows one speech bubble at a time, and tells when its time is over.
public class SpeakingBubbleController : MonoBehaviour
{
    public Transform Bubble;
    public UILabel BubbleLabel;

    public static event Action SpeakingBubbleOperationCompleted;

    private static SpeakingBubbleController _instance;
    private Transform _followedTarget;
    private Vector3 _offset;

    private void Awake()
    {
        _instance = this;
        Bubble.gameObject.SetActive(false);
    }

    // isStoryLine is kept for the callers: nothing here depends on it. A bubble that follows its target
    // moves with it; scale sizes the bubble and isFlipped turns it to the other side.
    public static void CreateBubble(string text, Transform target, Vector3 offset, float duration, bool isStoryLine, bool followsTarget, float scale, bool isFlipped = false)
    {
        DestroyBubble();
        _instance._followedTarget = followsTarget ? target : null;
        _instance._offset = offset;
        _instance.Bubble.parent = target.parent;
        _instance.Bubble.localPosition = target.localPosition + offset;
        _instance.Bubble.localScale = Vector3.one * scale;
        _instance.Bubble.localRotation = Quaternion.Euler(0, isFlipped ? 180 : 0, 0);
        _instance.BubbleLabel.text = text;
        _instance.Bubble.gameObject.SetActive(true);
        _instance.StartCoroutine(_instance.HideBubble(duration));
    }

    public static void DestroyBubble()
    {
        _instance.StopAllCoroutines();
        _instance._followedTarget = null;
        _instance.Bubble.gameObject.SetActive(false);
    }

    private IEnumerator HideBubble(float duration)
    {
        yield return new WaitForSeconds(duration);
        DestroyBubble();
        if (SpeakingBubbleOperationCompleted != null)
            SpeakingBubbleOperationCompleted();
    }

    private void LateUpdate()
    {
        if (_followedTarget != null)
        {
            Bubble.localPosition = _followedTarget.localPosition + _offset;
        }
    }
}

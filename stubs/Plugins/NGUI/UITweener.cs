// Stand-in for the NGUI UI kit: the base of tweens, advancing a 0..1 factor over a duration once played.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float mFactor;
    private bool mPlaying;

    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    public void PlayForward()
    {
        mPlaying = true;
        enabled = true;
    }

    private void Update()
    {
        if (!mPlaying)
        {
            return;
        }

        tweenFactor = mFactor + (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) / duration;
        bool isFinished = mFactor >= 1f;
        // OnUpdate gets the linear factor in this stub; NGUI's UITweener first applies its easing
        // method and animation curve.
        OnUpdate(mFactor, isFinished);

        if (isFinished)
        {
            mPlaying = false;
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

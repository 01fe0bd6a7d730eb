using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the opening of the gift, then calls onOpened, and onFinished a delay later.
/// </summary>
public class FreeGiftController2d : MonoBehaviour
{
    [SerializeField] private float _openingTime = 1.5f;
    [SerializeField] private float _finishDelay = 2.5f;

    private Coroutine _routine;
    private Action _onFinished;

    public bool isPlaying { get; private set; }

    public void Play(int donuts, Action onOpened, Action onFinished)
    {
        isPlaying = true;
        _onFinished = onFinished;
        _routine = StartCoroutine(PlayAsync(onOpened));
    }

    /// <summary>
    /// Ends the opening at once without onOpened; onFinished still follows.
    /// </summary>
    public void StopAnimation()
    {
        StopCoroutine(_routine);
        isPlaying = false;
        _routine = StartCoroutine(FinishAsync());
    }

    private IEnumerator PlayAsync(Action onOpened)
    {
        yield return new WaitForSeconds(_openingTime);
        isPlaying = false;
        onOpened();
        yield return FinishAsync();
    }

    private IEnumerator FinishAsync()
    {
        yield return new WaitForSeconds(_finishDelay);
        _onFinished();
    }
}

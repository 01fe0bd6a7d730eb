using System;
using UnityEngine;

public class LeaderBoardLoadingPopup : MonoBehaviour
{
    [SerializeField] private GameObject loading;
    [SerializeField] private GameObject retry;
    [SerializeField] private UIButton retryButton;

    private Action _retryAction;

    private void Awake()
    {
        retryButton.onClick.Add(new EventDelegate(OnRetryClick));
    }

    public void ShowLoading()
    {
        gameObject.SetActive(true);
        loading.SetActive(true);
        retry.SetActive(false);
    }

    /// <summary>
    /// The retry button hides the popup and runs the action.
    /// </summary>
    public void ShowRetry(Action action)
    {
        _retryAction = action;
        gameObject.SetActive(true);
        loading.SetActive(false);
        retry.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Reset()
    {
        _retryAction = null;
        Hide();
    }

    private void OnRetryClick()
    {
        Action action = _retryAction;
        Hide();
        if (action != null)
        {
            action();
        }
    }
}

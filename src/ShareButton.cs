/*
 * A click on any ShareButton raises one shared static event, if it has subscribers.
 */
using System;
using UnityEngine;

public class ShareButton : MonoBehaviour
{
    public static event Action OnShareClick;

    private void OnClick()
    {
        if (OnShareClick != null)
        {
            OnShareClick();
        }
    }
}

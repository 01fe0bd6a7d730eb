/*
 * Base for the buttons offered on the result screen. Each subclass reports its ButtonType, whether
 * it is available now and what a click does. The enum order sets the priority used in the
 * searches, with BlockBegin marking the end.
 */
using UnityEngine;

public abstract class ResultScreenButton : MonoBehaviour
{
    public enum ButtonType
    {
        None,
        WinPrize,
        EarnVideo,
        FreeGiftEnable,
        RateUs,
        PublicationAvailable,
        ShareButton,
        FreeGiftWaitEndEndTimer,
        EarnVideoTimer,
        BlockBegin
    }

    public abstract bool isEnable
    {
        get;
    }

    public virtual float timerValue
    {
        get
        {
            return 0.0f;
        }
    }

    public abstract ButtonType type
    {
        get;
    }

    public virtual void NotificationOnClick()
    {
    }

    protected void NotifyChangeType(ButtonType oldType)
    {
        // FindObjectsOfType returns only active containers, and each one is told the previous
        // type.
        ResultScreenButtonContainer[] containers = FindObjectsOfType<ResultScreenButtonContainer>();
        for (int i = 0; i < containers.Length; ++i)
        {
            containers[i].OnTypeChanged(oldType);
        }
    }
}

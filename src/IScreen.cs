using UnityEngine;

/// <summary>
/// Base of every screen; ScreenController shows and hides screens through it.
/// </summary>
public abstract class IScreen : MonoBehaviour
{
    protected SoundManager sound
    {
        get
        {
            return SoundManager.instance;
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        OnDeactivateStart();
        gameObject.SetActive(false);
    }

    protected virtual void OnDeactivateStart()
    {
    }
}

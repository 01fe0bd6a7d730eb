using UnityEngine;

/// <summary>
/// While inputAccept is false, the UIButtons under this object are disabled, so their clicks are blocked.
/// </summary>
public class ScreenInput : MonoBehaviour
{
    private bool _inputAccept = true;

    public bool inputAccept
    {
        get
        {
            return _inputAccept;
        }
        set
        {
            _inputAccept = value;
            foreach (UIButton button in GetComponentsInChildren<UIButton>(true))
            {
                button.enabled = value;
            }
        }
    }
}

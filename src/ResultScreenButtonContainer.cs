using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One slot of the result screen: shows the enabled button of highest priority it holds.
/// </summary>
public class ResultScreenButtonContainer : MonoBehaviour
{
    [SerializeField] private List<ResultScreenButton> _buttons = new List<ResultScreenButton>();
    [SerializeField] private Animator _fxAnimator = null;

    private ResultScreenButton.ButtonType _type = ResultScreenButton.ButtonType.BlockBegin;

    public bool isClickable
    {
        get
        {
            return _type != ResultScreenButton.ButtonType.BlockBegin;
        }
    }

    /// <summary>
    /// Shows the enabled button of the lowest type from minType on and returns its type, or
    /// BlockBegin when none is enabled.
    /// </summary>
    public ResultScreenButton.ButtonType ActiveHighestPriorityButton(ResultScreenButton.ButtonType minType)
    {
        var shown = _buttons.Where(button => button.type >= minType && button.type < ResultScreenButton.ButtonType.BlockBegin && button.isEnable)
            .OrderBy(button => button.type).FirstOrDefault();
        foreach (var button in _buttons)
        {
            button.gameObject.SetActive(button == shown);
        }
        _type = shown ? shown.type : ResultScreenButton.ButtonType.BlockBegin;
        return _type;
    }

    public void Hide()
    {
        foreach (var button in _buttons)
        {
            button.gameObject.SetActive(false);
        }
        _type = ResultScreenButton.ButtonType.BlockBegin;
    }

    public void ActivateFXAnimation(bool activate)
    {
        _fxAnimator.SetBool("onselect", activate);
    }

    /// <summary>
    /// A button's type changed: the manager chooses all three slots again from the top.
    /// </summary>
    public void OnTypeChanged(ResultScreenButton.ButtonType oldType)
    {
        FindObjectOfType<ResultScreenButtonManager>().OnTypeChanged();
    }
}

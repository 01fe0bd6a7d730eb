/*
 * Fills the top, middle and bottom containers and chooses which single element gets the highlight
 * animation. Each container's search starts one type after the type the previous container
 * returned. The highlight goes to the first clickable container, or to the share or restart button
 * when none is clickable. A share click is handled only while the component is enabled.
 */
using UnityEngine;

public class ResultScreenButtonManager : MonoBehaviour 
{
    [SerializeField]
    ResultScreenButtonContainer topButton;

    [SerializeField]
    ResultScreenButtonContainer middleButton;

    [SerializeField]
    ResultScreenButtonContainer bottomButton;

    [Space(5)]
    [SerializeField]
    private Animator animatorFXShareButton;
    [SerializeField]
    private Animator animatorFXRestartButton;
    

    private bool topFx = false;
    private bool middleFX = false;
    private bool bottomFX = false;
    private bool allContainersInactive;

    private bool shareBtnFX;
    private bool topShown;

    public void ActivateTopButton(bool showTop)
    {
        // Stored so OnTypeChanged can repeat the choice with the same setting.
        topShown = showTop;
        ResultScreenButton.ButtonType topButtonMinType = ResultScreenButton.ButtonType.None;

        if (showTop)
        {
            // With the top hidden, the type stays None, so the middle search starts at None + 1.
            topButtonMinType = topButton.ActiveHighestPriorityButton(topButtonMinType + 1);
        }
        else
        {
            topButton.Hide();
        }
        ResultScreenButton.ButtonType middleButtonMinType = middleButton.ActiveHighestPriorityButton(topButtonMinType + 1);
        ResultScreenButton.ButtonType bottomButtonMinType = bottomButton.ActiveHighestPriorityButton(middleButtonMinType + 1);

        topFx = false;            
        middleFX = false;        
        bottomFX = false;

        // Priority runs top, middle, bottom, so at most one of the three flags is true.
        topFx = topButton.isClickable;           
        middleFX = !topFx && middleButton.isClickable;          
        bottomFX = !topFx && !middleFX && bottomButton.isClickable;

        topButton.ActivateFXAnimation(topFx);
        middleButton.ActivateFXAnimation(middleFX);        
        bottomButton.ActivateFXAnimation(bottomFX);

        allContainersInactive = !topFx && !middleFX && !bottomFX;
        
        // With no clickable container, share is highlighted when the top is hidden and restart
        // when it is shown.
        bool shareBtnEnable = allContainersInactive && !showTop;

        animatorFXShareButton.SetBool("onselect", shareBtnEnable);
        animatorFXRestartButton.SetBool("onselect", !shareBtnEnable && allContainersInactive);
    }

    /// <summary>
    /// Chooses the slots again with the last showTop, after a button's type changed.
    /// </summary>
    public void OnTypeChanged()
    {
        ActivateTopButton(topShown);
    }

    private void OnShareClick() 
    {
        // After a share click, share loses its highlight, and restart gets it only if no container
        // is clickable.
        var restartEnable = allContainersInactive;

        animatorFXShareButton.SetBool("onselect", false); 
        animatorFXRestartButton.SetBool("onselect", restartEnable);

        }

    private void OnEnable()
    {
        ShareButton.OnShareClick += OnShareClick;
    }

    private void OnDisable()
    {        
        ShareButton.OnShareClick -= OnShareClick;
    }    
}

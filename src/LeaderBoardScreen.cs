/*
 * Drives the leaderboard screen through four states: signed out of VK, one of two group-join
 * confirmation dialogs, and showing the boards. On enable it hides the VK buttons, applies the
 * state for the current login and re-applies it on every login or logout event. Entering
 * ShowLeaderBoards restarts LoadAllUserInfo, which loads group membership info alongside the
 * global board, shows a loading popup only for slow loads and offers a retry on errors. The join
 * buttons read that membership info to either open a group page or open a confirmation dialog.
 * Confirming runs a join request and then returns to the boards.
 */
using com.playGenesis.VkUnityPlugin;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class LeaderBoardScreen : IScreen
{
    /// <summary>
    /// SetState maps each value to a set of visible widgets, an input setting and a back-button
    /// setting.
    /// </summary>
    private enum LeaderBordScreenState
    {
        SignInToVk = 0,
        ConfirmJoinToVkGamesGroup = 1,
        ConfirmJoinToVkOurGroup = 2,
        ShowLeaderBoards = 3
    }

    /// <summary>
    /// Loads that finish within this delay never show the loading popup, so quick responses do not
    /// flash it.
    /// </summary>
    private const float _delayBeforeShowLoadingPopupSeconds = 0.15f;

    private const string AnimatorLeaderBoardOnTriggerKey = "on";
    private const string AnimatorLeaderBoardOffTriggerKey = "off";

    private const string AnimatorVkButtonsIsOnKey = "on";
    private const string AnimatorVkJoinIsOnTriggerKey = "IsOn";

    [SerializeField] private LeaderBoardLoadingPopup loadingPopup;

    [Header("socials")]
    [SerializeField] private UIButton googlePlayButton;

    [Header("leaderboard")]
    [SerializeField] private LeaderBoardVkBoard vkLeaderBoard;
    [SerializeField] private Animator leaderBoardAnimator;
    [SerializeField] private ScreenInput leaderBoardScreenInput;
    [SerializeField] private UIButton leaderboardGlobalButton;
    [SerializeField] private UIButton leaderboardFriendsButton;
    [SerializeField] GameObject leaderboardContainer;

    [Header("vk")]
    [SerializeField] private UIButton vkLoginButton;
    [SerializeField] private Animator vkButtonsAnimator;
    [SerializeField] private UIButton vkRequestFriendButton;

    [Header("Vk join groups")]
    [SerializeField] private UIButton vkJoinGamesVkGroupButon;
    [SerializeField] private int idGroupVkGames;

    [SerializeField] private UIButton vkJoinOurVkGroupButon;
    [SerializeField] private int idOurVkGames;

    [SerializeField] private Animator animatorvkJoinGamesVkGroup;
    [SerializeField] private Animator animatorvkJoinOurGroup;

    [Header("Vk confirm join our group")]
    [SerializeField] private UIButton vkJoinOurConfirmButton;
    [SerializeField] private UIButton vkJoinOurUnConfirmButton;

    [Header("Vk confirm join vk group")]
    [SerializeField] private UIButton vkJoinVkGamesConfirmButton;
    [SerializeField] private UIButton vkJoinVkGamesUnConfirmButton;

    #region ===private===

    /// <summary>
    /// Filled only by a LoadAllUserInfo run whose group load had no error; while it is null or
    /// empty, TryJoinVkGroupAsync does nothing for a logged-in user.
    /// </summary>
    private System.Collections.Generic.List<VKGroup> VkGroupsInfo;

    /// <summary>
    /// Handle of the reload started by the global or friends button, or by its retry, kept so the
    /// next reload can stop it first.
    /// </summary>
    Coroutine _loadLeaderBoardRoutine;

    /// <summary>
    /// Set by SetState when a confirmation dialog opens and read by the shared confirm handler,
    /// which serves both dialogs.
    /// </summary>
    private int _groupIdToConfirmJoin;

    int _mainCameraCullingMask;

    #endregion ===private===

    /// <summary>
    /// Both confirm buttons share one handler, and so do both cancel buttons; the group to join
    /// comes from _groupIdToConfirmJoin.
    /// </summary>
    private void Start()
    {
        googlePlayButton.onClick.Add(new EventDelegate(OnButtonGooglePlayClick));
        vkLoginButton.onClick.Add(new EventDelegate(OnButtonVkLoginClick));
        vkJoinGamesVkGroupButon.onClick.Add(new EventDelegate(OnButtonVkJoinVkGamesClick));
        vkJoinOurVkGroupButon.onClick.Add(new EventDelegate(OnButtonVkJoinOurGroupClick));
        vkJoinOurConfirmButton.onClick.Add(new EventDelegate(OnButtonConfirmJoinClick));
        vkJoinOurUnConfirmButton.onClick.Add(new EventDelegate(OnButtonNotConfirmJoinClick));
        vkJoinVkGamesConfirmButton.onClick.Add(new EventDelegate(OnButtonConfirmJoinClick));
        vkJoinVkGamesUnConfirmButton.onClick.Add(new EventDelegate(OnButtonNotConfirmJoinClick));

        leaderboardFriendsButton.onClick.Add(new EventDelegate(OnButtonLeaderboardFriendsClick));
        leaderboardGlobalButton.onClick.Add(new EventDelegate(OnButtonLeaderboardGlobalClick));

        vkRequestFriendButton.onClick.Add(new EventDelegate(OnButtonVkFriendsRequestClick));
    }

    /// <summary>
    /// When the user is not logged in, a successful login raises LoggedIn, which reaches
    /// CheckVkStatus through the subscription made in OnEnable.
    /// </summary>
    private void OnButtonVkFriendsRequestClick()
    {
        if (VkApi.VkApiInstance.IsUserLoggedIn)
        {
            ScreenController.instance.SelectScreen<VkFriendsRequestScreen>(true);
        }
        else
        {
            VkApi.VkApiInstance.Login();
        }
    }

    /// <summary>
    /// Stops the previous reload before starting a new one, so two coroutines never poll the same
    /// board at once.
    /// </summary>
    private void OnButtonLeaderboardGlobalClick()
    {
        try
        {
            if (_loadLeaderBoardRoutine != null)
                StopCoroutine(_loadLeaderBoardRoutine);
        }
        catch (Exception)
        { }

        _loadLeaderBoardRoutine = StartCoroutine(LoadLeaderBoardAsync(true));
    }

    private void OnButtonLeaderboardFriendsClick()
    {
        try
        {
            if (_loadLeaderBoardRoutine != null)
                StopCoroutine(_loadLeaderBoardRoutine);
        }
        catch (Exception)
        { }

        _loadLeaderBoardRoutine = StartCoroutine(LoadLeaderBoardAsync(false));
    }

    /// <summary>
    /// vkLeaderBoard runs the load itself and this coroutine only polls it. The popup appears only
    /// if the load is still running after the delay: a 0.1 s load finishes unseen, while a 2 s load
    /// shows the popup for about 1.85 s. VK buttons stay hidden while the popup is up.
    /// </summary>
    private IEnumerator LoadLeaderBoardAsync(bool isGLobal)
    {
        vkLeaderBoard.Loading(isGLobal);

        yield return new WaitForSeconds(_delayBeforeShowLoadingPopupSeconds);

        if (vkLeaderBoard.IsLoading)
        {
            loadingPopup.ShowLoading();

            SetVkButtonsVisible(false);
        }

        while (vkLeaderBoard.IsLoading)
        {
            yield return new WaitForEndOfFrame();
        }

        // The retry callback restarts this coroutine with the same isGLobal and stores the new
        // handle, so later button clicks can still stop it.
        if (!string.IsNullOrEmpty(vkLeaderBoard.Error))
        {
            SetVkButtonsVisible(true);

            loadingPopup.ShowRetry(
                () =>
                {
                    try
                    {
                        if (_loadLeaderBoardRoutine != null)
                            StopCoroutine(_loadLeaderBoardRoutine);
                    }
                    catch (Exception)
                    { }

                    _loadLeaderBoardRoutine = StartCoroutine(LoadLeaderBoardAsync(isGLobal));
                }
            );
            yield break;
        }

        loadingPopup.Hide();
        SetVkButtonsVisible(true);
    }

    private void OnButtonVkJoinVkGamesClick()
    {
        TryJoinToVkGroup(idGroupVkGames);
    }

    private void OnButtonVkJoinOurGroupClick()
    {
        TryJoinToVkGroup(idOurVkGames);
    }

    /// <summary>
    /// Started by name so that the name-based StopCoroutine can cancel a pending check, since
    /// Unity's string overload only stops coroutines that were started by string.
    /// </summary>
    private void TryJoinToVkGroup(int groupId)
    {
        try
        {
            StopCoroutine("TryJoinVkGroupAsync");
        }
        catch (Exception)
        { }

        StartCoroutine("TryJoinVkGroupAsync", groupId);
    }

    /// <summary>
    /// A group that is missing from VkGroupsInfo, or that the user already belongs to, just opens
    /// its public page. Otherwise a confirmation dialog opens. Any id other than idOurVkGames gets
    /// the VK games dialog. A signed-out user gets a login prompt instead.
    /// </summary>
    private IEnumerator TryJoinVkGroupAsync(int groupId)
    {
        if (VkApi.VkApiInstance.IsUserLoggedIn)
        {
            if (VkGroupsInfo == null || VkGroupsInfo.Count == 0)
            {
                yield break;
            }

            VKGroup groupInfo = VkGroupsInfo.FirstOrDefault((group) => { return group.id == groupId; });

            if (groupInfo == null || groupInfo.is_member == 1)
            {
                VkHelper.OpenVkPublicPage(groupId);
            }
            else
            {
                if (groupId == idOurVkGames)
                {
                    SetState(LeaderBordScreenState.ConfirmJoinToVkOurGroup);
                }
                else
                {
                    SetState(LeaderBordScreenState.ConfirmJoinToVkGamesGroup);
                }
            }

            yield break;
        }

        VkApi.VkApiInstance.Login();
    }

    #region ===buttons for confirmation dialog===

    /// <summary>
    /// Joins the group whose dialog SetState opened most recently.
    /// </summary>
    private void OnButtonConfirmJoinClick()
    {
        StartCoroutine(TryJoinToGroupAsync(_groupIdToConfirmJoin));
    }

    /// <summary>
    /// Cancel closes the dialog by returning to ShowLeaderBoards, which also restarts
    /// LoadAllUserInfo.
    /// </summary>
    private void OnButtonNotConfirmJoinClick()
    {
        loadingPopup.Hide();
        SetVkButtonsVisible(true);
        ScreenController.instance.ShowBackButon();
        SetState(LeaderBordScreenState.ShowLeaderBoards);
    }

    /// <summary>
    /// The two ids are checked separately, so if both serialized ids are equal, both dialogs toggle
    /// together.
    /// </summary>
    private void SetConfirmJoinDialogVisibility(int groupId, bool visibility)
    {
        if (groupId == idOurVkGames)
        {
            animatorvkJoinOurGroup.SetBool(AnimatorVkJoinIsOnTriggerKey, visibility);
        }

        if (groupId == idGroupVkGames)
        {
            animatorvkJoinGamesVkGroup.SetBool(AnimatorVkJoinIsOnTriggerKey, visibility);
        }
    }

    /// <summary>
    /// Uses the same delayed-popup polling as LoadLeaderBoardAsync. The retry re-runs the confirm
    /// handler, which reads _groupIdToConfirmJoin again when it is pressed.
    /// </summary>
    private IEnumerator TryJoinToGroupAsync(int groupId)
    {
        VkGroupJoinLoader loader = new VkGroupJoinLoader();

        var routine = StartCoroutine(loader.Join(groupId.ToString()));

        yield return new WaitForSeconds(_delayBeforeShowLoadingPopupSeconds);

        if (loader.IsLoading)
        {
            loadingPopup.ShowLoading();
        }

        while (loader.IsLoading)
        {
            yield return new WaitForEndOfFrame();
        }

        if (string.IsNullOrEmpty(loader.Error))
        {
            JoinToGroupSuccess(groupId);

            loadingPopup.Hide();
        }
        else
        {
            loadingPopup.ShowRetry(
                () => { OnButtonConfirmJoinClick(); }
            );

            Debug.LogError(loader.Error);
        }
    }

    /// <summary>
    /// Switching to ShowLeaderBoards reloads group info, so the membership flag used by the join
    /// buttons gets refreshed.
    /// </summary>
    private void JoinToGroupSuccess(int groupId)
    {
        VkHelper.OpenVkPublicPage(groupId);
        SetState(LeaderBordScreenState.ShowLeaderBoards);
        SetVkButtonsVisible(true);
    }

    private void OnButtonVkLoginClick()
    {
        VkApi.VkApiInstance.Login();
    }

    #endregion ===buttons for confirmation dialog===

    #region ===lifecicle===

    /// <summary>
    /// The handlers are added here and removed in OnDisable, so login changes reach the screen only
    /// while it is enabled. CheckVkStatus also runs once right away so the state matches the
    /// current login.
    /// </summary>
    private void OnEnable()
    {
        loadingPopup.Reset();
        _mainCameraCullingMask = Camera.main.cullingMask;

        SetVkButtonsVisible(false);
        CheckVkStatus();

        VkApi.VkApiInstance.LoggedIn += CheckVkStatus;
        VkApi.VkApiInstance.LoggedOut += CheckVkStatus;
    }

    private void CheckVkStatus()
    {
        SetState(VkApi.VkApiInstance.IsUserLoggedIn ? LeaderBordScreenState.ShowLeaderBoards : LeaderBordScreenState.SignInToVk);
    }

    #endregion ===lifecicle===

    /// <summary>
    /// Group info and the global board load in parallel, and both are awaited before any result is
    /// checked. A group error is handled first, so VkGroupsInfo is replaced only when groups
    /// loaded. Either error offers a retry that restarts this whole coroutine by name.
    /// </summary>
    private IEnumerator LoadAllUserInfo()
    {
        if (VkApi.VkApiInstance.IsUserLoggedIn)
        {
            VkGroupsInfoLoader groupsInfoLoader = new VkGroupsInfoLoader();
            StartCoroutine(groupsInfoLoader.Load(idGroupVkGames.ToString(), idOurVkGames.ToString()));

            // vkLeaderBoard starts its own coroutine in Loading, which Unity refuses while that
            // object is inactive. SetState activates the container only after this coroutine has
            // started.
            while (!vkLeaderBoard.isActiveAndEnabled)
            {
                yield return new WaitForEndOfFrame();
            }

            // start load
            vkLeaderBoard.Loading(true);

            yield return new WaitForSeconds(_delayBeforeShowLoadingPopupSeconds);

            if (groupsInfoLoader.IsLoading || vkLeaderBoard.IsLoading)
            {
                loadingPopup.ShowLoading();

                SetVkButtonsVisible(false);
            }

            while (groupsInfoLoader.IsLoading)
            {
                yield return new WaitForEndOfFrame();
            }

            while (vkLeaderBoard.IsLoading)
            {
                yield return new WaitForEndOfFrame();
            }

            if (!string.IsNullOrEmpty(groupsInfoLoader.Error))
            {
                SetVkButtonsVisible(true);

                loadingPopup.ShowRetry(
                    () =>
                    {
                        try
                        {
                            StopCoroutine("LoadAllUserInfo");
                        }
                        catch (Exception)
                        { }
                        StartCoroutine("LoadAllUserInfo");
                    }
                );
                yield break;
            }

            // Stored even if the board load below failed, so the join buttons can already use the
            // membership info.
            VkGroupsInfo = groupsInfoLoader.VkGroupList;

            if (!string.IsNullOrEmpty(vkLeaderBoard.Error))
            {
                SetVkButtonsVisible(true);

                loadingPopup.ShowRetry(
                    () =>
                    {
                        try
                        {
                            StopCoroutine("LoadAllUserInfo");
                        }
                        catch (Exception)
                        { }
                        StartCoroutine("LoadAllUserInfo");
                    }
                );
                yield break;
            }

            loadingPopup.Hide();
            SetVkButtonsVisible(true);
        }
        else
        {
            // Signed out: there is nothing to load, so the VK buttons, including login, become
            // visible.
            SetVkButtonsVisible(true);
        }
    }

    private void OnButtonGooglePlayClick()
    {
        SocialHelper.instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER"); //Google Play
    }

#region ===ui controll===

    /// <summary>
    /// Both confirm states hide the board, the popup, the VK buttons and the back button, and turn
    /// off screen input so only the dialog responds. ShowLeaderBoards restarts LoadAllUserInfo
    /// every time it is entered, including on each login event.
    /// </summary>
    private void SetState(LeaderBordScreenState screenState)
    {
        switch (screenState)
        {
            case LeaderBordScreenState.ConfirmJoinToVkGamesGroup:
                loadingPopup.Hide();
                leaderboardContainer.SetActive(false);
                SetVkButtonsVisible(false);

                leaderBoardScreenInput.inputAccept = false;
                googlePlayButton.gameObject.SetActive(false);

                ScreenController.instance.HideBackButton();

                SetConfirmJoinDialogVisibility(idGroupVkGames, true);
                _groupIdToConfirmJoin = idGroupVkGames;
                break;

            case LeaderBordScreenState.ConfirmJoinToVkOurGroup:
                loadingPopup.Hide();
                leaderboardContainer.SetActive(false);
                SetVkButtonsVisible(false);

                leaderBoardScreenInput.inputAccept = false;
                googlePlayButton.gameObject.SetActive(false);

                ScreenController.instance.HideBackButton();

                SetConfirmJoinDialogVisibility(idOurVkGames, true);
                _groupIdToConfirmJoin = idOurVkGames;
                break;

            // Stopped by name because LoadAllUserInfo is always started by name, including from
            // its retry callbacks.
            case LeaderBordScreenState.ShowLeaderBoards:
                try
                {
                    StopCoroutine("LoadAllUserInfo");
                }
                catch (Exception)
                { }
                StartCoroutine("LoadAllUserInfo");

                leaderboardContainer.SetActive(true);
                leaderBoardScreenInput.inputAccept = true;
                googlePlayButton.gameObject.SetActive(true);

                leaderBoardAnimator.SetTrigger(AnimatorLeaderBoardOnTriggerKey);

                ScreenController.instance.ShowBackButon();

                SetConfirmJoinDialogVisibility(idGroupVkGames, false);
                SetConfirmJoinDialogVisibility(idOurVkGames, false);

                break;

            // Signed out keeps screen input and the Google Play button available, but hides the
            // board.
            case LeaderBordScreenState.SignInToVk:
                leaderboardContainer.SetActive(false);
                leaderBoardScreenInput.inputAccept = true;
                googlePlayButton.gameObject.SetActive(true);

                leaderBoardAnimator.SetTrigger(AnimatorLeaderBoardOffTriggerKey);

                ScreenController.instance.ShowBackButon();

                SetConfirmJoinDialogVisibility(idGroupVkGames, false);
                SetConfirmJoinDialogVisibility(idOurVkGames, false);

                SetVkButtonsVisible(true);

                break;
        }
    }

    /// <summary>
    /// A single animator bool shows or hides the whole group of VK buttons.
    /// </summary>
    private void SetVkButtonsVisible(bool visible)
    {
        vkButtonsAnimator.SetBool(AnimatorVkButtonsIsOnKey, visible);
    }

#endregion ===ui controll===

    /// <summary>
    /// Removes the handlers added in OnEnable and drops the stored reload handle.
    /// </summary>
    private void OnDisable()
    {
        VkApi.VkApiInstance.LoggedIn -= CheckVkStatus;
        VkApi.VkApiInstance.LoggedOut -= CheckVkStatus;

        leaderboardContainer.SetActive(false);

        _loadLeaderBoardRoutine = null;
    }

    /// <summary>
    /// Clears the loading popup as the screen begins to deactivate.
    /// </summary>
    protected override void OnDeactivateStart()
    {
        loadingPopup.Reset();
    }
}

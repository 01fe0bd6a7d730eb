/*
 * Runs the options screen, with sound and music toggles, VK login and a profile with an avatar,
 * and Google sign-in or achievements buttons. Start wires every button once. OnEnable refreshes
 * the VK and Google state and subscribes to VK login and logout events, and OnDisable removes that
 * subscription. Gaining focus or pausing refreshes the state again. The VK profile loads in a
 * coroutine that caches the user id in _loadedVkUserId, so later status checks reuse the profile
 * already shown. LateUpdate copies the SoundManager flags into the on/off indicators every frame.
 */
using System.Collections;
using com.playGenesis.VkUnityPlugin;
using UnityEngine;

public class OptionsScreen : IScreen
{
    [Header("Sound")]
    [SerializeField]
    private UIButton soundBtn;

    [SerializeField]
    private GameObject soundOn;

    [SerializeField]
    private GameObject soundOff;

    [Header("Music")]
    [SerializeField]
    private UIButton musicBtn;

    [SerializeField]
    private GameObject musicOn;

    [SerializeField]
    private GameObject musicOff;

    [Header("VK")]
    [SerializeField]
    private UIButton vkLoginButton;

    [SerializeField]
    private GameObject vkProfileContainer;

    [SerializeField]
    private UIButton vkLogoutButton;

    [SerializeField]
    private UITexture vkAvatarTexture;

    [SerializeField]
    private UILabel vkProfileLabel;

    [SerializeField]
    private UIButton vkInviteFriendsButton;


    [Header("Google")]
    [SerializeField]
    private UIButton achievementsBtn;

    [SerializeField]
    private UIButton signInGoogleBtn;

    /// <summary>
    /// Id of the VK user whose name is in the profile label. It is null after a logged-out check,
    /// and a non-empty value makes VkLoadProfile skip the request.
    /// </summary>
    private string _loadedVkUserId;
    /// <summary>
    /// Handle of the last started profile coroutine, kept so a new load can stop it first.
    /// </summary>
    private Coroutine _loadProfileRoutine;

    /// <summary>
    /// Start runs once per component, so each click handler is added a single time even though
    /// OnEnable may run many times.
    /// </summary>
    private void Start()
    {
        soundBtn.onClick.Add(new EventDelegate(OnSoundClick));
        musicBtn.onClick.Add(new EventDelegate(OnMusicClick));

        vkLoginButton.onClick.Add(new EventDelegate(OnVkLoginClick));
        vkLogoutButton.onClick.Add(new EventDelegate(OnVkLogoutClick));
        // The avatar stays hidden until LoadProfileAsync has downloaded a texture.
        vkAvatarTexture.gameObject.SetActive(false);

        achievementsBtn.onClick.Add(new EventDelegate(onAchievementClick));
        signInGoogleBtn.onClick.Add(new EventDelegate(onSignInClick));

        vkInviteFriendsButton.onClick.Add(new EventDelegate(OnInviteFriendsButtonClick));
    }

    private void OnInviteFriendsButtonClick()
    {
        ScreenController.instance.SelectScreen<VkFriendsRequestScreen>();
    }

    private void SubscrbleVkEvents()
    {
        // Both events go to the same handler, which reads IsUserLoggedIn itself, so it serves
        // login and logout alike.
        VkApi.VkApiInstance.LoggedIn += CheckVkStatus;
        VkApi.VkApiInstance.LoggedOut += CheckVkStatus;
    }

    private void UnSubscribleVkEvents()
    {
        VkApi.VkApiInstance.LoggedIn -= CheckVkStatus;
        VkApi.VkApiInstance.LoggedOut -= CheckVkStatus;
    }

    private void OnEnable()
    {
        // The state is read before subscribing, so the screen is correct even if no event fires
        // while it is open.
        CheckVkStatus();
        SubscrbleVkEvents();
        CheckGooglePlayStatus();
    }

    private void OnApplicationFocus(bool focusStatus)
    {
        // Only gaining focus triggers a refresh; losing focus does nothing.
        if (focusStatus)
        {
            CheckVkStatus();
            CheckGooglePlayStatus();
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Refreshes when the app goes into pause (true), not when it resumes.
        if (pauseStatus)
        {
            CheckVkStatus();
            CheckGooglePlayStatus();
        }
    }

    private void CheckVkStatus()
    {
        // The container is hidden first and shown again only when a profile is known, either from
        // the cache in VkLoadProfile or after LoadProfileAsync succeeds.
        vkProfileContainer.gameObject.SetActive(false);
        if (VkApi.VkApiInstance.IsUserLoggedIn)
        {
            vkLoginButton.gameObject.SetActive(false);
            VkLoadProfile();
        }
        else
        {
            vkLoginButton.gameObject.SetActive(true);
            vkAvatarTexture.gameObject.SetActive(false);
            // Clearing the id makes the next login fetch a fresh profile instead of reusing the
            // old user's.
            _loadedVkUserId = null;
        }
    }

    private void CheckGooglePlayStatus()
    {
        var googlePlayGame = SocialHelper.instance;
        // If SocialHelper.instance is missing, the Unity null test fails and both Google buttons
        // keep their current state.
        if (googlePlayGame)
        {
            // Exactly one of the pair is visible: achievements when signed in, sign-in otherwise.
            achievementsBtn.gameObject.SetActive(googlePlayGame.isSignIn);
            signInGoogleBtn.gameObject.SetActive(!googlePlayGame.isSignIn);
        }
    }

    private void onSignInClick()
    {
        SocialHelper.instance.SignIn(onSignIn);
    }

    private void onSignIn(bool success)
    {
        // Refreshes whether or not sign-in succeeded; the flag is not read.
        CheckGooglePlayStatus();
    }

    private void onAchievementClick()
    {
        SocialHelper.instance.ShowAchievementsUI();
    }

    /// <summary>
    /// Without a cached user id, any running load is stopped first, so only one coroutine writes
    /// the profile UI at a time. Once the id is cached, the container is reshown without a new
    /// request, and an avatar download that is still running goes on.
    /// </summary>
    private void VkLoadProfile()
    {
        if (string.IsNullOrEmpty(_loadedVkUserId))
        {
            if (_loadProfileRoutine != null)
            {
                StopCoroutine(_loadProfileRoutine);
            }

            _loadProfileRoutine = StartCoroutine(LoadProfileAsync());
        }
        else
        {
            vkProfileContainer.gameObject.SetActive(true);
        }
    }

    private IEnumerator LoadProfileAsync()
    {
        var vkUserLoader = new VkUsersLoader();
        // The first entry of VkUserList is used as the current user.
        yield return vkUserLoader.Load();
        if (!string.IsNullOrEmpty(vkUserLoader.Error))
        {
            // On an error the id stays unset, so the next status check starts a new request.
            vkProfileContainer.gameObject.SetActive(false);
            yield break;
        }

        var currentUser = vkUserLoader.VkUserList[0];
        var currentUserId = currentUser.id.ToString();
        // Checked after the request returns. If the same user is already shown with a visible
        // avatar, only the container is reshown and no download starts.
        if (!string.IsNullOrEmpty(_loadedVkUserId) 
            && currentUserId == _loadedVkUserId 
            && vkAvatarTexture.gameObject.activeSelf)
        {
            vkProfileContainer.gameObject.SetActive(true);
            yield break;
        }

        vkProfileContainer.gameObject.SetActive(true);
        // The id is cached before the avatar request, so a failed download still counts the
        // profile as loaded and keeps the label.
        _loadedVkUserId = currentUser.id.ToString();
        // The name shows last name first, e.g. "Smith John".
        vkProfileLabel.text = string.Format("{0} {1}", currentUser.last_name, currentUser.first_name);
        // The using block disposes the WWW both after the texture is assigned and on the early
        // yield break.
        using (var www = new WWW(currentUser.photo_200))
        {
            yield return www;
            // An error text or a missing texture each count as failure; only the avatar is hidden
            // and the label stays.
            if (!string.IsNullOrEmpty(www.error) || www.texture == null)
            {
                vkAvatarTexture.gameObject.SetActive(false);
                yield break;
            }

            vkAvatarTexture.mainTexture = www.texture;
            vkAvatarTexture.gameObject.SetActive(true);
        }
    }

    private void OnVkLoginClick()
    {
        // The result comes back through the LoggedIn event, which CheckVkStatus handles while the
        // screen is enabled.
        VkApi.VkApiInstance.Login();
    }

    private void OnVkLogoutClick()
    {
        VkApi.VkApiInstance.Logout();
    }

    private void OnMusicClick()
    {
        // Flips the static flag; the indicators follow in the next LateUpdate, and the sound
        // played is chosen by the new value.
        SoundManager.IsMusicEnable = !SoundManager.IsMusicEnable;

        SoundEffect sfx = SoundManager.IsMusicEnable ? SoundEffect.MenuMusicOn : SoundEffect.MenuMusicOff;
        SoundManager.instance.PlaySfx2D(sfx);
    }

    private void OnSoundClick()
    {
        SoundManager.IsSoundEnable = !SoundManager.IsSoundEnable;

        SoundEffect sfx = SoundManager.IsSoundEnable ? SoundEffect.MenuMusicOn : SoundEffect.MenuMusicOff;
        SoundManager.instance.PlaySfx2D(sfx);
    }

    private void LateUpdate()
    {
        // Polled every frame, so a change made anywhere else also shows here.
        soundOn.SetActive(SoundManager.IsSoundEnable);
        soundOff.SetActive(!SoundManager.IsSoundEnable);

        musicOn.SetActive(SoundManager.IsMusicEnable);
        musicOff.SetActive(!SoundManager.IsMusicEnable);
    }

    private void OnDisable()
    {
        // Pairs with the subscription in OnEnable, so VK events stop reaching this screen while it
        // is hidden.
        UnSubscribleVkEvents();
    }
}

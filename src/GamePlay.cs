using UnityEngine;

/// <summary>
/// The state of the race, its score and its end.
/// </summary>
public class GamePlay : SingletonMonoBehaviour<GamePlay>
{
    public enum State
    {
        InMenu,
        PlayingGame,
        PlayingTrafficAccidentEffect,
    }

    public static State state;
    public static PlayerCamera playerCamera;
    public static int score;
    public static bool isBestResult;

    public int brakesPenaltyOnCount = 3;
    public float brakesPenaltyTimeout = 2f;

    [SerializeField] private PlayerCamera _playerCamera = null;

    private PlayerCar _playerCar;

    private void Awake()
    {
        playerCamera = _playerCamera;
        state = State.InMenu;
    }

    private void Start()
    {
        Restart();
    }

    public void Restart()
    {
        if (_playerCar)
        {
            Destroy(_playerCar.gameObject);
        }
        _playerCar = PlayerCarLibrary.instance.CreateCar(PlayerProfile.instance.SelectedCar);
        state = State.InMenu;
    }

    public void StartGame()
    {
        score = 0;
        state = State.PlayingGame;
    }

    public void NotifyHitEnemy()
    {
        score++;
    }

    public void NotifyTrafficAccident()
    {
        state = State.PlayingTrafficAccidentEffect;
    }

    /// <summary>
    /// The car reports every frame while it lies still; only the first report ends the race.
    /// </summary>
    public void NotifyCarStopped()
    {
        if (state != State.PlayingTrafficAccidentEffect)
        {
            return;
        }
        state = State.InMenu;
        isBestResult = score > PlayerProfile.instance.TopScore;
        if (isBestResult)
        {
            PlayerProfile.instance.TopScore = score;
            ScreenController.instance.SelectScreen<BestScreen>(true);
        }
        else
        {
            ScreenController.instance.SelectScreen<ResultScreen>(true);
        }
    }

    public void NotifyMoveSides()
    {
    }

    public void NotifyPlayerDamage()
    {
    }
}

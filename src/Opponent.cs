using UnityEngine;

/// <summary>
/// A car that the player chases: while it is about, the player car's siren is on.
/// </summary>
public class Opponent : MonoBehaviour
{
    [SerializeField] private int reward = 10;

    public int Reward
    {
        get
        {
            return reward;
        }
    }

    private void OnEnable()
    {
        var playerCar = FindObjectOfType<PlayerCar>();
        if (playerCar)
        {
            playerCar.NotifyOpponentAppear();
        }
    }

    private void OnDisable()
    {
        var playerCar = FindObjectOfType<PlayerCar>();
        if (playerCar)
        {
            playerCar.NotifyOpponentDisappear();
        }
    }
}

/*
 * Spawns one penalty car from the traffic prefab behind the player, in the player's lane.
 */
using UnityEngine;

public class TrafficGenerator : SingletonMonoBehaviour<TrafficGenerator>
{
    [SerializeField] private Traffic _trafficPrefab = null;
    [SerializeField] private float _penaltyCarDistance = 30f;
    [SerializeField] private float _penaltyCarExtraSpeed = 5f;
    [SerializeField] private float _timeToLaneSwitch = 1f;

    /// <summary>
    /// Puts a penalty car behind the player in its lane, driving faster than the player.
    /// </summary>
    public void SpawnPenaltyCar()
    {
        var player = FindObjectOfType<PlayerCar>();
        var car = Instantiate(_trafficPrefab);
        car.isPenaltyCar = true;
        car.transform.rotation = player.transform.rotation;
        // Rotating (0,0,30) by the player's rotation gives an offset along its forward axis, so
        // the car starts 30 units behind.
        car.transform.position = player.transform.position - player.transform.rotation * new Vector3(0, 0, _penaltyCarDistance);

        var carController = car.GetComponent<CarController>();
        carController.Init(player.CurrentLaneIndex, _timeToLaneSwitch);
        // Converts km/h to m/s: at 72 km/h the car gets 20 + 5 = 25 with the default extra speed.
        carController.Speed = player.SpeedInKmH / 3.6f + _penaltyCarExtraSpeed;
    }
}

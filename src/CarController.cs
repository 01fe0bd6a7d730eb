using UnityEngine;

/// <summary>
/// Drives a car forward at Speed (m/s) and across the road toward DesiredLane.
/// </summary>
public class CarController : MonoBehaviour
{
    private float _timeToLaneSwitch = 1f;

    public int DesiredLane { get; set; }

    public float Speed { get; set; }

    public int ClosestLane
    {
        get
        {
            int closest = 0;
            for (int lane = 1; lane < Road.laneCount; ++lane)
            {
                if (Mathf.Abs(Road.instance.GetLaneOffset(lane) - transform.position.x) < Mathf.Abs(Road.instance.GetLaneOffset(closest) - transform.position.x))
                {
                    closest = lane;
                }
            }
            return closest;
        }
    }

    public void Init(int lane, float timeToLaneSwitch)
    {
        DesiredLane = lane;
        _timeToLaneSwitch = timeToLaneSwitch;
    }

    private void Update()
    {
        var position = transform.position + transform.rotation * new Vector3(0, 0, Speed * Time.deltaTime);
        // One lane width takes _timeToLaneSwitch seconds.
        float laneWidth = Road.instance.GetLaneOffset(1) - Road.instance.GetLaneOffset(0);
        float step = laneWidth * Time.deltaTime / _timeToLaneSwitch;
        position.x += Mathf.Clamp(Road.instance.GetLaneOffset(DesiredLane) - position.x, -step, step);
        transform.position = position;
        // The body reports the speed it is driven at, as the physics engine would.
        GetComponent<Rigidbody>().velocity = transform.rotation * new Vector3(0, 0, Speed);
    }
}

using UnityEngine;

public class Road : SingletonMonoBehaviour<Road>
{
    public static int laneCount = 5;

    [SerializeField] private float _laneWidth = 3f;

    /// <summary>
    /// The lanes are centred on x = 0.
    /// </summary>
    public float GetLaneOffset(int lane)
    {
        return (lane - (laneCount - 1) / 2f) * _laneWidth;
    }
}

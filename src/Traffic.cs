/*
 * Marks a traffic car; TrafficGenerator sets isPenaltyCar on the cars it spawns.
 */
using UnityEngine;

public class Traffic : MonoBehaviour
{
    public bool isPenaltyCar;
}

// Stand-in for the NGUI UI kit: a colour that an animation drives.
using UnityEngine;

public class AnimatedColor : MonoBehaviour
{
    public Color color = Color.white;
}

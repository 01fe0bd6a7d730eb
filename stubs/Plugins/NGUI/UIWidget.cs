// Stand-in for the NGUI UI kit: the base of every widget.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
}

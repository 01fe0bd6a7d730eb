// Stand-in for the NGUI UI kit: a scroll view, moved by its localPosition.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}

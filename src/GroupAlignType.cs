/*
 * Six alignment choices with no explicit values, so they run from Right at 0 to Horizontal at 5.
 */
using UnityEngine;

public enum GroupAlignType
{
    Right,
    Left,
    Top,
    Bottom,
    Vertical,
    Horizontal,
}

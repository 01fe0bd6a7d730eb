using UnityEngine;

/// <summary>
/// Writes a value into a label through a format string, e.g. "Best: {0}".
/// </summary>
public class FormatLabel : MonoBehaviour
{
    [SerializeField] private UILabel _label = null;
    [SerializeField] private string _format = "{0}";

    public string text
    {
        set
        {
            _label.text = string.Format(_format, value);
        }
    }
}

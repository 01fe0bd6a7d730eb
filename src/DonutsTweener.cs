using UnityEngine;

/// <summary>
/// Counts the shown donuts from one value to another.
/// </summary>
public class DonutsTweener : UITweener
{
    [SerializeField] private UILabel _label = null;

    public int from;
    public int to;

    private int _value;

    public int value
    {
        get
        {
            return _value;
        }
        set
        {
            _value = value;
            _label.text = value.ToString();
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.RoundToInt(from + (to - from) * factor);
    }
}

/*
 * Direction and DisableCondition use matching signs, -1 for reverse and 1 for forward, so their
 * int values line up; EnableCondition is 0 or 1.
 */
namespace AnimationOrTween
{
    /// <summary>
    /// Per-call settings.
    /// </summary>

    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1
    }

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
    }

    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}

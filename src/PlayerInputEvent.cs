public enum PlayerInputEvent
{
    None,
    SpeedUp,
    SlowDown,
    MoveLeft,
    MoveRight,
}

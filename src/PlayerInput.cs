using UnityEngine;

public class PlayerInput : SingletonMonoBehaviour<PlayerInput>
{
    /// <summary>
    /// This frame's event, from the arrow keys.
    /// </summary>
    public PlayerInputEvent currentEvent
    {
        get
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                return PlayerInputEvent.SpeedUp;
            }
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                return PlayerInputEvent.SlowDown;
            }
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                return PlayerInputEvent.MoveLeft;
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                return PlayerInputEvent.MoveRight;
            }
            return PlayerInputEvent.None;
        }
    }
}

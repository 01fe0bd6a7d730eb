using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    public enum State
    {
        Normal,
        Boost,
        Brakes,
    }

    public State state;

    [SerializeField] private Camera _camera = null;
    [SerializeField] private float _normalFieldOfView = 60f;
    [SerializeField] private float _boostFieldOfView = 75f;
    [SerializeField] private float _brakesFieldOfView = 50f;

    private void LateUpdate()
    {
        _camera.fieldOfView = state == State.Boost ? _boostFieldOfView
            : state == State.Brakes ? _brakesFieldOfView : _normalFieldOfView;
    }
}

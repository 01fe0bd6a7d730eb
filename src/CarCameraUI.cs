using UnityEngine;

/// <summary>
/// The camera that shows the library's display cars behind a screen.
/// </summary>
public class CarCameraUI : MonoBehaviour
{
    public enum ScreenType
    {
        CarSelectedScreen,
    }

    public ScreenType screenType;
    public CarList carList = new CarList();
    public Transform pivot;

    [SerializeField] private Camera _camera = null;

    public void Enable()
    {
        _camera.enabled = true;
        PlayerCarLibrary.instance.SetVisibleCarList(true);
    }

    public void Disable()
    {
        _camera.enabled = false;
        PlayerCarLibrary.instance.SetVisibleCarList(false);
    }
}

using System.Linq;
using UnityEngine;

public static class CarCameraUIHolder
{
    public static CarCameraUI Get(CarCameraUI.ScreenType screenType)
    {
        return Object.FindObjectsOfType<CarCameraUI>().First(carCameraUI => carCameraUI.screenType == screenType);
    }
}

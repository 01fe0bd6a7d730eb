using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The display cars of the library, in the library's order.
/// </summary>
[System.Serializable]
public class CarList
{
    private List<GameObject> _instantiatedList = new List<GameObject>();

    public int instantiatedListCount
    {
        get
        {
            return _instantiatedList.Count;
        }
    }

    public void InstantiateAllCars()
    {
        _instantiatedList = new List<GameObject>(PlayerCarLibrary.instance.Cars);
    }

    public GameObject GetCarFromInstantiatedList(int index)
    {
        return _instantiatedList[index];
    }
}

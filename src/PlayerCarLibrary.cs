/*
 * Builds display copies of the player cars at startup. Awake removes editor-only prefabs,
 * instantiates the rest, caches their ratings by name, strips their control and physics
 * components, moves them to the "SecondCamera" layer under this object, and hides them. Callers
 * then show copies with SetVisibleCar, while CreateCar and GetTitle look up prefabs by name to
 * spawn or label a playable car.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCarLibrary : SingletonMonoBehaviour<PlayerCarLibrary>
{
	/// <summary>
	/// True only while Awake's instantiation loop runs.
	/// </summary>
	public static bool isInstantiatingPlayerCars { get; private set; }
	
    [SerializeField]
    private List<PlayerCar> _playerCarsPrefabsList = new List<PlayerCar>();

    /// <summary>
    /// Display copies in the same order as the filtered prefab list.
    /// </summary>
    private List<GameObject> _playerCarsList = new List<GameObject>();
    /// <summary>
    /// Keyed by prefab name, so two prefabs with the same name would make Dictionary.Add throw in
    /// Awake.
    /// </summary>
    private Dictionary<string, PlayerCar.IndicatorValues> _indicatorValues = new Dictionary<string, PlayerCar.IndicatorValues>();

    public List<GameObject> Cars { get { return _playerCarsList; } }
    public List<PlayerCar> CarsPrefabs { get { return _playerCarsPrefabsList; } }

    public PlayerCar.IndicatorValues GetIndicatorValues(string name)
    {
        PlayerCar.IndicatorValues values = null;
        if (_indicatorValues.TryGetValue(name, out values))
        {
            return values;
        }
        return null;
    }

    private void Awake()
    {
		isInstantiatingPlayerCars = true;

        // Filters the serialized list itself, so CreateCar and GetTitle never see editor-only cars
        // either.
        _playerCarsPrefabsList.RemoveAll(a => a.isEditorOnly);
        foreach (var playerCarPrefab in _playerCarsPrefabsList)
        {
            GameObject playerCarGO = Instantiate(playerCarPrefab.gameObject);
            // Drops the "(Clone)" suffix so the cache key matches the prefab name.
            playerCarGO.name = playerCarPrefab.gameObject.name;
            // Ratings are read before Deactivate destroys the PlayerCar component.
            _indicatorValues.Add(playerCarGO.name, playerCarGO.GetComponent<PlayerCar>().GetIndicatorValues());
            Deactivate(playerCarGO);
            _playerCarsList.Add(playerCarGO);
        }
        SetVisibleCarList(false);

		isInstantiatingPlayerCars = false;
    }

    public void SetVisibleCarList(bool isVisible)
    {
        foreach (var car in _playerCarsList)
        {
            SetVisibleCar(car, isVisible);
        }
    }

    public void SetVisibleCar(GameObject car, bool isVisible, bool withoutFX = true)
    {
        // When showing a car without effects, only the direct children named carrenderer or
        // caroutlinerenderer (case-insensitive) are enabled. Hiding a car disables every child.
        var fxVisibleChild = new List<string>() { "carrenderer", "caroutlinerenderer" };
        foreach (Transform carChild in car.transform)
        {
            var visible = isVisible;
            if (isVisible && withoutFX)
            {
                visible = fxVisibleChild.Contains(carChild.name.ToLower());
            }
            carChild.gameObject.SetActive(visible);
        }
    }

    public PlayerCar CreateCar(string name)
    {
        foreach (var playerCarPrefab in _playerCarsPrefabsList)
        {
            if (playerCarPrefab.name == name)
            {
                PlayerCar playerCar = Instantiate(playerCarPrefab);
                // Spawns on the middle lane, as PlayerCar.Start does, facing backwards with a 180°
                // yaw.
                playerCar.transform.position = new Vector3(Road.instance.GetLaneOffset(Road.laneCount / 2), 0, 0);
                playerCar.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                return playerCar;
            }
        }

        return null;
    }

    public string GetTitle(string name)
    {
        foreach (var playerCarPrefab in _playerCarsPrefabsList)
        {
            if (playerCarPrefab.name == name)
            {
                return playerCarPrefab.Title;
            }
        }

        return string.Empty;
    }

    private void Deactivate(GameObject go)
    {
        // DestroyImmediate removes the components at once, so a display copy never runs car logic
        // or physics.
        DestroyImmediate(go.GetComponent<PlayerCar>());
        DestroyImmediate(go.GetComponent<CarController>());	
        DestroyImmediate(go.GetComponent<BoxCollider>());
        DestroyImmediate(go.GetComponent<Rigidbody>());

        SetLayerRecursively(go, LayerMask.NameToLayer("SecondCamera"));

		go.transform.parent = transform;
    }
	
	void SetLayerRecursively(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
		{
			SetLayerRecursively(child.gameObject, layer);
		}
	}
}

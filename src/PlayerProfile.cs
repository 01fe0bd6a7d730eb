/*
 * Car locks combine per-car PlayerPrefs flags with the prefab list of PlayerCarLibrary, whose
 * first prefab counts as unlocked without any flag. The selected car is read from PlayerPrefs once
 * and then cached in memory.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's cars, donuts and top score, kept in PlayerPrefs. The first car of the library is
/// unlocked and selected at first.
/// </summary>
public class PlayerProfile : SingletonMonoBehaviour<PlayerProfile>
{
    private const string SelectedCarKey = "SelectedCar";
    private const string UnlockedCarKeyPrefix = "UnlockedCar_";
    private const string DonutsKey = "Donuts";
    private const string TopScoreKey = "TopScore";

    /// <summary>
    /// Stays null until SelectedCar is first read, which then fills it from PlayerPrefs.
    /// </summary>
    private string _selectedCar;

    private string firstCar
    {
        get
        {
            // Needs at least one prefab in the library, because index 0 of an empty list throws.
            return PlayerCarLibrary.instance.CarsPrefabs[0].name;
        }
    }

    public string SelectedCar
    {
        get
        {
            if (_selectedCar == null)
            {
                // With no saved selection, the library's first car is the default.
                _selectedCar = PlayerPrefs.GetString(SelectedCarKey, firstCar);
            }
            return _selectedCar;
        }
    }

    public void SelectCar(string name, bool save)
    {
        _selectedCar = name;
        // Without save, the choice lives only in the cached field, and a new instance reads the
        // saved key again.
        if (save)
        {
            PlayerPrefs.SetString(SelectedCarKey, name);
        }
    }

    public bool IsCarLocked(string name)
    {
        // A missing flag reads as 0, so every car except the first is locked until UnlockCar
        // stores 1.
        return name != firstCar && PlayerPrefs.GetInt(UnlockedCarKeyPrefix + name) == 0;
    }

    public void UnlockCar(string name)
    {
        PlayerPrefs.SetInt(UnlockedCarKeyPrefix + name, 1);
    }

    public int UnlockedCarCount
    {
        get
        {
            return PlayerCarLibrary.instance.CarsPrefabs.Count(car => !IsCarLocked(car.name));
        }
    }

    public bool ExistLockedCar
    {
        get
        {
            return UnlockedCarCount < PlayerCarLibrary.instance.CarsPrefabs.Count;
        }
    }

    public int donuts
    {
        get
        {
            return PlayerPrefs.GetInt(DonutsKey);
        }
    }

    public void ChangeDonuts(int delta)
    {
        // The new total is the stored value plus delta: a delta of -5 on 12 donuts stores 7, and
        // the result is stored even if it is below zero.
        PlayerPrefs.SetInt(DonutsKey, donuts + delta);
    }

    public int TopScore
    {
        get
        {
            return PlayerPrefs.GetInt(TopScoreKey);
        }
        set
        {
            PlayerPrefs.SetInt(TopScoreKey, value);
        }
    }
}

/*
 * Keeps a 0/1 rated flag in PlayerPrefs. isEnable is its inverse, so it is true when the key is
 * missing, because a missing key reads as 0.
 */
using UnityEngine;

public class PlayerRateUs : SingletonMonoBehaviour<PlayerRateUs>
{
    private const string RatedKey = "Rated";

    public bool isRated
    {
        get
        {
            return PlayerPrefs.GetInt(RatedKey) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(RatedKey, value ? 1 : 0);
        }
    }

    public bool isEnable
    {
        get
        {
            return !isRated;
        }
    }
}

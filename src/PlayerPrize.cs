using UnityEngine;

/// <summary>
/// The slot machine prize costs PrizeCost donuts.
/// </summary>
public static class PlayerPrize
{
    private const int PrizeCost = 1000;

    public static int donutsNeededForPrize
    {
        get
        {
            return Mathf.Max(0, PrizeCost - PlayerProfile.instance.donuts);
        }
    }

    public static bool isEnoughDonuts
    {
        get
        {
            return donutsNeededForPrize == 0;
        }
    }
}

using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Donuts that may be collected once each interval; the time of the last collect is kept.
/// </summary>
public abstract class PlayerGift<T> : SingletonMonoBehaviour<T>, IHaveGift where T : MonoBehaviour
{
    [SerializeField] private int _intervalSeconds = 4 * 60 * 60;
    [SerializeField] private int _donutsGift = 50;

    private string lastCollectKey
    {
        get
        {
            return typeof(T).Name + "LastCollect";
        }
    }

    private TimeSpan timeLeft
    {
        get
        {
            if (!PlayerPrefs.HasKey(lastCollectKey))
            {
                return TimeSpan.Zero;
            }
            var lastCollect = DateTime.Parse(PlayerPrefs.GetString(lastCollectKey), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            return lastCollect.AddSeconds(_intervalSeconds) - DateTime.UtcNow;
        }
    }

    public bool isEnableGift
    {
        get
        {
            return timeLeft <= TimeSpan.Zero;
        }
    }

    public int donutsGift
    {
        get
        {
            return _donutsGift;
        }
    }

    public void Collect()
    {
        if (!isEnableGift)
        {
            return;
        }
        PlayerProfile.instance.ChangeDonuts(_donutsGift);
        PlayerPrefs.SetString(lastCollectKey, DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
    }

    public string ToStringTimer()
    {
        var left = isEnableGift ? TimeSpan.Zero : timeLeft;
        return string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
    }
}

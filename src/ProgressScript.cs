using System;
using UnityEngine;

public static class ProgressScript
{
    public static event Action OnBinCountChanged;
    public static event Action OnHammerCountChanged;

    // A missing key reads as 0, so a fresh install has no bins and no hammers.
    public static int BinCount
    {
        get => PlayerPrefs.GetInt("binCount", 0);
        set
        {
            PlayerPrefs.SetInt("binCount", value);
            OnBinCountChanged?.Invoke();
        }
    }

    public static int HammerCount
    {
        get => PlayerPrefs.GetInt("hammerCount", 0);
        set
        {
            PlayerPrefs.SetInt("hammerCount", value);
            OnHammerCountChanged?.Invoke();
        }
    }
}

using System;
using UnityEngine;

public class VehicleSelectionHandler : MonoBehaviour
{
    // Set only while the vehicle selection is enabled.
    public static VehicleSelectionHandler staticscript_VehicleSelect;

    // The bus on show, and the videos that unlock a bus.
    public int currentBus;
    public int videosPerBus;

    void OnEnable()
    {
        staticscript_VehicleSelect = this;
    }

    void OnDisable()
    {
        staticscript_VehicleSelect = null;
    }

    // One video fewer is needed for the bus on show. Returns the videos left as text, "0" once the
    // bus is unlocked.
    public string watchSuccess()
    {
        string key = "BusVideosLeft" + currentBus;
        int left = Math.Max(0, PlayerPrefs.GetInt(key, videosPerBus) - 1);
        PlayerPrefs.SetInt(key, left);
        return left.ToString();
    }
}

/*
 * On start, forces portrait orientation, writes a fixed set of PlayerPrefs keys to their starting
 * values, and only then loads the Loading scene. This way those keys are set before that scene
 * runs.
 */
using System;
using UnityEngine;

[Serializable]
public class Initialise : MonoBehaviour
{
    public Initialise()
    {
    }
    
    public void Start()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        PlayerPrefs.SetInt("LoadTitleScreen", 1);
        PlayerPrefs.SetString("loadSilenced", "No");
        PlayerPrefs.SetInt("CurrentPageMemory", 1);
        PlayerPrefs.SetString("LoadInitial", "No");
        PlayerPrefs.SetString("LoadLevel", "GunSelection3");
        PlayerPrefs.SetString("DisclaimerInput", "No");
        Application.LoadLevel("Loading");
    }
}

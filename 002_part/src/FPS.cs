/*
 * Shows an averaged frame rate in the attached GUIText, refreshed every updateInterval seconds;
 * Start disables the component when no GUIText exists, so Update never runs without one.
 */
using System;
using UnityEngine;

[Serializable]
public class FPS : MonoBehaviour
{
    public float updateInterval;
    private float accum;
    private int frames;
    private float timeleft;
    public FPS()
    {
        this.updateInterval = 0.5f;
    }
    
    public void Start()
    {
        if (!guiText)
        {
            print("FramesPerSecond needs a GUIText component!");
            enabled = false;
        }
        else
            this.timeleft = this.updateInterval;
    }
    
    public void Update()
    {
        this.timeleft -= Time.deltaTime;
        // Each frame adds its own rate scaled by timeScale, e.g. deltaTime 0.02 at scale 1 adds
        // 50.
        this.accum += (float) (Time.timeScale / Time.deltaTime);
        ++this.frames;
        if ((double) this.timeleft > 0)
            return;
        // Mean of the per-frame rates over the interval, shown with two decimals.
        guiText.text = string.Empty + (this.accum / (float) this.frames).ToString("f2");
        this.timeleft = this.updateInterval;
        this.accum = 0f;
        this.frames = 0;
    }
}

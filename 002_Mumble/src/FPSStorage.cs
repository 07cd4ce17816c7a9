/*
 * Measures the frame rate on the object tagged "FPS"; the network receivers read it to turn their
 * interpolation period into a number of frames.
 */
using UnityEngine;

public class FPSStorage : MonoBehaviour
{
    public float updateInterval = 0.5f;

    private float currentFPS;
    private float accum;
    private int frames;

    void Update()
    {
        accum += Time.unscaledDeltaTime;
        frames++;
        if (accum >= updateInterval)
        {
            currentFPS = frames / accum;
            accum = 0f;
            frames = 0;
        }
    }

    public float GetCurrentFPS()
    {
        // Before the first measurement, the rate of the last frame.
        if (currentFPS > 0f)
        {
            return currentFPS;
        }
        return Time.unscaledDeltaTime > 0f ? 1f / Time.unscaledDeltaTime : 60f;
    }
}

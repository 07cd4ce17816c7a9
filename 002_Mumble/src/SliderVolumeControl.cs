/*
 * A UI slider that sets the sound volume (AudioListener.volume, 0 to 1).
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderVolumeControl : MonoBehaviour
{
    public Slider slider;

    void Start()
    {
        if (slider == null)
        {
            slider = GetComponent<Slider>();
        }
        slider.value = AudioListener.volume;
        slider.onValueChanged.AddListener(set_volume);
    }

    public void set_volume(float volume)
    {
        AudioListener.volume = volume;
    }
}

/*
 * Syncs two sliders with the mixer's MusicVolume and FXVolume parameters: Start copies mixer
 * values into the sliders, and the setters write slider values back.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class VolumeAdjuster : MonoBehaviour
{
    public AudioMixer mainMixer;
    public Slider musicSlider, FXSlider;

    void Start()
    {
        float n;
        mainMixer.GetFloat("MusicVolume", out n);
        // Setting value fires the slider's onValueChanged, which may write this same value back to
        // the mixer.
        musicSlider.value = n;

        mainMixer.GetFloat("FXVolume", out n);
        FXSlider.value = n;
    }

    public void setMusicVolume(float volume)
    {
        mainMixer.SetFloat("MusicVolume", volume);
    }

    public void setFXVolume(float volume)
    {
        mainMixer.SetFloat("FXVolume", volume);
    }
}

/*
 * Fades an AudioSource's volume through LeanTween and stops playback when a fade ends at zero
 * while stopEnable is set.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{

    private AudioSource sound;
    private GameObject volumeTrigger;
    private float targetVolume;
    private float maxVolume;
    public bool stopEnable = true;

    void Awake () {
        sound = transform.GetComponent<AudioSource> ();
        maxVolume = sound.volume;
    }


    public void fadeVolume (float volume, float time) {
        // Cancelling first keeps two fades from driving the volume at once.
        LeanTween.cancel (gameObject);
        LeanTween.value (gameObject, setVolume, sound.volume, volume, time).setOnComplete (onVolumeComplete);
    }

    void setVolume (float volume) {
        sound.volume = volume;
    }

    void onVolumeComplete () {
        if (sound.volume <= 0 && stopEnable) {
            sound.Stop ();
        }
    }

}

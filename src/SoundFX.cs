/*
 * Looks up sound objects by name under a named root GameObject and plays, stops, re-pitches or
 * re-levels their AudioSource components, all through static methods with no instance state. Most
 * methods expect a two-level hierarchy: the root (default "SFX") holds folder objects whose direct
 * children are the sound objects; playAssetSound and setAssetVolume instead search only the root's
 * direct children. Each call walks the hierarchy afresh, acts on every child whose name matches
 * exactly and carries an AudioSource, and changes nothing when the root or the sound is absent.
 */
using UnityEngine;

public class SoundFX : MonoBehaviour
{

    #region Function playSound
    /*↓ Function ↓------------------------------------------------------------------
        * Name: playSound
        * Return: void
        * Description: finds the sound by given name and starts playing on the folder given with
        *------------------------------------------------------------------ ↓*/
    public static void playSound(string soundName, string folderName="SFX")
    {
        // GameObject.Find returns only an active object and yields null otherwise, so an inactive
        // or missing root makes the whole call a silent no-op; the Find on the next line repeats
        // the same scene search.
        if(GameObject.Find(folderName))
        {
            // Only the root's direct children are treated as folders, so a sound placed straight
            // under the root has its own AudioSource ignored here and only its children are
            // checked.
            foreach (Transform folder in GameObject.Find(folderName).transform) 
            {
                foreach(Transform sound in folder)
                {
                    AudioSource audSource = sound.GetComponent<AudioSource>();
                    if (audSource)
                    {
                        // The name test is exact and case-sensitive, and the loops never break, so
                        // sounds with the same name in several folders all start together.
                        if(sound.name == soundName)
                        {
                            // AudioSource.Play restarts a clip that is already playing from the
                            // beginning, unlike playLoop and startSound, which skip sources that
                            // are playing.
                            audSource.Play();
                        }
                    }
                }
            }
        }
    }
    #endregion
 
     #region Function playAssetSound
    /*↓ Function ↓------------------------------------------------------------------
        * Name: playAssetSound
        * Return: void
        * Description: finds the sound by given name and starts playing on the folder given with
        *------------------------------------------------------------------ ↓*/
    public static void playAssetSound(string soundName, string folderName)
    {
        // Unlike playSound, this searches a single level: the sound objects must be direct
        // children of the named object, and folderName has no default.
        if(GameObject.Find(folderName))
        {
            foreach (Transform sound in GameObject.Find(folderName).transform) 
            {
                AudioSource audSource = sound.GetComponent<AudioSource>();
                    if (audSource)
                    {
                        if(sound.name == soundName)
                        {
                        // Every direct child with a matching name and an AudioSource is played,
                        // and one that is already playing restarts.
                        audSource.Play();
                        }
                    }
            }
        }
    }
    #endregion

      #region Function setAssetVolume
    /*↓ Function ↓------------------------------------------------------------------
        * Name: setAssetVolume
        * Return: void
        * Description: finds the sound by given name and sets its volume on the folder given with
        *------------------------------------------------------------------ ↓*/
    public static void setAssetVolume(float volume, string soundName, string folderName)
    {
        if(GameObject.Find(folderName))
        {
            foreach (Transform sound in GameObject.Find(folderName).transform) 
            {
                AudioSource audSource = sound.GetComponent<AudioSource>();
                    if (audSource)
                    {
                        if(sound.name == soundName)
                        {
							// Unity keeps AudioSource.volume in the 0 to 1 range, so a value such
							// as 1.5 ends up as 1.
							audSource.volume = volume;
                        }
                    }
            }
        }
    }
    #endregion


    #region Function playLoop
    /*↓ Function ↓------------------------------------------------------------------
        * Name: playLoop
        * Return: void
        * Description: finds the sound by given name and starts playing on the folder given with
        *------------------------------------------------------------------ ↓*/
    public static void playLoop(string soundName, string folderName="SFX")
    {
        if(GameObject.Find(folderName))
        {
            foreach (Transform folder in GameObject.Find(folderName).transform) 
            {
                foreach(Transform sound in folder)
                {
                    AudioSource audSource = sound.GetComponent<AudioSource>();
                    if (audSource)
                    {
                        // The isPlaying guard makes repeated calls, for example once per frame,
                        // harmless: a source already sounding keeps its position instead of
                        // restarting; whether it loops depends on the source's own loop setting,
                        // which this method does not touch.
                        if(sound.name == soundName && !audSource.isPlaying)
                        {
                            audSource.Play();
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region Function startSound
    /*↓ Function ↓------------------------------------------------------------------
        * Name: startSound
        * Return: void
        * Description: finds the sound by given name and starts playing on the folder given with
        *------------------------------------------------------------------ ↓*/
    public static void startSound(string soundName, string folderName="SFX")
    {
        if(GameObject.Find(folderName))
        {
            foreach (Transform folder in GameObject.Find(folderName).transform) 
            {
                foreach(Transform sound in folder)
                {
                    AudioSource audSource = sound.GetComponent<AudioSource>();
                    if (audSource)
                    {
                        // The body matches playLoop line for line, so a call made while the clip
                        // plays is ignored rather than restarting it.
                        if(sound.name == soundName && !audSource.isPlaying)
                        {
                            audSource.Play();
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region Function stopSound
    /*↓ Function ↓------------------------------------------------------------------
        * Name: StopSound
        * Return: void
        * Description: finds the sound by given name and stops playing it on the folder given with
        *------------------------------------------------------------------ ↓*/
    public static void stopSound(string soundName, string folderName="SFX")
    {
        if(GameObject.Find(folderName))
        {
            foreach (Transform folder in GameObject.Find(folderName).transform) 
            {
                foreach(Transform sound in folder)
                {
                    AudioSource audSource = sound.GetComponent<AudioSource>();
                    if (audSource)
                    {
                        if(sound.name == soundName)
                        {
                            // Stop is applied to every matching source whether or not it is
                            // playing; stopping an idle source changes nothing.
                            audSource.Stop();
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region Function getVolume
    /*↓ Function ↓------------------------------------------------------------------
        * Name: getVolume
        * Return: float
        * Description: finds the current volume of a given sound name
        *------------------------------------------------------------------ ↓*/
    public static float getVolume(string soundName, string folderName="SFX")
    {
        // 0 is returned when the root, a folder or a matching sound is absent, so a result of 0
        // cannot tell a muted sound from a missing one.
        float volume = 0f;
        if(GameObject.Find(folderName))
        {
            foreach (Transform folder in GameObject.Find(folderName).transform) 
            {
                foreach(Transform sound in folder)
                {
                    AudioSource audSource = sound.GetComponent<AudioSource>();
                    if (audSource)
                    {
                        if(sound.name == soundName)
                        {
                            // No break follows, so with duplicates the last match in hierarchy
                            // order wins: sounds named "Hit" at volumes 0.5 and then 0.8 return
                            // 0.8.
                            volume = audSource.volume;
                        }
                    }
                }
            }
        }
        return volume;
    }
    #endregion

    #region Function setVolume
    /*↓ Function ↓------------------------------------------------------------------
        * Name: setVolume
        * Return: void
        *------------------------------------------------------------------ ↓*/
    public static void setVolume(float volume, string soundName, string folderName="SFX")
    {
        if(GameObject.Find(folderName))
        {
            foreach (Transform folder in GameObject.Find(folderName).transform) 
            {
                foreach(Transform sound in folder)
                {
                    AudioSource audSource = sound.GetComponent<AudioSource>();
                    if (audSource)
                    {
                        if(sound.name == soundName)
                        {
                            // Every matching source in any folder receives the value, and Unity
                            // keeps it within 0 to 1.
                            audSource.volume = volume;
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region Function pitchSound
    /*↓ Function ↓------------------------------------------------------------------
        * Name: pitchSound
        *------------------------------------------------------------------ ↓*/
    public static void pitchSound(float pitch, string soundName, string folderName="SFX")
    {
        if(GameObject.Find(folderName))
        {
            foreach (Transform folder in GameObject.Find(folderName).transform) 
            {
                foreach(Transform sound in folder)
                {
                    AudioSource audSource = sound.GetComponent<AudioSource>();
                    if (audSource)
                    {
                        if(sound.name == soundName)
                        {
                            // The pitch is written directly with no range check in this method,
                            // and all matching sources under every folder change together.
                            audSource.pitch = pitch;
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region Function fadeToVolume
    /*↓ Function ↓------------------------------------------------------------------
        * Name: fadeToVolume
        *------------------------------------------------------------------ ↓*/
    public static void fadeToVolume(float volume, float time, string soundName, string folderName="SFX")
    {
        if(GameObject.Find(folderName))
        {
            foreach (Transform folder in GameObject.Find(folderName).transform) 
            {
                foreach(Transform sound in folder)
                {
                    AudioSource audSource = sound.GetComponent<AudioSource>();
                    if (audSource)
                    {
                        if(sound.name == soundName)
                        {
                            // The fade is delegated to a Sound component on the same object; a
                            // sound that has an AudioSource but no Sound is skipped with no fade
                            // and no immediate volume change.
                            Sound soundFX = sound.GetComponent<Sound>();
                            if(soundFX)
                            {
                                soundFX.fadeVolume(volume,time);
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion


    #region Function playSingleSound
    /*↓ Function ↓------------------------------------------------------------------
        * Name: playSingleSound
        * Return: void
        * Description: finds the sound by given name and starts playing on the folder given with and forces it to play even if something is already playing
        *------------------------------------------------------------------ ↓*/
    public static void playSingleSound(string soundName, bool forcePlay)
    {
        // The root name is fixed to "SFX" here, so sounds kept under another root cannot be
        // reached through this method.
        if(GameObject.Find("SFX"))
        {
            foreach (Transform folder in GameObject.Find("SFX").transform) 
            {
                foreach(Transform sound in folder)
                {
                    AudioSource audSource = sound.GetComponent<AudioSource>();
                    if (audSource)
                    {
                        if(sound.name == soundName)
                        {
                            // With forcePlay false this behaves like startSound and leaves a
                            // playing clip alone; with forcePlay true it behaves like playSound
                            // and restarts the clip from the beginning.
                            if(!audSource.isPlaying || forcePlay)
                            {
                                audSource.Play();
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion
}

using UnityEngine;
using Xunit;

/// <summary>Named sounds in the example's SFX folders.</summary>
public class SoundTests : Play
{
    static AudioSource source(string name) => find(name).GetComponent<AudioSource>();

    [Fact]
    public void NamedSoundsPlayStopAndChange()
    {
        SoundFX.playSound("Tusch");
        SoundFX.setVolume(0.4f, "Tusch");
        SoundFX.pitchSound(1.5f, "Tusch");
        Assert.Equal(0.4f, SoundFX.getVolume("Tusch"));
        Assert.Equal(1.5f, source("Tusch").pitch);
        SoundFX.startSound("Tusch");
        // startSound adds no second "sound: Tusch" line; only playSound is counted.
        SoundFX.stopSound("Tusch");
        Assert.False(source("Tusch").isPlaying);
        SoundFX.playAssetSound("Moo", "Sounds");
        SoundFX.setAssetVolume(0.2f, "Moo", "Sounds");
        Assert.Equal(0.2f, source("Moo").volume);
        Assert.Equal(1, count("sound: Tusch"));
        Assert.Equal(1, count("sound stops: Tusch"));
        Assert.Equal(1, count("sound: Moo"));
    }

    [Fact]
    public void LoopAndSingleSoundRestartOnlyWhenFreeOrForced()
    {
        SoundFX.playLoop("finishPart");
        run("wait 0.5");
        // While the clip is still playing, playLoop and an unforced playSingleSound both leave it
        // alone.
        SoundFX.playLoop("finishPart");
        SoundFX.playSingleSound("finishPart", false);
        Assert.Equal(1, count("sound: finishPart"));
        // Forcing it restarts the sound even though it is playing.
        SoundFX.playSingleSound("finishPart", true);
        Assert.Equal(2, count("sound: finishPart"));
        run("wait 1.1");
        // 1.6 s after the first start, the sound is free again, so playLoop plays it a third time.
        SoundFX.playLoop("finishPart");
        Assert.Equal(3, count("sound: finishPart"));
    }

    [Fact]
    public void FadeToZeroStopsOnlyWhereStopIsEnabled()
    {
        SoundFX.playSound("Tusch");
        SoundFX.fadeToVolume(0f, 0.5f, "Tusch");
        run("wait 0.25");
        // Halfway through the 0.5 s fade, the volume lies between 0.3 and 0.7.
        Assert.InRange(source("Tusch").volume, 0.3f, 0.7f);
        run("wait 0.3");
        Assert.Equal(0f, source("Tusch").volume);
        Assert.False(source("Tusch").isPlaying);

        // With stopEnable off, fading to zero leaves the source playing.
        find("Tusch").GetComponent<Sound>().stopEnable = false;
        SoundFX.playSound("Tusch");
        SoundFX.fadeToVolume(0f, 0.5f, "Tusch");
        run("wait 0.6");
        Assert.True(source("Tusch").isPlaying);
    }
}

using UnityEngine;
using Xunit;

public class AudioTests
{
    // PlayInstance at a parent, as creatures and players call it: the sound sits on the parent and moves
    // with it, plays at its volume times the settings, lasts its clip's length over the pitch, then
    // switches itself off.
    [Fact]
    public void APlayInstanceSoundAtAParentMovesWithItAndEndsAfterItsLengthOverThePitch()
    {
        World.Start(1);
        Host.Step();
        WelnoriaAudioSource.masterVolume = 0.5f;
        GameObject bird = new GameObject("Bird");
        WelnoriaAudioSource wing = WelnoriaAudioSource.PlayInstance(AudioResources.instance.wingFlap, AudioType.Effect, bird.transform, 0.8f, 2f, 1f);
        bird.transform.position = new Vector3(3f, 4f, 0f);
        Assert.Equal(bird.transform.position, wing.transform.position);
        Assert.Equal((0.4f, 2f, 1f), (wing.audioSource.volume, wing.audioSource.pitch, wing.audioSource.spatialBlend));
        Host.Run(0.2f);
        Assert.True(wing.isPlaying);
        Host.Run(0.1f);
        Assert.False(wing.gameObject.activeSelf);
        Assert.Empty(Host.exceptions);
    }
}

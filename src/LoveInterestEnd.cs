/*
 * Fades a music track in while the linked NPC's talkState is not finished, and out once it is, at
 * a quarter of the Start volume per unit of Game.dtPure.
 */
using UnityEngine;

public class LoveInterestEnd : MonoBehaviour {

    public NPC npc;
    public WelnoriaAudioSource music;
    private float musicVolume;

	// Use this for initialization
	void Start ()
    {
        musicVolume = music.volume;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // A stopped track restarts at full volume; a playing one climbs back from wherever a
        // fade-out left it.
        if(npc.talkState != NPC.TalkState.finished)
        {
            if (!music.isPlaying)
            {
                music.changeVolume(musicVolume);
                music.Play();
            }
            else
            {
                if (music.volume <= musicVolume)
                {
                    music.changeVolume(music.volume + Game.dtPure * musicVolume * 0.25f);
                    if (music.volume > musicVolume) music.changeVolume(musicVolume);
                }
            }
        }
        else
        {
            if (music.isPlaying)
            {
                music.changeVolume(music.volume - Game.dtPure * musicVolume * 0.25f);
                if (music.volume <= 0)
                {
                    music.Stop();
                }
            }
        }
    }
}

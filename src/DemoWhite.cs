/*
 * Runs a fade-out that starts once fadeAwayWhenNull has been destroyed. Start parks the listed
 * objects and mutes the ambient sources, saving their volumes. During the fade, DemoWall.alpha
 * drops each frame, which dims this tint and the walls, raises ambient toward its saved volume and
 * lowers the music. At zero it hides the walls, places the objects at zero, kills the remaining
 * devils, stops the music and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class DemoWhite : MonoBehaviour {
	private TintScript tint;
	public Transform[] objectsToPositionAtZero;
	public WelnoriaAudioSource[] ambient;
	public WelnoriaAudioSource music;
	public DevilNPC[] devils;
	private List<float> ambientVolume;
	private float musicVolume;
	public GameObject fadeAwayWhenNull;
	public Collider2D islandColToDisable;
	private bool firstTimeFadeAwayNull = false;
	public GameObject walls;
	// Use this for initialization
	void Start () {
		tint = GetComponent<TintScript>();
		for (int i=0;i<objectsToPositionAtZero.Length;i++){
			// The objects stay parked out of the way until the fade finishes and moves them to
			// zero.
			objectsToPositionAtZero[i].localPosition = Vector3.right * 50;
		}
		ambientVolume = new List<float>();
		for (int i=0;i<ambient.Length;i++){
			// Saved volumes share indices with ambient and are restored at the end and in
			// OnDestroy.
			ambientVolume.Add (ambient[i].volume);
			ambient[i].changeVolume(0);
		}
		musicVolume = music.volume;
	}
	
	// Update is called once per frame
	void Update () {
		if (fadeAwayWhenNull == null){
			if (!firstTimeFadeAwayNull){
				firstTimeFadeAwayNull = true;
				for (int i=0;i<objectsToPositionAtZero.Length;i++){
					objectsToPositionAtZero[i].localPosition = Vector3.forward * 1.3f;
				}
			}
			// The shared alpha loses a third of dtPure per frame, so it goes from 1 to 0 as dtPure
			// sums to 3.
			DemoWall.alpha -= Game.dtPure/3;
			if (DemoWall.alpha<=0){
				if (walls!=null){
					walls.SetActive(false);
				}
				for (int i=0;i<ambient.Length;i++){
					ambient[i].changeVolume(ambientVolume[i]);
				}
				for (int i=0;i<objectsToPositionAtZero.Length;i++){
					objectsToPositionAtZero[i].localPosition = Vector3.zero;
				}
				for (int i=0;i<devils.Length;i++){
					if (devils[i]!=null){
						devils[i].ForceDie();
					}
				}
				music.Stop();
				Destroy(gameObject);
				// This still runs because Unity defers Destroy until the end of the frame.
				islandColToDisable.enabled = false;
			}else{
				tint.selfColor = new Color(tint.selfColor.r,tint.selfColor.g,tint.selfColor.b,DemoWall.alpha);
				for (int i=0;i<ambient.Length;i++){
					ambient[i].changeVolume((1-DemoWall.alpha)*ambientVolume[i]);
				}
				music.changeVolume(DemoWall.alpha*musicVolume);
			}
		}
	}
	/// <summary>
	/// OnDestroy restores ambient volumes and stops the music even if the object is destroyed
	/// before the fade completes, skipping sources already destroyed.
	/// </summary>
	void OnDestroy () {
		for (int i=0;i<ambient.Length;i++){
			if (ambient[i]!=null){
				ambient[i].changeVolume(ambientVolume[i]);
			}
		}
		if (music!=null){
			music.Stop();
		}
	}
}

/*
 * Steers a boat for a player who is using this object, turning player input or the mouse position
 * into presses on the boat's oars and engines. Start sorts the oars by isUp into two lists and
 * collects the engines. Update takes a player on the first interact.ed, drives the boat while that
 * player's interactObject is this one, and lets go on the next interact.ed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoatAutoControl : MonoBehaviour {
	BoatScript boat;
	List<OarScript> leftOars, rightOars;
	List<Engine> engines;
	Interact interact;
	public PlayerScript player;

	const float MinMouseRotateAngle = 10.0f, MaxMouseRotateAngle = 60.0f;

	void Start () {
		interact = GetComponent<Interact>();
		boat = transform.parent.GetComponent<BoatScript>();
		leftOars = new List<OarScript>();
		rightOars = new List<OarScript>();
		engines = new List<Engine>();
		// Oars with isUp set go into leftOars and all others into rightOars; hori below zero
		// presses leftOars and hori above zero presses rightOars.
		for(int i = 0 ; i < boat.oars.Length ; i++){
			OarScript oar = boat.oars[i].GetComponent<OarScript>();
			if(oar.isUp){
				leftOars.Add(oar);
			}
			else{
				rightOars.Add(oar);
			}
		}
		for(int i = 0 ; i < boat.engines.Length ; i++){
			engines.Add(boat.engines[i].GetComponent<Engine>());
		}
	}
	void Update () {
		if(player == null){
			// Taking the player sets capturePlayer and turns on the animation; the same
			// interact.ed check near the end undoes both.
			if(interact.ed){
				player = interact.player;
				interact.capturePlayer = true;
				GetComponent<WelnoriaAnimation>().enabled = true;
			}
		}
		else {
			if(player.interactObject == interact){
				float hori = player.horizontalAxisRaw;
				float verti = player.verticalAxisRaw;

				if((player.controller == PlayerScript.Controller.Keyboard || player.controller == PlayerScript.Controller.Mouse) && Game.mouse){
					float boatAngle = boat.getAngle();
					float posAngle = Geometry.angleOfVector3(MousePosition.get-(transform.parent.position));
					// Example: a difference of 25 is past the 10-degree dead zone on the positive
					// side, so hori becomes 1, and a boat with engines also gets verti 1 because
					// 25 is inside 60; for an oar-only boat verti stays at its raw axis value.
					float diff = Geometry.differenceOfAnglesNegative(boatAngle, posAngle);
					if(diff > -10.0f && diff < MinMouseRotateAngle){
						hori = 0;
					}
					else if(diff <= -10.0f){
						hori = -1;
					}
					else if(diff >= MinMouseRotateAngle){
						hori = 1;
					}
					// With engines, forward thrust is kept while within 60 degrees; oar-only boats
					// (no engines, or noOfEngines zero) row forward only inside the dead zone.
					if(engines.Count > 0 && BoatScript.noOfEngines != 0){
						if(diff > -MaxMouseRotateAngle && diff < MaxMouseRotateAngle){
							verti = 1;
						}
					}
					else if(diff > -10.0f && diff < MinMouseRotateAngle){
						verti = 1;
					}
				}
				else{
					// Outside mouse steering the boat always moves ahead when it is not turning,
					// whatever the vertical axis says.
					if(hori == 0){
						verti = 1;
					}
				}
				if(hori > 0){
					for(int i = 0 ; i < rightOars.Count ; i++){
						if(rightOars[i].gameObject.activeSelf){
							rightOars[i].interact.ForceIng(player);
						}
					}
				}
				// A hori of zero presses neither side here; forward motion then comes only from
				// the verti branch.
				if(hori < 0){
					for(int i = 0 ; i < leftOars.Count ; i++){
						if(leftOars[i].gameObject.activeSelf){
							leftOars[i].interact.ForceIng(player);
						}
					}
				}
				if(verti > 0){
					// Oars row forward only when the boat has no working engines and is not
					// turning; in every other forward case each active engine is pressed.
					if((engines.Count == 0 || BoatScript.noOfEngines == 0) && hori == 0){
						for(int i = 0 ; i < rightOars.Count ; i++){
							if(rightOars[i].gameObject.activeSelf){
								rightOars[i].interact.ForceIng(player);
							}
						}
						for(int i = 0 ; i < leftOars.Count ; i++){
							if(leftOars[i].gameObject.activeSelf){
								leftOars[i].interact.ForceIng(player);
							}
						}
					}
					else {
						for(int i = 0 ; i < engines.Count ; i++){
							if(engines[i].gameObject.activeSelf){
								engines[i].interact.ForceIng(player);
							}
						}
					}
				}
				// Placed after the input handling, so the release frame still applies that frame's
				// input before the player is dropped.
				if(interact.ed){
					player = null;
					interact.capturePlayer = false;
					GetComponent<WelnoriaAnimation>().enabled = false;
				}
			}
		}
	}
}

/*
 * Turns a dormant ghost into a talking NPC once five picked-up soul points gather in its trigger,
 * and fades it out after the NPC has taught magic. Trigger callbacks collect SoulPoint objects
 * into soulPoints, and countSoulPoints decides when birth starts. Each collection restarts a sine
 * ease that grows the SoulCircle by a fifth of its authored scale per point. Update drives the
 * shared alpha: it rises during birth, when the NPC gets one of eleven monologues, and falls while
 * dying, when tints, circle and audio layers fade together before the object is destroyed.
 * FixedUpdate meanwhile pulls every gathered point toward the centre.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoulNPC : MonoBehaviour {
	/// <summary>
	/// Counts births across every SoulNPC; its value modulo 11 selects the next monologue, so the
	/// first born soul gets script 0 and the twelfth gets it again.
	/// </summary>
	public static int SOUL = 0;
	
	Person person;
	/// <summary>
	/// Tints of the six body parts, gathered in Awake and driven from alpha each frame so the whole
	/// figure fades as one.
	/// </summary>
	List<TintScript> tints;

	public float maxVolume = 0.3f;

	/// <summary>
	/// While true, Update raises alpha by Game.dt per frame, so birth takes about one second;
	/// countSoulPoints sets it and Update clears it when alpha reaches 1.
	/// </summary>
	public bool beingBorn;
	private bool dying;

	/// <summary>
	/// Shared opacity from 0 to 1 that drives the tints, the circle while dying and the bounce fade
	/// of the sounds.
	/// </summary>
	float alpha;

	public bool flashing;

	public NPC npc;
	SoulCircle circle;
	/// <summary>
	/// Points claimed by this soul; entries can turn null once their objects are destroyed, so
	/// every reader skips nulls instead of trusting Count.
	/// </summary>
	public List<SoulPoint> soulPoints;

	int noOfSoulPoints;
	/// <summary>
	/// Full-size circle scale read in Awake before the circle is collapsed to zero; growth goals
	/// are fifths of it.
	/// </summary>
	float circleScale;

	float easingTime;
	const float EasingPeriod = 1f;
	/// <summary>
	/// Length of the current circle ease; Update eases only while easingTime is below it.
	/// </summary>
	float easingPeriod;
	float circleScaleFirst;
	float circleScaleGoal;

	public WelnoriaAudioSource[] sounds;
	/// <summary>
	/// Lets the fade-away clip play once even though taughtMagic stays true on every later frame.
	/// </summary>
	bool dieSound;

	public AudioClip aSoulFadeaway;

	/// <summary>
	/// Latches after the first birth so later counts of five or forceBorn calls start nothing.
	/// </summary>
	bool born;

	IslandContainer islandContainer;

	void Awake() {
		// Only direct children are searched; the NPC and the SoulCircle are expected among them,
		// since the lines below use both without a null check.
		foreach(Transform child in transform) {
			if(child.GetComponent<NPC>() != null) npc = child.GetComponent<NPC>();
			else if(child.GetComponent<SoulCircle>() != null) circle = child.GetComponent<SoulCircle>();
		}

		person = npc.GetComponent<Person>();

		tints = new List<TintScript>();
		tints.Add(person.body.GetComponent<TintScript>());
		tints.Add(person.eyes.GetComponent<TintScript>());
		tints.Add(person.armLeft.GetComponent<TintScript>());
		tints.Add(person.armRight.GetComponent<TintScript>());
		tints.Add(person.legLeft.GetComponent<TintScript>());
		tints.Add(person.legRight.GetComponent<TintScript>());

		// Start fully transparent so the figure can fade in from alpha 0.
		for(int a = 0; a < tints.Count; a++) {
			tints[a].selfColor = new Color(tints[a].selfColor.r, tints[a].selfColor.g, tints[a].selfColor.b, 0f);
		}

		// Remember the authored size, then hide the circle until soul points arrive.
		circleScale = circle.transform.localScale.x;
		circle.transform.localScale = Vector3.zero;

		islandContainer = null;

		// Walk up the parent chain to the nearest ancestor with an IslandContainer; it stays null
		// if none has one, and each later use checks for that.
		Transform ancestor = transform;
		while(islandContainer == null && ancestor.parent != null) {
			ancestor = ancestor.parent;
			islandContainer = ancestor.GetComponent<IslandContainer>();
		}
	}

	void Update() {
		if(beingBorn) {
			alpha += Game.dt * (1f/1f);
			if(alpha >= 1f) {
				beingBorn = false;

				// monologue reads SOUL before the increment below, so consecutive births get
				// consecutive scripts.
				npc.linesEN = monologue(Lang.EN);
				npc.linesTR = monologue(Lang.TR);

				npc.changeLines();
				SOUL++;
				GameState.numSavedGhosts++;
			}
		}

		if(dying) {
			// Falling 0.4 per second, a fully visible soul takes 2.5 seconds to vanish.
			alpha -= Game.dt * 0.4f;
			circle.alpha = alpha;
			if(alpha <= 0f) {
				CircularWave.isOn = false;
				CameraScript.AddScreenShake(2f, 2f);

				if(setMagicTutorialActive) {
					setMagicTutorialActive = false;
					GameState.instance.tutorialMagic.gameObject.SetActive(true);
				}

				// Destroying this root also removes the NPC and circle children.
				Destroy(gameObject);
			}

			// A small shake on every dying frame, on top of the larger one at the end.
			CameraScript.AddScreenShake(Game.dt * 2f, 0.2f);

			handleSounds();
		}

		// Stays true once set, so this block runs every frame after teaching; dieSound keeps the
		// clip to a single play.
		if(npc.taughtMagic) {
			if(islandContainer != null) islandContainer.soulNPCState = IslandContainer.SoulNPCState.SoulSaved;
			dying = true;
			if(!dieSound) {
				dieSound = true;
				AudioSource.PlayClipAtPoint(aSoulFadeaway, transform.position, WelnoriaAudioSource.masterVolume * WelnoriaAudioSource.sfxVolume);
			}
		}

		// Flashing re-rolls each tint's opacity every frame between 70% and 100% of alpha, which
		// gives a flicker.
		if(flashing) {
			for(int a = 0; a < tints.Count; a++) {
				tints[a].selfColor = new Color(tints[a].selfColor.r, tints[a].selfColor.g, tints[a].selfColor.b, alpha * UnityEngine.Random.Range(0.7f, 1f));
			}
		}
		else {
			for(int a = 0; a < tints.Count; a++) {
				tints[a].selfColor = new Color(tints[a].selfColor.r, tints[a].selfColor.g, tints[a].selfColor.b, alpha);
			}
		}

		// Example: with an authored circleScale of 2, the first point sets the goal to 0.4 from 0,
		// so the period is 0.2 s and the scale follows a sine ease-in to 0.4; the last frame snaps
		// exactly to the goal.
		if(easingTime < easingPeriod) {
			easingTime += Game.dt;

			if(easingTime >= easingPeriod) {
				circle.transform.localScale = Vector3.one * circleScaleGoal;
			}
			else {
				circle.transform.localScale = Vector3.one * Easing.SineEaseIn(easingTime, circleScaleFirst, circleScaleGoal - circleScaleFirst, easingPeriod);
			}
		}
	}

	void FixedUpdate() {
		// Each gathered point is pulled toward this soul with a strength of 1000 × dtPhysics
		// divided by its distance, clamped so anything within one unit gets the full amount; at
		// distance 4 it gets a quarter.
		for(int a = 0; a < soulPoints.Count; a++) {
			if(soulPoints[a] != null) {
				Vector2 diff = new Vector2(transform.position.x - soulPoints[a].transform.position.x, transform.position.y - soulPoints[a].transform.position.y);
				float lengthOfDiff = Geometry.lengthOfVector2(diff);

				soulPoints[a].GetComponent<Rigidbody2D>().AddForce(Geometry.normalizeVector2(diff, 1000f * Game.dtPhysics / Mathf.Max(1f, lengthOfDiff)));
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		Trigger(other);
	}

	void OnTriggerStay2D(Collider2D other) {
		Trigger(other);
	}

	void Trigger( Collider2D other) {
		// Stay fires every physics step while overlapping, so the list check below keeps a point
		// from being added twice.
		if(other.CompareTag("SoulPoint")) {
			SoulPoint sp = other.GetComponent<SoulPoint>();
			if(sp.pickedUp) {
				bool found = false;
				for(int a = 0; a < soulPoints.Count; a++) {
					if(soulPoints[a] == sp) {
						found = true;
						break;
					}
				}

				if(!found) {
					soulPoints.Add(sp);
					// Claiming the point marks it as owned; OnTriggerExit2D does not remove points
					// whose soulNPC is set.
					sp.soulNPC = this;
				}

				// This may trigger the birth, which zeroes the count but activates the NPC, so
				// filledPoints below comes out as 5.
				countSoulPoints(false);

				// Example: three gathered points give filledPoints 3 and a goal of three fifths of
				// circleScale.
				int filledPoints = Mathf.Min(5, npc.gameObject.activeSelf ? 5 : noOfSoulPoints);

				// Each call restarts the ease from the circle's current scale, so stay events on
				// every physics step keep re-aiming it at the same goal.
				easingTime = 0f;
				circleScaleFirst = circle.transform.localScale.x;
				circleScaleGoal = circleScale * (filledPoints/5f);
				easingPeriod = (circleScaleGoal - circleScaleFirst) * 0.5f;

				handleSounds();
			}
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if(other.CompareTag("SoulPoint")) {
			SoulPoint sp = other.GetComponent<SoulPoint>();
			if(sp.pickedUp) {
				// Only unclaimed points are dropped; once Trigger has set soulNPC, the point stays
				// counted after it leaves.
				if(sp.soulNPC == null) {
					soulPoints.Remove(sp);

					countSoulPoints(false);
				}

				handleSounds();
			}
		}
	}

	void handleSounds() {
		// One sound layer per gathered point, up to five: the first filledPoints sounds play and
		// the rest stop.
		int filledPoints = Mathf.Min(5, npc.gameObject.activeSelf ? 5 : noOfSoulPoints);
		for(int a = 0; a < sounds.Length; a++) {
			// While dying, the volume follows a bounce ease of alpha, so the layers fade with the
			// figure; otherwise they sit at maxVolume.
			sounds[a].changeVolume(maxVolume * (dying ? Easing.BounceEaseOut(alpha, 0f, 1f, 1f) : 1f));
			if(a < filledPoints) {
				if(!sounds[a].isPlaying) sounds[a].Play();
			}
			else {
				if(sounds[a].isPlaying) sounds[a].Stop();
			}
		}
	}

	/// <summary>
	/// Births the soul however many points are gathered; the forced path keeps any existing points
	/// and leaves the island state alone.
	/// </summary>
	public void forceBorn() {
		countSoulPoints(true);
		handleSounds();
	}

	/// <summary>
	/// Counts live entries. The first time five are reached, or when forced, it starts the birth
	/// and activates the NPC object, which handleSounds and Trigger then treat as a full circle.
	/// </summary>
	void countSoulPoints(bool force = false) {
		noOfSoulPoints = 0;
		for(int a = 0; a < soulPoints.Count; a++) {
			if(soulPoints[a] != null) noOfSoulPoints++;
		}

		if(force || noOfSoulPoints == 5) {
			if(!born) {
				born = true;
				beingBorn = true;
				npc.gameObject.SetActive(true);

				// A natural birth consumes its points: their objects are destroyed and the list
				// cleared, so FixedUpdate stops pulling them.
				if(!force) {
					for(int a = 0; a < soulPoints.Count; a++) {
						if(soulPoints[a] != null) {
							Destroy(soulPoints[a].gameObject);
						}
					}
					soulPoints.Clear();

					if(islandContainer != null) islandContainer.soulNPCState = IslandContainer.SoulNPCState.SoulSpawned;
				}

				// Cleared after birth so later counts start from empty.
				noOfSoulPoints = 0;
			}
		}
	}

	/// <summary>
	/// Checked and cleared in Update when a dying soul finishes fading, which enables the magic
	/// tutorial at that moment.
	/// </summary>
	public static bool setMagicTutorialActive = false;

	string[] monologue(Lang lang) {
		// SOUL % 11 picks one of eleven scripts, each with English and Turkish lines; any other
		// language falls through to the empty array at the end.
		switch(SOUL % 11) {
		case 0:
			if(lang == Lang.EN) return new string[] {"Hey it's you. You tried to save me one time.", "You couldn't, but now you're here.", "And you saved me this time.", "Thank you. I still feel so bleak that this is all I can really say."};
			else if(lang == Lang.TR) return new string[] {"Seni tanıyorum. Sen bir keresinde beni kurtarmaya çalışmıştın.", "O zaman olmamıştı, ama şimdi buradasın.", "Ve bu sefer başardın.", "Teşekkür ederim. Hala öyle boş hissediyorum ki ancak bunu diyebiliyorum."};
			break;
		case 1:
			if(lang == Lang.EN) return new string[] {"It's been so long since I've been trapped.", "It was the craziest sensation. It's dark, and cold, but you don't feel cold.", "And while I was there, I forgot why I did it in the first place.", "Why I got so mad, why it felt so right, why I did it.", "I guess some things we do, we can't explain.", "I'm glad to see you. Thank you for saving me from the darkness."};
			else if(lang == Lang.TR) return new string[] {"Ben hapsolalı çok uzun zaman olmuştu.", "Çok garip bir histi. Karanlık, soğuk, ama soğuğu hissetmiyorsun.", "Ben hapsolmuşken, neden yaptığımı unuttum.", "Neden o kadar sinirlendim, neden yaptığım şey doğru sandım, ve neden yaptım.", "Sanırım yaptığımız bazı şeyleri açıklayamıyoruz.", "Seni gördüğüme sevindim. Beni karanlıktan kurtardığın için teşekkür ederim."};
			break;
		case 2:
			if(lang == Lang.EN) return new string[] {"How long has it been? Years maybe.", "All those nights I spent by myself...", "Smoking, drinking. But mostly feeling like crying.", "You are lucky if you can cry. It just feels numb, empty, dark."};
			else if(lang == Lang.TR) return new string[] {"Ne kadar süre geçti? Yıllar belki.", "Yalnız geçirdiğim onca gece...", "Sigarayla, birayla. Ama çoğunlukla ağlayacak gibi hissetmekle.", "Ağlayabiliyorsan şanslısın. Uyuşuk, boş, karanlık bir his sadece."};
			break;
		case 3:
			if(lang == Lang.EN) return new string[] {"Finally, I can see again. I'm back on earth.", "Thanks to you, it seems.", "You're the kind of person who likes to help others, aren't you?", "Thank you very much."};
			else if(lang == Lang.TR) return new string[] {"Sonunda, görebiliyorum. Dünyaya döndüm.", "Sanırım senin sayende.", "Sen insanlara yardım etmeyi seven bir insansın, öyle değil mi?", "Çok teşekkür ederim."};
			break;
		case 4:
			if(lang == Lang.EN) return new string[] {"Here we are...", "I didn't think I'd hear from you again.", "After that call on the phone, I mean.", "It was a rough time. I had to end my life in the end.", "And now I wake up, not to see somebody I deeply care about", "Like my ex boyfriend, or my mother.", "But I see you, almost a random person that I didn't have a lot to do.", "But I guess you saved me. I should thank you.", "Sorry, I'm still feeling sick after swallowing all those pills."};
			else if(lang == Lang.TR) return new string[] {"İşte buradayız...", "Senin sesini bir daha duyacağımı düşünmezdim.", "O telefon konuşmasından sonra, yani.", "Zor bir zamandı. Sonunda kendi canıma kıymak zorunda kaldım.", "Şimdi de uyanıyorum, ve karşımda eski erkek arkadaşımı, annemi, derinlemesine sevdiğim birini değil,", "Seni buluyorum. Neredeyse rastgele bir insan. Pek alakam olmayan bir insan.", "Ama sanırım sen beni kurtardın. Sana teşekkür etmeliyim.", "Kusura bakma, o kadar hap yuttuktan sonra hala mide bulantım geçmedi."};
			break;
		case 5:
			if(lang == Lang.EN) return new string[] {"I remember the cuts on my wrists.", "I remember the pain I felt.", "And I remember waiting.", "But I didn't know I was waiting for you.", "Thank you. I should go now."};
			else if(lang == Lang.TR) return new string[] {"Bileklerimdeki kesikleri hatırlıyorum.", "Hissettiğim acıyı hatırlıyorum.", "Ve beklediğimi hatırlıyorum.", "Ama seni beklediğimi bilmiyordum.", "Teşekkür ederim. Şimdi gitmeliyim."};
			break;
		case 6:
			if(lang == Lang.EN) return new string[] {"I always thought I was special.", "I was proud of my highs, as well as my lows.", "I thought being depressed made me special.", "Doesn't make much sense now but I believed in it before."};
			else if(lang == Lang.TR) return new string[] {"Hep özel olduğumu düşünmüştüm.", "Çıkışlarım gibi inişlerimden de gurur duyuyordum.", "Depresyonda olmanın beni özel biri yaptığını düşünüyordum.", "Şimdi saçma geliyor ama o zamanlar buna inanmıştım."};
			break;
		case 7:
			if(lang == Lang.EN) return new string[] {"It was so quiet for so long.", "I missed hearing music.", "I missed my mom.", "I missed eating food."};
			else if(lang == Lang.TR) return new string[] {"Uzun süredir öyle sessizdi ki...", "Müzik duymayı özledim.", "Annemi özledim.", "Yemek yemeyi özledim."};
			break;
		case 8:
			if(lang == Lang.EN) return new string[] {"I was angry at the time.", "I have been cheated, betrayed.", "I wanted revenge.", "But I couldn't murder anyone.", "That is the only thing I am glad about."};
			else if(lang == Lang.TR) return new string[] {"O zamanlar kızgındım.", "Aldatıldım, ihanete uğradım.", "İntikam almak istedim.", "Ama kimseyi öldüremedim.", "Memnun olduğum tek şey de bu."};
			break;
		case 9:
			if(lang == Lang.EN) return new string[] {"I didn't grow up to be bored.", "To pay taxes, to wear suits on hot summer days.", "Everyone told me I should be in a certain way.", "That I should look presentable, I should be kind and handsome.", "That I should grow up.", "But noone told me just how boring it all was."};
			else if(lang == Lang.TR) return new string[] {"Ben canım sıkılsın diye büyümedim.", "Vergi ödemek için, sıcak yaz günlerinde takım elbise giymek için büyümedim.", "Herkes bana belli bir insan olmam gerektiğini söyledi.", "Şık gözükmemi, kibar ve yakışıklı olmamı.", "Büyümemi söylediler.", "Ama bunların hepsinin ne kadar sıkıcı olduğundan bahsetmediler."};
			break;
		case 10:
			if(lang == Lang.EN) return new string[] {"Life is so sad and beautiful.", "When it ends, you realize you wasted most of it.", "But let me give you a secret, as someone who has seen the afterlife.", "Whatever you choose to do, life always feels wasted.", "So just enjoy it."};
			else if(lang == Lang.TR) return new string[] {"Hayat ne kadar hüzünlü ve güzel.", "Bitince, ne kadar boşa harcadığını fark ediyorsun.", "Ama hayattan sonrasını görmüş biri olarak sana bir sır vereyim.", "Ne yapmaya karar verirsen ver, hep boşa harcanmış hissediyorsun.", "O yüzden sadece tadını çıkarmaya bak."};
			break;
		}
		return new string[0];
	}
}

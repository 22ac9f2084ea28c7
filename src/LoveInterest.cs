/*
 * Runs a drink-offering conversation on an NPC whose lines deepen with a LOVE counter shared by
 * all instances. Each accepted drink in next raises LOVE, counts a drink on this instance, shows
 * one more drink object and rebuilds the lines through changeLines. changeLines picks a monologue
 * by LOVE and puts a welcome or giveDrink line in front of it before handing everything to the
 * NPC's resource-selling dialogue. Changing LOVE flags every other registered instance as stale,
 * and each of those rebuilds its lines in Update once it is not talking. A refusal or a fifth
 * drink ends the conversation with a bye line, while Update fades the music in during talk and out
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoveInterest : MonoBehaviour {

    /// <summary>
    /// Backing store for LOVE; being static, one count is shared by every instance.
    /// </summary>
    private static int _LOVE = 0;
    /// <summary>
    /// Every assignment, even of an unchanged value, flags the other instances' lines as stale
    /// through SetLinesOutOfDate. LOVE indexes all text: monologue by its value, welcome and bye by
    /// LOVE / 4, offerDrink and giveDrink by LOVE % 5.
    /// </summary>
    public static int LOVE { get { return _LOVE; } set { _LOVE = value; SetLinesOutOfDate(); } }

    /// <summary>
    /// Instance whose next(true) ran last. SetLinesOutOfDate skips it because next rebuilds that
    /// instance's lines itself right after raising LOVE. It stays set after that conversation ends.
    /// </summary>
    private static LoveInterest currentlyTalking;

    /// <summary>
    /// Checked in next after each increment: once LOVE is 14 or more, the closeFriend achievement
    /// is requested again on every further accepted drink.
    /// </summary>
    public const int LOVE_MIN = 14;

    /// <summary>
    /// Taken from the same GameObject in Start; all dialogue and selling state is written into it.
    /// </summary>
    private NPC npc;
    /// <summary>
    /// Drinks accepted from this instance. While 0, changeLines opens with the welcome line; from 1
    /// up it can open with giveDrink instead, and next ends the conversation when it reaches 5.
    /// </summary>
    public int drinkCounter;

    public int id;

    /// <summary>
    /// Static registry filled in Awake so SetLinesOutOfDate can reach every instance, including
    /// ones whose Start has not run yet; OnDestroy takes each out again.
    /// </summary>
    public static List<LoveInterest> loveInterests;

    /// <summary>
    /// Faded by Update; its volume at Start becomes the target level.
    /// </summary>
    public WelnoriaAudioSource music;
    /// <summary>
    /// While true, Update fades the music up and holds back stale-line rebuilds; next sets it to
    /// false when the conversation ends.
    /// </summary>
    public bool talking;
    /// <summary>
    /// Full volume recorded in Start. Fades in both directions move by a quarter of it per unit of
    /// Game.dtPure, so a complete fade takes 4 units.
    /// </summary>
    private float musicVolume;

    /// <summary>
    /// Revealed one at a time, in array order, by enableDrinkObject; all are hidden in Start.
    /// </summary>
    public GameObject[] drinkObjectsToEnable;

    void Awake()
    {
        // Created by the first instance to wake, so the list exists before any Start or LOVE
        // change needs it.
        if(loveInterests == null)
        {
            loveInterests = new List<LoveInterest>();
        }
        // Keeps each instance in the registry only once.
        if(!loveInterests.Contains(this))
        {
            loveInterests.Add(this);
        }
    }

    void OnDestroy()
    {
        // Keeps the registry to instances that still exist.
        loveInterests.Remove(this);
    }

    void Start ()
    {
        // Must be found before changeLines, which writes the lines into it.
        npc = GetComponent<NPC>();
        // Builds the opening lines for the current LOVE; with drinkCounter at 0 the welcome line
        // leads and includeGiveDrink plays no part.
        changeLines(false);
        // Read before any Update fade has touched the volume, so it holds the configured level.
        musicVolume = music.volume;

        // Everything starts hidden so enableDrinkObject can reveal the objects in order.
        for(int i = 0; i < drinkObjectsToEnable.Length; i++)
        {
            drinkObjectsToEnable[i].SetActive(false);
        }
    }

    /// <summary>
    /// Set by SetLinesOutOfDate on instances other than currentlyTalking; cleared in Update when
    /// the rebuild happens.
    /// </summary>
    bool linesOutOfDate = false;
    void Update ()
    {
        // While talking, the music plays and rises; stale lines wait until talking ends so the
        // running conversation is not swapped out.
        if(talking)
        {
            // A stopped track restarts straight at full volume instead of fading in from zero.
            if (!music.isPlaying)
            {
                music.changeVolume(musicVolume);
                music.Play();
            }
            else
            {
                // Reached only while already playing, for example when talking resumes during a
                // fade-out, so volume climbs back from its current level. Example: musicVolume 0.8
                // and dtPure 0.1 add 0.02 per frame, clamped to 0.8 on the next line.
                if(music.volume <= musicVolume)
                {
                    music.changeVolume(music.volume + Game.dtPure * musicVolume * 0.25f);
                    if (music.volume > musicVolume) music.changeVolume(musicVolume);
                }
            }
        }
        else
        {
            // Rebuilt without a giveDrink prefix, because no drink is being served on this path.
            if(linesOutOfDate)
            {
                linesOutOfDate = false;
                changeLines(false);
            }
            // Fade-out uses the same rate as the fade-in; Stop runs once the volume reaches zero
            // or below.
            if(music.isPlaying)
            {
                music.changeVolume(music.volume - Game.dtPure * musicVolume * 0.25f);
                if(music.volume <= 0)
                {
                    music.Stop();
                }
            }
        }
	}

    /// <summary>
    /// Builds the NPC's lines for the current LOVE: the monologue for that value, headed in both
    /// languages by the welcome line when drinkCounter is 0, or by the giveDrink line when drinks
    /// have been served and includeGiveDrink is true. Example: LOVE 6 with drinkCounter 0 gives
    /// "Hey, you again!" (6 / 4 = 1) followed by the five case-6 lines, and offers "Would you like
    /// a drink?" (6 % 5 = 1).
    /// </summary>
    public void changeLines(bool includeGiveDrink = true)
    {
        // Both languages are built from the same LOVE reading, so EN and TR always describe the
        // same step.
        string[] linesEN = monologue(Lang.EN);
        string[] linesTR = monologue(Lang.TR);

        if (drinkCounter == 0)
        {
            // Arrays have a fixed size, so a new one, one slot longer, is made and the monologue
            // is shifted right by one to free index 0.
            string[] linesENbackup = linesEN;
            linesEN = new string[linesEN.Length + 1];
            linesEN[0] = welcome(Lang.EN);
            for (int i = 0; i < linesENbackup.Length; i++)
            {
                linesEN[i + 1] = linesENbackup[i];
            }

            string[] linesTRbackup = linesTR;
            linesTR = new string[linesTR.Length + 1];
            linesTR[0] = welcome(Lang.TR);
            for (int i = 0; i < linesTRbackup.Length; i++)
            {
                linesTR[i + 1] = linesTRbackup[i];
            }
        }
        else
        {
            // With includeGiveDrink false and drinks already served, the monologue is used with no
            // prefix; Start and the stale-line refresh in Update take this path.
            if(includeGiveDrink)
            {
                string[] linesENbackup = linesEN;
                linesEN = new string[linesEN.Length + 1];
                linesEN[0] = giveDrink(Lang.EN);
                for (int i = 0; i < linesENbackup.Length; i++)
                {
                    linesEN[i + 1] = linesENbackup[i];
                }

                string[] linesTRbackup = linesTR;
                linesTR = new string[linesTR.Length + 1];
                linesTR[0] = giveDrink(Lang.TR);
                for (int i = 0; i < linesTRbackup.Length; i++)
                {
                    linesTR[i + 1] = linesTRbackup[i];
                }
            }
        }

        // The offer line is picked by LOVE % 5 at rebuild time; after-sale lines are passed as
        // null.
        npc.changeResourceSellingLines(
           linesEN: linesEN,
           linesTR: linesTR,
           linesOfferResourceEN: offerDrink(Lang.EN),
           linesOfferResourceTR: offerDrink(Lang.TR),
           linesAfterSaleEN: null,
           linesAfterSaleTR: null
       );
    }

    /// <summary>
    /// Plays the bottle sound, then activates the first still-hidden drink object; once all are
    /// active, only the sound plays. It runs on each accepted drink, so the nth drink shows the nth
    /// object when the array has at least n entries.
    /// </summary>
    void enableDrinkObject()
    {
        WelnoriaAudioSource.PlayInstance(AudioResources.instance.drinkBottles, AudioType.Effect, transform);
        for (int i = 0; i < drinkObjectsToEnable.Length; i++)
        {
            if (!drinkObjectsToEnable[i].activeSelf)
            {
                drinkObjectsToEnable[i].SetActive(true);
                // Stops after one object per call.
                break;
            }
        }
    }

    /// <summary>
    /// Advances the conversation after the player answers the drink offer. Yes raises LOVE, counts
    /// and shows a drink, then either ends the talk at the fifth drink or rebuilds the lines with
    /// the giveDrink prefix; no ends the talk at once. Both endings replace the NPC's lines with a
    /// single bye line chosen from LOVE at that moment.
    /// </summary>
    public void next(bool saidYes)
    {
        if(saidYes)
        {
            // Must come before LOVE++ so the setter's SetLinesOutOfDate skips this instance, which
            // rebuilds its own lines below.
            currentlyTalking = this;

            // Goes through the property setter, flagging every other instance's lines as stale.
            LOVE++;
            // Example: LOVE going from 13 to 14 meets LOVE_MIN, and Achieve is called again on
            // every later accepted drink.
            if(LOVE >= LOVE_MIN)
            {
                Achievement.Get(Achievement.closeFriend).Achieve(false);
            }
            drinkCounter++;
            enableDrinkObject();
            // Fifth drink from this instance: selling stops, the resource list is emptied and only
            // the bye line remains. Example: LOVE 9 after the increment gives bye index 9 / 4 = 2,
            // "Come again!".
            if (drinkCounter >= 5)
            {
                npc.isSeller = false;
                npc.forceTalked();
                npc.resourceToSell = new List<ResourceType>();
                npc.linesEN = new string[] { bye(Lang.EN) };
                npc.linesTR = new string[] { bye(Lang.TR) };
                npc.changeLines();
                talking = false;
            }
            else
            {
                // drinkCounter is now at least 1, so the giveDrink line leads, and LOVE has just
                // risen, so the monologue moves on one step. Example: LOVE rising from 12 to 13
                // gives "Hope you like it!", the case-13 lines, and the offer at index 3.
                changeLines(true);
            }
        }
        else
        {
            // Refusal: the bye line is shown, but drinkCounter, LOVE and the resource list are
            // left as they are and forceTalked is not called.
            npc.isSeller = false;
            npc.linesEN = new string[] { bye(Lang.EN) };
            npc.linesTR = new string[] { bye(Lang.TR) };
            npc.changeLines();
            talking = false;
        }
    }

    /// <summary>
    /// Flags every registered instance except currentlyTalking; each acts on the flag in Update
    /// only while it is not talking. The null check covers LOVE being set before any instance has
    /// woken.
    /// </summary>
    public static void SetLinesOutOfDate()
    {
        if(loveInterests != null)
        {
            foreach(var interest in loveInterests)
            {
                if(interest != currentlyTalking)
                {
                    interest.linesOutOfDate = true;
                }
            }
        }
    }

    /// <summary>
    /// Greeting chosen by LOVE / 4, one step every four drinks: LOVE 0–3 gives index 0, 4–7 index
    /// 1, up to 20–23 for index 5. LOVE 24 or more, or a language other than EN and TR, returns an
    /// empty string.
    /// </summary>
    string welcome(Lang lang)
    {
        // Integer division: LOVE 10 gives 10 / 4 = 2, "Ah, good to see you!".
        int i = LOVE / 4;

        if (i == 0)
        {
            if (lang == Lang.EN) return "Hey there, welcome.";
            if (lang == Lang.TR) return "Merhaba, hoşgeldin.";
        }
        else if (i == 1)
        {
            if (lang == Lang.EN) return "Hey, you again!";
            if (lang == Lang.TR) return "Selam, yine sen!";
        }
        else if (i == 2)
        {
            if (lang == Lang.EN) return "Ah, good to see you!";
            if (lang == Lang.TR) return "Aa, seni gördüğüme sevindim.";
        }
        else if (i == 3)
        {
            if (lang == Lang.EN) return "Heyyy, welcome!";
            if (lang == Lang.TR) return "Heyyy, hoşgeldin!";
        }
        else if (i == 4)
        {
            if (lang == Lang.EN) return "Hey! I was just thinking about you!";
            if (lang == Lang.TR) return "Hey! Ben de tam seni düşünüyordum!";
        }
        else if (i == 5)
        {
            if (lang == Lang.EN) return "Yay, finally you're here!";
            if (lang == Lang.TR) return "Yaşasın, sonunda geldin!";
        }

        return "";
    }

    /// <summary>
    /// Offer line cycling with LOVE % 5, so the same five lines repeat every five drinks; any
    /// non-negative LOVE hits one of the cases. Example: LOVE 13 gives 3, the "feel better" line.
    /// </summary>
    string offerDrink(Lang lang)
    {
        int i = LOVE % 5;

        if (i == 0)
        {
            if (lang == Lang.EN) return "Can I get you something?";
            if (lang == Lang.TR) return "Sana bir şeyler getireyim mi?";
        }
        else if (i == 1)
        {
            if (lang == Lang.EN) return "Would you like a drink?";
            if (lang == Lang.TR) return "Bir içecek ister misin?";
        }
        else if (i == 2)
        {
            if (lang == Lang.EN) return "Can I get you a drink?";
            if (lang == Lang.TR) return "Sana bir içecek getirebilir miyim?";
        }
        else if (i == 3)
        {
            if (lang == Lang.EN) return "A drink might make you feel better. Would you like it?";
            if (lang == Lang.TR) return "Bir şey içmek sana iyi gelebilir. İster misin?";
        }
        else if (i == 4)
        {
            if (lang == Lang.EN) return "Want a drink? I'll make one for myself, too.";
            if (lang == Lang.TR) return "İçecek ister misin? Kendime de bir tane yaparım.";
        }

        return "";
    }

    /// <summary>
    /// Farewell by LOVE / 4 in seven steps, covering LOVE 0–27; higher LOVE or another language
    /// gives an empty string. Example: LOVE 25 gives 25 / 4 = 6, "Don't make me miss you.".
    /// </summary>
    string bye(Lang lang)
    {
        int i = LOVE / 4;

        if (i == 0)
        {
            if (lang == Lang.EN) return "Bye!";
            if (lang == Lang.TR) return "Görüşürüz!";
        }
        else if (i == 1)
        {
            if (lang == Lang.EN) return "Thanks for stopping by!";
            if (lang == Lang.TR) return "Uğradığın için teşekkürler!";
        }
        else if (i == 2)
        {
            if (lang == Lang.EN) return "Come again!";
            if (lang == Lang.TR) return "Yine bekleriz!";
        }
        else if (i == 3)
        {
            if (lang == Lang.EN) return "Take care.";
            if (lang == Lang.TR) return "Kendine iyi bak.";
        }
        else if (i == 4)
        {
            if (lang == Lang.EN) return "Be safe out there. See you.";
            if (lang == Lang.TR) return "Dışarıda kendine dikkat et. Görüşürüz.";
        }
        else if (i == 5)
        {
            if (lang == Lang.EN) return "I hope I see you again soon.";
            if (lang == Lang.TR) return "Umarım yakında seni bir daha görürüm.";
        }
        else if (i == 6)
        {
            if (lang == Lang.EN) return "Don't make me miss you.";
            if (lang == Lang.TR) return "Kendini özletme!";
        }

        return "";
    }

    /// <summary>
    /// Serving line put before the monologue after a drink, chosen by LOVE % 5 like offerDrink.
    /// Both are built from the same LOVE in one changeLines call, so the serve line and the
    /// following offer share an index.
    /// </summary>
    string giveDrink(Lang lang)
    {
        int i = LOVE % 5;

        if (i == 0)
        {
            if (lang == Lang.EN) return "Here you go!";
            if (lang == Lang.TR) return "Al bakalım!";
        }
        else if (i == 1)
        {
            if (lang == Lang.EN) return "Enjoy!";
            if (lang == Lang.TR) return "Afiyet olsun!";
        }
        else if (i == 2)
        {
            if (lang == Lang.EN) return "Drink it up!";
            if (lang == Lang.TR) return "İç bakalım!";
        }
        else if (i == 3)
        {
            if (lang == Lang.EN) return "Hope you like it!";
            if (lang == Lang.TR) return "Umarım beğenirsin!";
        }
        else if (i == 4)
        {
            if (lang == Lang.EN) return "I think you'll enjoy this one.";
            if (lang == Lang.TR) return "Bence bunu seveceksin.";
        }
        else if (i == 5)
        {
            if (lang == Lang.EN) return "I hope I see you again soon.";
            if (lang == Lang.TR) return "Umarım yakında seni bir daha görürüm.";
        }
        else if (i == 6)
        {
            if (lang == Lang.EN) return "Don't make me miss you.";
            if (lang == Lang.TR) return "Kendini özletme!";
        }

        return "";
    }

    /// <summary>
    /// One block of lines for each LOVE value from 0 to 19, so each accepted drink moves every
    /// instance to the next block. Any other LOVE, or a language other than EN and TR, yields an
    /// empty array, leaving only a welcome or giveDrink prefix if one is added.
    /// </summary>
    string[] monologue(Lang lang)
    {
        switch(LOVE)
        {
            case 0:
                if (lang == Lang.EN) return new string[] { "You don't seem like you're from this town.",               "People here are no big fans of strangers.",          "Well, I am. I like strangers.",                                          "I like new stories. I like the mystery of meeting a new person." };
                if (lang == Lang.TR) return new string[] { "Sen bu köyden gibi durmuyorsun.",                           "Buranın insanı yabancıları pek sevmez.",             "Ama ben severim.",                                                       "Yeni hikayeleri, yeni biriyle tanışmanın gizemini severim." };
            break;
            case 1:
                if (lang == Lang.EN) return new string[] { "Where are you heading from here?",                         "...",                                                "Not feeling very talky today, huh? That's okay.",                        "I always wanted to be more silent, actually.",       "But I can never get myself to actually stop talking for good.",          "Besides, I've got this place to serve people, I must be talky!" };
                if (lang == Lang.TR) return new string[] { "Buradan sonra nereye gideceksin?",                          "...",                                                "Bugün çok konuşkan değilsin galiba? Olsun.",                              "Ben de hep daha sessiz bir insan olmak istemişimdir aslında.",   "Ama hiç bir zaman kendimi temelli susturamıyorum.",            "Hem, burada insanlara hizmet ediyorum, konuşkan olmam lazım!" };
            break;
            case 2:
                if (lang == Lang.EN) return new string[] { "People like to open up to me for some reason.",            "Might have to do with me serving drinks to them! Haha.", "You wouldn't believe what some people talk about.",                    "Things that I don't want to know about.",            "I've talked to wife cheaters, suicidal people, even murderers." };
                if (lang == Lang.TR) return new string[] { "İnsanlar nedense bana açılmayı seviyor.",                   "Belki onlara içki verdiğim içindir! Hehe.",          "Bazılarının nelerden bahsettiğini söylesem inanmazsın.",                 "Bilmek istemediğim şeyler.",                         "Karısını aldatanlarla, intihar etmek isteyenlerle, katillerle bile konuştum." };
            break;
            case 3:
                if (lang == Lang.EN) return new string[] { "I was thinking about you not talking a word.",             "I thought maybe it's a religious thing.",            "I respect that. I can get used to that.",                                "For me, the eyes are what tells about one's emotions, not the mouth.", "Don't think I'm a hopeless romantic or something!",        "Believe me, I get to talk with a lot of liars doing this job.",     "And their eyes are what gives away their lies." };
                if (lang == Lang.TR) return new string[] { "Senin tek kelime bile etmemeni düşünüyordum.",              "Belki dini bir şeydir.",                             "Saygı duyarım. Alışırım yavaş yavaş.",                                   "Bence zaten insanın ne hissettiğini ağzı değil gözleri söyler.",       "Şimdi benim umutsuz bir romantik olduğumu falan düşünme!",     "İnan bana, bu işi yaparken bir sürü yalancıyla konuşuyorum.",       "Ve yalanlarını da hep gözleri belli ediyor." };
            break;
            case 4:
                if (lang == Lang.EN) return new string[] { "I'm so tired! Haven't slept well in days.",                "You don't want to listen to this.",                  "Sorry." };
                if (lang == Lang.TR) return new string[] { "Çok yorgunum! Günlerdir adam gibi uyumadım.",               "Neyse, dinlemek istemezsin.",                        "Kusura bakma." };
            break;
            case 5:
                if (lang == Lang.EN) return new string[] { "You don't look so good, are you alright?",                "You've been travelling, right? I hope that's not too hard.",          "Let's focus on the positives, you see new exciting places.",            "Taking care of this place is boring compared to your travels.",     "At least it's safer, though. Be safe out there!" };
                if (lang == Lang.TR) return new string[] { "Çok iyi gözükmüyorsun, iyi misin?",                         "Yolculuk ediyorsun, değil mi? Umarım çok zorlayıcı değildir.",        "İyi taraflarına odaklanalım, yeni heyecanlı yerler görüyorsun.",         "Bu mekanla ilgilenmek senin yolculuklarının yanında sıkıcı kalıyor.", "En azından daha güvenli ama. Dışarıda kendine dikkat et!" };
            break;
            case 6:
                if (lang == Lang.EN) return new string[] { "Ugh, why does this job have to be so hard?",              "I miss my mom so much.",                             "Anyway, I shouldn't bother you with my problems.",                       "I don't know why I felt like talking about myself.", "Not very professional..." };
                if (lang == Lang.TR) return new string[] { "Neden bu iş bu kadar zor olmak zorunda?",                   "Annemi öyle özledim ki.",                            "Neyse, kendi sorunlarımla seni sıkmayayım.",                             "Neden kendimden bahsetmeye başladım bilmiyorum.",    "Pek profesyonel değil..." };
            break;
            case 7:
                if (lang == Lang.EN) return new string[] { "Man, I've been so depressed lately. Feeling miserable.", "I lost a few friends, and had a fight with mom.",              "Oh god, why would you care?",                                            "I'm so ashamed right now, coming off to you like this.",            "I'm sorry, I keep doing this to you. This is not going to happen again.",                                                              "Ugh, I'm so embarrassed!" };
                if (lang == Lang.TR) return new string[] { "Ah, son zamanlarda hiç moralim yok. Rezil hissediyorum.",   "Bir kaç arkadaşımı kaybettim, annemle de kavga ettim.",         "Tanrım, bundan sana ne?!",                                               "Çok utanıyorum şuan, böyle niye açılıyorum sana.",                  "Özür dilerim, bunu hep yapıyorum sana. Bir daha olmayacak.",     "Çok utandım!" };
            break;
            case 8:
                if (lang == Lang.EN) return new string[] { "I'll never know what you think for sure.",                 "But at least I know that you like my drinks.",       "Since you've been drinking so much, I mean." };
                if (lang == Lang.TR) return new string[] { "Ne düşündüğünü hiç bir zaman kesin olarak bilemeyeceğim.",  "Ama en azından hazırladığım içkileri beğendiğine eminim.", "Bu kadar çok içmenden dolayı yani." };
            break;
            case 9:
                if (lang == Lang.EN) return new string[] { "There's going to be a beautiful moon tonight.",            "...",                                                "Yeah, whatever, right?" };
                if (lang == Lang.TR) return new string[] { "Bugün çok güzel bir ay manzarası olacak.",                 "...",                                                "Neyse, kime ne, değil mi?" };
            break;
            case 10:
                if (lang == Lang.EN) return new string[] { "I wonder what places you've been visiting.",               "I'd just like to know what you've been up to, you know?", "You really can't talk, can you?",                                         "Maybe it's a physical disability of you.",           "That's perfectly okay if it is.",                                        "Maybe it's not, though. Some people prefer not to talk.",           "You're a good listener, though. Thanks for sticking with me." };
                if (lang == Lang.TR) return new string[] { "Nereleri ziyaret ettiğini merak ediyorum.",                "Neler yaptığını merak ediyorum, anlıyor musun?",     "Sen harbiden konuşamıyorsun, değil mi?",                                 "Belki bu fiziksel bir özürdür.",                     "Tabi öyleyse hiçbir sorun yok.",                                         "Belki öyle değildir ama. Bazı insanlar konuşmamayı tercih ediyor.", "Sen iyi bir dinleyicisin ama. Benimle vakit geçirdiğin için teşekkürler." };
            break;
            case 11:
                if (lang == Lang.EN) return new string[] { "I've heard people talking about you.",                     "They say that you have a small boat.",               "I wonder what you feel like, riding on the sea with your boat.",         "You feel free, probably. What else?",                "I would definitely feel lonely. Spending a night under the stars on sea...", "Big things like sea get me into this weird mood. I'd be very melancholic." };
                if (lang == Lang.TR) return new string[] { "İnsanların senin hakkında konuştuğunu duydum.",             "Küçük bir salın varmış diyorlar.",                   "Acaba denizde salınla ilerlerken nasıl hissediyorsun.",                  "Özgür hissediyorsundur herhalde. Başka?",            "Ben kesin yalnız hissederdim. Yıldızların altında denizin üstünde bir gece geçirmek...", "Deniz gibi büyük şeyler beni garip bir moda sokuyor. Çok melankolik olurdum." };
            break;
            case 12:
                if (lang == Lang.EN) return new string[] { "You know, you're the only person that I can talk to without censoring myself.", "Isn't that so weird? I haven't heard a single word from your mouth.", "Yet I'm opening up like a child.",                                       "What does this say about me?",                       "What does this say about you?" };
                if (lang == Lang.TR) return new string[] { "Biliyor musun, kendimi sansürlemeden konuşabildiğim tek insan sensin.",   "Çok garip değil mi? Senin ağzından tek kelime duymadım.",       "Ama ben çocuk gibi açılıyorum sana.",                                    "Bu benim hakkımda ne söylüyor?",                     "Peki bu senin hakkında ne söylüyor?" };
            break;
            case 13:
                if (lang == Lang.EN) return new string[] { "I like talking to you, it feels so natural.",              "Like, we're looking at eachother.",                  "You're not saying anything.",                                            "But it's not like you're not actually saying anything, you know?",   "You have very expressive eyes, that's all.",         "I feel like I know you." };
                if (lang == Lang.TR) return new string[] { "Seninle konuşmayı seviyorum, çok doğal geliyor.",           "Hani, birbirimize bakıyoruz.",                       "Ama sen bir şey demiyorsun.",                                            "Ama aslında hiç bir şey demiyorsun gibi değil, anladın mı?",         "Çok ifadeli gözlerin var diyorum yani.",             "Seni tanıyor gibi hissediyorum." };
            break;
            case 14:
                if (lang == Lang.EN) return new string[] { "You don't know, but your eyes totally give away your feelings!", "It's like you don't have to say anything!",         "I say something, and immediately see your facial reaction.",             "I've seen you enough times that I can guess what your eyes will tell with each thing I'm saying.", "I feel like I know you, you know?", "I feel warm, it's weird." };
                if (lang == Lang.TR) return new string[] { "Sen farkında değilsin, ama gözlerin senin ne hissettiğini direkt ele veriyor.", "Adeta hiç bir şey söylemen gerekmiyor!", "Ben bir şey söylüyorum, ve senin yüzünün tepkisini görüyorum.", "Seni kaç kere gördüğüm için artık bir şey derken gözlerinin ne yapacağını tahmin edebiliyorum.", "Seni tanıyorum gibi hissediyorum, anlıyor musun?", "Sıcak hissediyorum, çok garip." };
            break;
            case 15:
                if (lang == Lang.EN) return new string[] { "I've been thinking about you while you were gone.",        "I mean, it's not like I keep thinking about you.",   "But, for some reason, I really care about you.",                         "I hope you care about me, too.",                     "Not expecting you to say anything, of course.",                          "I'm used to your ways." };
                if (lang == Lang.TR) return new string[] { "Sen yokken seni düşündüm durdum.",                          "Yani, sürekli seni düşünüyor değilim.",              "Ama, nedense, sana çok değer veriyorum.",                                "Umarım sen de bana değer veriyorsundur.",            "Senin bir şey söylemeni beklemiyorum tabi.",                             "Ben sana alışığım." };
            break;
            case 16:
                if (lang == Lang.EN) return new string[] { "I'm so happy to see you. I missed you.",                    "Is that weird?",                                     "I feel too happy to really care about that.",                           "I don't know, it's good to see you alive and healthy.",              "I feel like celebrating each time I see you're not dead.",               "I wish you didn't have to go on all these adventures.",             "Settle down, find someone to marry... I don't know." };
                if (lang == Lang.TR) return new string[] { "Seni gördüğüme çok sevindim. Seni özlemiştim.",             "Bu garip mi sence?",                                 "Keyfim öyle yerinde ki çok da umurumda değil.",                         "Bilmem ki, seni canlı ve sağlıklı görmek güzel.",    "Seni canlı gördüğüm her zaman kutlayasım geliyor.",                      "Keşke böyle maceralara atılıp durmak zorunda olmasan.",      "Bir yere yerleşsen, evlenecek birini bulsan... Bilmem ki." };
            break;
            case 17:
                if (lang == Lang.EN) return new string[] { "Can I tell you something?", "I was thinking about what really matters in life.", "We spend our days worrying about things that don't matter.", "Things like what we'll have for lunch, what that person thinks about us.", "And I realize this only when something major happens in my life.", "I lost my father a couple of years ago.", "The day I lost him I was mad at a friend for something he said.", "And then the news came. And I hugged my friend and cried.", "The realization that I'll never see my father again...", "I felt like something shifted inside of me.", "Priorities. What matters, and what doesn't.", "Anyway. Deep stuff. Sorry if I'm boring you." };
                if (lang == Lang.TR) return new string[] { "Sana bir şey söyleyebilir miyim?", "Hayatta en çok ne önemli diye düşünüyordum.", "Günlerimizi hep önemsiz şeylere endişelenerek geçiriyoruz.", "Öğle yemeğinde ne yiyeceğiz, başkaları bizim hakkımızda ne düşünüyor...", "Bunu sadece hayatımda önemli bir gelişme olunca fark ediyorum.", "Bir kaç yıl önce babamı kaybettim.", "Onu kaybetmeden önce o gün arkadaşımın bana dediği bir şeye kızgındım.", "Sonra haber geldi. Arkadaşıma sarılıp ağladım.", "Babamı bir daha hiç görmeyeceğimi fark etmek...", "Sanki içimde bir şeyler değişti.", "Öncelikler. Neyin önemi var, neyin yok.", "Neyse, derin işler. Sıkıcıysam özür dilerim." };
                break;
            case 18:
                if (lang == Lang.EN) return new string[] { "I have a friend who was having toothache all the time.", "She was always sad, praying the ache to be over.", "One day her ache stopped, and she said God answered her prayers.", "From that day, at least for a while, she was more religious.", "Now, I'm not the one to say if there's a god to pray or not.", "But to find God through a bodily function like toothache?", "That feels weird to me.", "But I don't know what would be left of us without our bodily functions.", "Ghosts must be feeling pretty weird." };
                if (lang == Lang.TR) return new string[] { "Sürekli dişi ağrıyan bir arkadaşım vardı.", "Hep mutsuzdu, ağrı geçsin diye dua edip dururdu.", "Bir gün ağrısı durdu, ve bana tanrının onun duasını kabul ettiğini söyledi.", "O günden itibaren, en azından bir süreliğine, daha dindar oldu.", "Şimdi, dua edilecek bir tanrının varlığını tartışmak bana düşmez.", "Ama, tanrıyı diş ağrısı gibi bir vücut reaksiyonundan bulmak...", "Bu bana çok garip geliyor.", "Ama vücudumuz ve hislerimiz olmasa bizden geriye ne kalır, onu da bilmiyorum.", "Hayaletler bayağı garip hissediyor olmalı." };
                break;
            case 19:
                if (lang == Lang.EN) return new string[] { "Thank you for listening to my ramblings all this time.", "It means the world to me to have someone like you in my life.", "You're so sweet and caring. I love you so much.", "I'm sure we'll see eachother again.", "Take care, and be safe." };
                if (lang == Lang.TR) return new string[] { "Bunca zamandır benim saçmalamalarımı dinlediğin için teşekkür ederim.", "Hayatımda senin gibi birinin olması dünyalar kadar önemli.", "Çok tatlı ve iyi bir insansın. Seni çok seviyorum", "Eminim ki birbirimizi yeniden göreceğiz.", "Kendine iyi bak, ve güvende ol." };
                break;
            // Any LOVE outside 0–19 lands here.
            default:
                return new string[] { };
        }

        // Reached after a break, when lang is neither EN nor TR.
        return new string[] { };
    }

}

/*
 * Plays whole-game scenarios of life on the boat and checks their visible results. Each test
 * starts a world, feeds input with World.Tap, World.Axis or Input.SetButton, advances the clock
 * with Host.Step or Host.Run, then asserts on game state. Each test ends by requiring
 * Host.exceptions to be empty, so an exception raised during any frame fails it. RandomGame and
 * Put are the shared setup: the first reaches a random-map game through the menu, the second moves
 * the player onto an item and runs 0.2 s before the next input.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Life on the boat: fishing, sleep, day and night, time speed, the map, the binoculars, the camera.</summary>
public class BoatLifeTests
{
    /// <summary>A random-map game for one player, started from the menu as the program does.</summary>
    static PlayerScript RandomGame()
    {
        World.Start(1);
        // The script picks the entry below Story Mode and confirms twice, waiting for each
        // screen's text; the randomMap check then confirms that entry started a random-map game.
        Program.RunScript(new StringReader("waitfor Story Mode\ndown\nenter\nwaitfor Done\nenter\nwaitfor Hunger\n"));
        Assert.NotNull(GameState.randomMap);
        return Game.instance.players[0];
    }

    /// <summary>The player steps to an item (a short walk the test skips).</summary>
    static void Put(PlayerScript player, Transform at)
    {
        // Only x and y come from the item; the player's own z is kept.
        player.transform.position = new Vector3(at.position.x, at.position.y, player.transform.position.z);
        Host.Run(0.2f);
    }

    /// <summary>
    /// Distance in the x-y plane only, so depth does not count: (0, 0, 5) and (3, 4, -10) are 5
    /// apart.
    /// </summary>
    static float Flat(Vector3 a, Vector3 b) => new Vector2(a.x - b.x, a.y - b.y).magnitude;

    /// <summary>The same light (alpha left out).</summary>
    static void Near(Color e, Color a) =>
        Assert.True(Mathf.Abs(e.r - a.r) + Mathf.Abs(e.g - a.g) + Mathf.Abs(e.b - a.b) < 2e-3f, e + " != " + a);

    [Fact]
    public void TheRodCastsAFishBitesAndTheCatchBecomesFoodOnTheBoat()
    {
        PlayerScript player = RandomGame();
        // One rod and a count of 49 set up the threshold case: the single catch below brings the
        // count to 50, which the test expects to award the fisherman achievement.
        BoatScript.noOfFishingRods = 1;
        GameState.numCaughtFish = 49;
        BoatScript boat = BoatScript.instance;
        FishingRod rod = boat.fishingRods[0].GetComponent<FishingRod>();
        Put(player, rod.transform);

        World.Tap(InputStr.Interact);
        Assert.Equal(FishingRod.State.Aiming, rod.state);
        Vector3 aim = rod.aim.transform.position, at = player.transform.position;
        // Holding right for 0.2 s must move the aim about 2 units (1.8 to 2.2) while the player
        // stays within 0.05, so in Aiming the axis steers the aim, not the walk.
        World.Axis(InputStr.Horizontal, 1f, 0.2f);
        Assert.InRange(rod.aim.transform.position.x - aim.x, 1.8f, 2.2f);
        Assert.True(Flat(player.transform.position, at) < 0.05f);

        // The second Interact opens the rope; 2 s later the rod must be Fishing with a rope length
        // from 1 to FishingRod.MaxRopeLength.
        World.Tap(InputStr.Interact);
        Assert.Equal(FishingRod.State.RopeOpening, rod.state);
        Host.Run(2f);
        Assert.Equal(FishingRod.State.Fishing, rod.state);
        Assert.InRange(rod.ropeLength, 1f, FishingRod.MaxRopeLength);

        // A fish swims up to the hook: it circles there and the line blinks.
        FishScript fish = FishScript.create(0);
        Vector3 hook = rod.fishCatchingCollisionBox.transform.position;
        // The fish takes the hook's x and y but keeps its own z.
        fish.transform.position = new Vector3(hook.x, hook.y, fish.transform.position.z);
        bool blinked = false;
        // Six single frames are checked because the line only needs to be white in one of them; ==
        // on Color allows a tiny tolerance.
        for (int i = 0; i < 6; i++) { Host.Step(); blinked |= rod.line.material.color == Color.white; }
        Assert.Contains(fish, rod.fishCatchingCollisionBox.fishes);
        Assert.True(blinked);

        // Interact with a fish at the hook starts closing the rope and counts the catch at once,
        // taking 49 to 50.
        World.Tap(InputStr.Interact);
        Assert.Equal(FishingRod.State.RopeClosing, rod.state);
        Assert.Equal(50, GameState.numCaughtFish);
        Assert.True(Achievement.Get(Achievement.fisherman).isAchieved);

        // At speed 4, 3 s must be enough for the rope to close and the fish to land: it is then a
        // child of the boat, food, within 0.1 of the food place in the plane, and has an Interact
        // component.
        Game.timeSpeed = 4f;
        Host.Run(3f);
        Assert.Equal(FishingRod.State.Off, rod.state);
        Assert.Same(boat.transform, fish.transform.parent);
        Assert.True(fish.isFood);
        Assert.True(Flat(fish.transform.position, boat.foodPlace()) < 0.1f);   // hopping on the spot
        Assert.NotNull(fish.GetComponent<Interact>());           // edible

        // A second catch: every fish at the hook (the one sent there and any of the sea's own that bit
        // meanwhile) counts as the boat's food, and a save and load keeps them.
        Game.timeSpeed = 1f;
        // Two taps go through Aiming to RopeOpening, as in the first cast, and 2 s later the rod
        // is fishing again.
        World.Tap(InputStr.Interact);
        World.Tap(InputStr.Interact);
        Host.Run(2f);
        FishScript second = FishScript.create(1);
        hook = rod.fishCatchingCollisionBox.transform.position;
        second.transform.position = new Vector3(hook.x, hook.y, second.transform.position.z);
        Host.Run(0.1f);
        Assert.Contains(second, rod.fishCatchingCollisionBox.fishes);
        // The first fish plus every fish now at the hook; if only the second fish is there, 1 + 1
        // = 2 must end up as food.
        int caught = 1 + rod.fishCatchingCollisionBox.fishes.Count;
        World.Tap(InputStr.Interact);
        Game.timeSpeed = 4f;
        Host.Run(3f);
        Assert.Equal(caught, boat.foodCount());
        // After a save, a load and one frame, both foodCount and fishCount must still equal
        // caught.
        GameState.Save();
        GameState.Load();
        Host.Step();
        Assert.Equal((caught, caught), (boat.foodCount(), boat.fishCount));

        // The pool hands out only free fish: those on the boat stay there however many more swim up,
        // and one that is eaten comes back from the pool as a fish that can bite again.
        FishScript[] food = World.All<FishScript>().Where(f => f.isFood && f.gameObject.activeSelf).ToArray();
        // free counts the inactive fish, so creating that many draws every pooled one; none of
        // them may be a fish already lying on the boat as food.
        int free = World.All<FishScript>().Count(f => !f.gameObject.activeSelf);
        FishScript[] school = Enumerable.Range(0, free).Select(i => FishScript.create(0)).ToArray();
        Assert.Empty(school.Intersect(food));
        // Eating the first food fish must deactivate it, handing it back to the pool.
        Put(player, food[0].transform);
        World.Tap(InputStr.Interact);
        Assert.False(food[0].gameObject.activeSelf);
        FishScript back = null;
        // Creates up to 40 fish, stopping as soon as the eaten one comes back.
        for (int i = 0; i < 40 && back != food[0]; i++) back = FishScript.create(0);   // within one lap of the pool
        Assert.Same(food[0], back);
        Assert.Contains(food[0], FishScript.allFishes);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void HoldingInteractOnTheBedSleepsFastUntilEnergyIsFull()
    {
        World.Start(2);
        Host.Step();
        GameState.playedDemoBit = true;         // the prologue is over: the player is at home
        ResourceManager.isEnergyOn = true;      // as leaving home turns it on
        PlayerScript player = Game.instance.players[0];
        // Starting at 95, the later checks expect above 96 after 0.25 s of sleep and above 99.5
        // when the player wakes.
        player.resourceManager.energy = 95f;
        SleepScript bed = BoatScript.instance.sleeps[0].GetComponent<SleepScript>();
        Put(player, bed.transform);
        Assert.False(GameState.sleptForTheFirstTime);

        // Interact is held for 2.1 s in all: not asleep at 1.5 s, asleep at 2.1 s, so the hold
        // needed lies between the two.
        Input.SetButton(InputStr.Interact, true);
        Host.Run(1.5f);
        Assert.False(player.sleeping);
        Host.Run(0.6f);
        Input.SetButton(InputStr.Interact, false);
        Assert.True(player.sleeping);
        Assert.True(GameState.sleptForTheFirstTime);
        Host.Run(0.25f);
        // While the player sleeps time runs at 10; within 0.25 s of waking it is back to 1.
        Assert.Equal(10f, Game.timeSpeed);
        Assert.True(player.resourceManager.energy > 96f);

        Host.Run(0.5f);
        Assert.False(player.sleeping);
        Assert.True(player.resourceManager.energy > 99.5f);
        Host.Run(0.25f);
        Assert.Equal(1f, Game.timeSpeed);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheDayTurnsToNightAndBackAndTheSpritesFollowIt()
    {
        World.Start(2);
        TintScript tint = World.Find<TintScript>("CircularWave");
        SpriteRenderer sprite = tint.GetComponent<SpriteRenderer>();
        Game game = Game.instance;
        var fishRates = new System.Collections.Generic.List<float>();
        // (fraction of the day, its light): day, dusk, night, sunrise, morning
        var day = new (float at, Color light)[] {
            (0.2f, Color.white), (0.45f, new Color(1f, 0.8f, 0.8f)), (0.7f, new Color(0.4f, 0.4f, 0.6f)),
            (0.85f, new Color(0.7f, 0.5f, 0.6f)), (0.95f, new Color(1f, 0.8f, 0.8f)) };
        foreach (var (at, light) in day)
        {
            // Sets the clock to that fraction of Game.dayLength; 0.7 must give the night light
            // (0.4, 0.4, 0.6).
            Game.time = at * Game.dayLength;
            Host.Step();
            Host.Step();
            Near(light, game.weatherColor);
            Near(light, TintScript.weatherColor);
            Color self = tint.selfColor;
            // The sprite colour must be the tint's own colour times the light, channel by channel,
            // with its own alpha kept: a self colour of (1, 1, 1, 0.5) at night gives (0.4, 0.4,
            // 0.6, 0.5).
            Near(new Color(self.r * light.r, self.g * light.g, self.b * light.b), sprite.color);
            Assert.Equal(self.a, sprite.color.a);
            fishRates.Add(game.fishRate);
        }
        Assert.True(fishRates[0] > 0f);
        // Index 2 is the night sample at 0.7: its fish rate must be four times the day rate at
        // index 0, to 3 decimals.
        Assert.Equal(4f * fishRates[0], fishRates[2], 3);  // more fish at night
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheTimeSpeedKeysAndButtonsStepTheSpeedWithinItsCaps()
    {
        World.Start(2);
        Host.Step();
        World.Axis(InputStr.TimeSpeedKeyboard, 1f);
        Host.Run(0.3f);
        Assert.Equal(1f, Game.timeSpeed);       // no manual control in the story

        RandomGame();
        WelnoriaButton plus = World.Find<WelnoriaButton>("TimeSpeedIncrease");
        Text label = World.Find<Text>("TimeSpeedText");
        // One push steps the target timeSpeedNew from 1 to 2 at once, while timeSpeed is still
        // between the two and reaches 2 within 0.25 s, when the label shows it.
        World.Axis(InputStr.TimeSpeedKeyboard, 1f);
        Assert.Equal(2f, Game.timeSpeedNew);
        Assert.InRange(Game.timeSpeed, 1.01f, 1.99f);   // blended over 0.2 s
        Host.Run(0.25f);
        Assert.Equal(2f, Game.timeSpeed);
        Assert.Equal("Time Speed: 2", label.text);

        // Held for 0.5 s it still counts as a single step, 2 to 3.
        World.Axis(InputStr.TimeSpeedKeyboard, 1f, 0.5f);   // held: one step
        Assert.Equal(3f, Game.timeSpeedNew);
        World.Axis(InputStr.TimeSpeedKeyboard, 1f);
        World.Axis(InputStr.TimeSpeedKeyboard, 1f);
        Assert.Equal(4f, Game.timeSpeedNew);              // above 4 only while everyone sleeps
        // Going down, one push takes 4 straight to 1 and two more reach 0.5.
        World.Axis(InputStr.TimeSpeedKeyboard, -1f);
        Assert.Equal(1f, Game.timeSpeedNew);
        World.Axis(InputStr.TimeSpeedKeyboard, -1f);
        World.Axis(InputStr.TimeSpeedKeyboard, -1f);
        Assert.Equal(0.5f, Game.timeSpeedNew);

        // The pointer is put on the increase button and a frame passes before the click, which
        // raises 0.5 to 1.
        Input.SetMousePosition(plus.transform.position);
        Host.Step();
        World.Tap(InputStr.Mouse);
        Assert.Equal(1f, Game.timeSpeedNew);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheMapShowsTheIslandsZoomsPansAndClosesOnInteract()
    {
        PlayerScript player = RandomGame();
        MapItem item = BoatScript.instance.maps[0].GetComponent<MapItem>();
        GameObject map = CameraScript.instance.map;
        Put(player, item.transform);

        // Interact opens the map for this player, and a frame later the UI fade flag
        // makeUiAlphaZero is set.
        World.Tap(InputStr.Interact);
        Assert.True(map.activeSelf);
        Assert.Same(player, Map.instance.player);
        Host.Step();
        Assert.True(Game.makeUiAlphaZero);
        Assert.NotEmpty(map.GetComponentsInChildren<MapIsland>());
        string home = MapIsland.islandToString(Game.lang, Island.CoopHome, true);
        Text[] labels() => Map.instance.canvasParent.GetComponentsInChildren<Text>().Where(t => t.name == "MapText").ToArray();
        // The home island's label is its name, then a newline, and it contains "(visited)".
        Assert.Contains(labels(), t => t.text.StartsWith(home + "\n") && t.text.Contains("(visited)"));
        int shown = labels().Length;

        // Zooming in for 0.5 s must keep the zoom between Map.minZoom and 99 and show more labels
        // than before.
        World.Axis(InputStr.ZoomKeyboard, 1f, 0.5f);
        Assert.InRange(Map.zoom, Map.minZoom, 99f);
        Assert.True(labels().Length > shown);            // small islands are labelled close up
        Vector2 offset = Map.offset;
        // Holding right pans the map so its offset x decreases.
        World.Axis(InputStr.Horizontal, 1f, 0.2f);
        Assert.True(Map.offset.x < offset.x);

        // The second Interact closes the map and clears its player; the fade flag is off again one
        // frame later.
        World.Tap(InputStr.Interact);
        Assert.False(map.activeSelf);
        Assert.Null(Map.instance.player);
        Host.Step();
        Assert.False(Game.makeUiAlphaZero);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheBinocularsLookAheadPanWithinReachAndClose()
    {
        PlayerScript player = RandomGame();
        BoatScript.noOfBinoculars = 1;
        Binoculars binoculars = BoatScript.instance.binoculars[0].GetComponent<Binoculars>();
        Transform cam = Camera.main.transform;
        Put(player, binoculars.transform);
        Host.Run(1.5f);                                 // the camera catches up

        Vector3 before = cam.position;
        // Looking through the binoculars moves the camera 3.8 to 4.2 in the plane, and the view
        // then holds still for 0.5 s.
        World.Tap(InputStr.Interact);
        Assert.True(CameraScript.instance.binocularView.activeSelf);
        Assert.InRange(Flat(cam.position, before), 3.8f, 4.2f);
        Vector3 look = cam.position;
        Host.Run(0.5f);
        Assert.Equal(look, cam.position);               // the camera no longer follows
        // Holding right for 0.3 s pans about 3 units (2.7 to 3.3).
        World.Axis(InputStr.Horizontal, 1f, 0.3f);
        Assert.InRange(cam.position.x - look.x, 2.7f, 3.3f);
        // With the camera put 100 units away, one frame must pull it back to 40 from the
        // binoculars in the plane (39.9 to 40.1); the z offset does not count in Flat.
        cam.position = binoculars.transform.position + new Vector3(100f, 0f, -10f);
        Host.Step();
        Assert.InRange(Flat(cam.position, binoculars.transform.position), 39.9f, 40.1f);

        World.Tap(InputStr.Interact);
        Assert.False(CameraScript.instance.binocularView.activeSelf);
        Host.Run(0.5f);
        Assert.True(Flat(cam.position, player.transform.position) < 30f);   // following again
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheCameraFollowsZoomsShakesAndFlashes()
    {
        World.Start(2);
        Host.Step();
        PlayerScript player = Game.instance.players[0];
        Transform cam = Camera.main.transform;
        CameraScript cs = CameraScript.instance;

        // After walking right for 1 s the camera trails by 0.1 to 3 units, and after another
        // second the gap must be smaller.
        World.Axis(InputStr.Horizontal, 1f, 1f);
        float gap = Flat(cam.position, player.transform.position);
        Assert.InRange(gap, 0.1f, 3f);                  // behind the walker, catching up
        Host.Run(1f);
        Assert.True(Flat(cam.position, player.transform.position) < gap);

        // The zoom key held 0.2 s puts the zoom between 4.6 and 5.4, matched by the camera's
        // orthographicSize to 3 decimals; one more second pins it at minZoom.
        World.Axis(InputStr.ZoomKeyboard, 1f, 0.2f);
        Assert.InRange(cs.zoom, 4.6f, 5.4f);
        Assert.Equal(cs.zoom, Camera.main.orthographicSize, 3);
        World.Axis(InputStr.ZoomKeyboard, 1f, 1f);
        Assert.Equal(cs.minZoom, cs.zoom);

        Host.Run(4f);
        Assert.Equal(cs.minZoom, cs.zoom);              // a manual zoom holds for 5 s
        Vector3 still = cam.position;
        // The shake must move the camera more than 0.05 within one frame.
        CameraScript.AddScreenShake(0.5f, 1f);
        Host.Step();
        Assert.True(Flat(cam.position, still) > 0.05f);

        // The white flash object shows on the next frame and is hidden again within 0.4 s.
        CameraScript.flashColor(Color.white);
        Host.Step();
        Assert.True(cs.whiteFlash.gameObject.activeSelf);
        Host.Run(0.4f);
        Assert.False(cs.whiteFlash.gameObject.activeSelf);

        // About 5.4 s after the last zoom input (4 + 0.4 + 1 s plus two frames) the automatic zoom
        // must be above minZoom + 1.
        Host.Run(1f);
        Assert.True(cs.zoom > cs.minZoom + 1f);         // then the automatic zoom takes over again
        Assert.Empty(Host.exceptions);
    }
}

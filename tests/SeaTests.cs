/*
 * Checks moving, swimming, boarding, sailing, needs, drinking and eating at sea. Each test builds
 * a world with World.Start or World.StartRandom, drives input with taps, axis pushes or the Hold
 * helper, and advances time with Host.Run or Host.Step. It then asserts positions, flags and
 * counters against the stated rates, and always that Host.exceptions stayed empty.
 */
using UnityEngine;
using Xunit;

/// <summary>At sea: walk, swim, board and ride, sail, needs, eat and drink.</summary>
public class SeaTests
{
    // The story once the prologue is played: the player stands at home, the boat at the shore.
    static PlayerScript StartStoryAtHome()
    {
        World.Start(2);
        Host.Run(0.2f);
        // The flag is set after a first 0.2 s of play, and another 0.2 s runs before Player0 is
        // returned.
        GameState.playedDemoBit = true;
        Host.Run(0.2f);
        return World.Find<PlayerScript>("Player0");
    }

    static void Hold(string button, float seconds)
    {
        // The button stays down for the whole run. After release, one more frame is stepped before
        // the caller checks anything.
        Input.SetButton(button, true);
        Host.Run(seconds);
        Input.SetButton(button, false);
        Host.Step();
    }

    [Fact]
    public void TheMoveInputWalksAndAShortClickWalksToThePoint()
    {
        World.Start(2);
        Host.Run(0.2f);
        PlayerScript p = World.Find<PlayerScript>("Player0");
        Vector3 start = p.transform.position;
        World.Axis(InputStr.Horizontal, 1f, 1f);
        // At speed 4, one second of full right input should cover about 4 units, so the range 3.6
        // to 4.2 allows for start-up and frame steps.
        Assert.InRange(p.transform.position.x - start.x, 3.6f, 4.2f); // SPEED 4
        Assert.Equal(start.y, p.transform.position.y, 2);

        Vector3 target = p.transform.position + new Vector3(0f, 3f, 0f);
        // The target is 3 units above the player, turned into a screen point. A tap plus 1.5 s
        // must bring the player within 0.25 of it and stopped.
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(target));
        World.Tap(InputStr.Mouse);
        Host.Run(1.5f);
        Assert.True(Vector2.Distance(p.transform.position, target) <= 0.25f);
        Assert.Equal(Vector2.zero, p.body.velocity);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ASwimmerRunsOutOfBreathAlertedAndDrowns()
    {
        PlayerScript p = StartStoryAtHome();
        // At (0, 30) the player is in water. A second there should cost about 2.5 breath, which
        // puts it between 96 and 99.5.
        p.body.position = new Vector2(0f, 30f);
        Host.Run(1f);
        Assert.True(p.swimming);
        Assert.InRange(p.resourceManager.breath, 96f, 99.5f); // 2.5 a second
        Assert.True(p.uiManager.breathFront.selfColor.a > 0f);

        // Breath set to 20 shows the alert after one frame. From 2, one second at 2.5 a second
        // runs it out and the player dies.
        p.resourceManager.breath = 20f;
        Host.Step();
        Assert.Contains("BREATH ALERT", Game.instance.alertText.text);
        p.resourceManager.breath = 2f;
        Host.Run(1f);
        Assert.True(p.isDead);
        World.Tap(InputStr.Interact);
        Assert.True(Game.instance.loadingBlackScreen.activeSelf); // the dead screen; half the time a faint
        Assert.Matches("You drowned|You fainted", Game.instance.loadingText.text);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ASwimmerClimbsTheLadderOntoTheBoat()
    {
        PlayerScript p = StartStoryAtHome();
        GameObject ladder = GameObject.Find("Ladder");
        BoatScript boat = BoatScript.instance;
        // From 0.6 units beside the ladder, a tap starts the climb. After a second the player is
        // aboard, no longer swimming, above local y -1.2.
        p.body.position = ladder.transform.position + new Vector3(0.6f, 0f, 0f);
        Host.Run(0.3f);
        Assert.True(p.swimming);
        World.Tap(InputStr.Interact);
        Assert.Same(ladder.GetComponent<LadderScript>(), p.climbingLadder);
        Host.Run(1f);
        Assert.Null(p.climbingLadder);
        Assert.False(p.swimming);
        Assert.Contains(p, boat.playersOnBoat);
        Assert.True(boat.transform.InverseTransformPoint(p.transform.position).y > -1.2f);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void SwimmersRideACrateWithTheWindAndSteerADolphin()
    {
        PlayerScript p = StartStoryAtHome();
        p.body.position = new Vector2(0f, 40f);
        Host.Run(0.5f);
        GameObject box = Object.Instantiate(SeaEvent.waterBox);
        // The first crate is 1.5 units from the swimmer, so after a second the player rides it and
        // its cap is open. The second crate, 20 units off, is checked at the end for ripples.
        box.transform.position = new Vector3(1.5f, 40f, box.transform.position.z);
        GameObject far = Object.Instantiate(SeaEvent.waterBox); // its bottles make no ripples, unlike coins
        far.transform.position = new Vector3(20f, 40f, far.transform.position.z);
        Host.Run(1f);
        Assert.False(p.swimming);
        Assert.True(box.GetComponent<SeaBox>().capOpened);
        Vector3 boxAt = box.transform.position, playerAt = p.transform.position;
        Host.Run(1f);
        Vector3 drift = box.transform.position - boxAt;
        // Over one second the crate and its rider move by the wind vector to within 0.05, so the
        // wind vector reads as a per-second drift.
        Assert.True(Vector3.Distance(drift, Game.instance.windVector) < 0.05f);
        Assert.True(Vector3.Distance(p.transform.position - playerAt, drift) < 0.05f);

        p.body.position = new Vector2(10f, 60f);
        Host.Run(0.5f);
        Assert.True(p.swimming);
        GameObject dolphin = Object.Instantiate(SeaEvent.dolphin);
        // A dolphin half a unit from the swimmer picks them up. Over the next second it moves 2.6
        // to 3.4 along x, and the rider moves with it.
        dolphin.transform.position = new Vector3(10f, 60.5f, dolphin.transform.position.z);
        Host.Run(0.5f);
        Assert.False(p.swimming);
        Vector3 dolphinAt = dolphin.transform.position;
        playerAt = p.transform.position;
        Host.Run(1f);
        Assert.InRange(dolphin.transform.position.x - dolphinAt.x, 2.6f, 3.4f);
        Assert.True(Vector3.Distance(p.transform.position - playerAt, dolphin.transform.position - dolphinAt) < 0.05f);
        Hold(InputStr.Interact, 1f); // turns it 90 degrees a second
        Assert.InRange(Mathf.DeltaAngle(0f, dolphin.transform.eulerAngles.z), 80f, 100f);
        Assert.DoesNotContain(World.All<WaterRipple>(), r => r.gameObject.activeSelf && r.maxScale == 30f
            && ((Vector2)(r.transform.position - far.transform.position)).magnitude < 3f);   // the crate drifts 1 a second
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void APlayerBoardingAMovingBoatAgainIsNotThrownOff()
    {
        PlayerScript a = World.StartRandom(2);
        PlayerScript b = World.Find<PlayerScript>("Player1");
        BoatScript boat = BoatScript.instance;
        // Player0 stands at local (0, 0.5) on the boat and Player1 behind it. Moving Player0 out
        // to (20, -40) leaves only Player1 aboard.
        a.body.position = boat.transform.TransformPoint(new Vector3(0f, 0.5f, 0f));
        b.body.position = boat.transform.TransformPoint(new Vector3(-1f, -0.5f, 0f));
        Host.Run(0.5f);
        a.body.position = new Vector2(20f, -40f);
        Host.Run(0.5f);
        Assert.Equal(new[] { b }, boat.playersOnBoat.ToArray());
        boat.speed = 4f;
        Host.Run(2f);
        Vector3 aboard = boat.transform.TransformPoint(new Vector3(0f, 0.5f, 0f));
        // After 2 s at speed 4 the boat has moved. Player0, put back at the same local point, must
        // count as aboard, not swimming and within 1.2 of the boat's centre.
        a.body.position = aboard;
        Host.Run(0.3f);
        Assert.Contains(a, boat.playersOnBoat);
        Assert.False(a.swimming);
        Assert.True(boat.transform.InverseTransformPoint(a.transform.position).magnitude < 1.2f);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheEngineAndTheHelmSailTheBoatAndTheWindDriftsIt()
    {
        PlayerScript p = World.StartRandom();
        BoatScript boat = BoatScript.instance;
        // Both counts are raised to 1 before engines[0] and autoControls[0] are used.
        BoatScript.noOfEngines = 1; // found or bought
        BoatScript.noOfAutoControls = 1;
        GameObject engine = boat.engines[0], helm = boat.autoControls[0];
        p.body.position = engine.transform.position;
        Host.Run(0.3f);
        float y = boat.transform.position.y;
        Hold(InputStr.Interact, 2f);
        Assert.True(boat.speed > 2f);
        // Holding interact at the engine for 2 s must push the speed above 2 and move the boat
        // more than 2 units south.
        Assert.True(boat.transform.position.y < y - 2f); // bow to the south

        p.body.position = helm.transform.position;
        Host.Run(0.3f);
        World.Tap(InputStr.Interact);
        Assert.True(helm.GetComponent<Interact>().capturePlayer);
        World.Axis(InputStr.Horizontal, 1f, 2f);
        // Two seconds of right input at the helm must turn the boat 10 to 40 degrees clockwise
        // from 90.
        Assert.InRange(Mathf.DeltaAngle(90f, boat.transform.eulerAngles.z), -40f, -10f); // turned right
        boat.speed = 0f;
        Host.Run(1f);
        Assert.True(boat.speed > 1f); // no input: the helm runs the engine
        World.Tap(InputStr.Interact);
        Assert.False(helm.GetComponent<Interact>().capturePlayer);

        boat.speed = 0f;
        Vector3 at = boat.transform.position, wind = Game.instance.windVector;
        Host.Run(1f);
        Assert.Equal(0f, boat.speed);
        // With the speed at 0 and nobody steering, the speed stays 0 and one second moves the boat
        // by the wind vector.
        Assert.True(Vector3.Distance(boat.transform.position - at, wind) < 0.05f);

        // A slow boat's faint splash keeps its alpha (redrawn from 0.2 to 1 of it) until its last six seconds.
        SplashScript splash = BoatSplashPool.get(boat.transform.position).GetComponent<SplashScript>();
        splash.maxAlpha = 0.5f;
        splash.Reset();
        float least = 1f;
        for (int i = 0; i < 55; i++) { Host.Step(); least = Mathf.Min(least, splash.sprite.color.a); }
        // With maxAlpha 0.5, redrawing from 0.2 of it gives a floor of 0.1, so over 55 frames the
        // lowest alpha must stay between 0.1 and 0.5.
        Assert.InRange(least, 0.1f, 0.5f);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void NeedsRunDownWithGameTimeAndTheHudShowsThem()
    {
        PlayerScript p = World.StartRandom();
        ResourceManager r = p.resourceManager;
        float h = r.hunger, t = r.thirst, e = r.energy;
        Host.Run(2f);
        // Two seconds of play drain each need at its own rate times resourceFlushConst. Hunger
        // loses 0.1 of flush, thirst 0.125 and energy 0.075.
        float flush = Game.resourceFlushConst * 2f;
        Assert.Equal(0.1f * flush, h - r.hunger, 2);
        Assert.Equal(0.125f * flush, t - r.thirst, 2);
        Assert.Equal(0.075f * flush, e - r.energy, 2);
        // The hunger bar's x scale is hunger over 90.
        Assert.Equal(r.hunger / 90f, p.uiManager.hungerFront.transform.localScale.x, 3);
        Assert.Equal("", Game.instance.alertText.text);

        // Hunger and thirst sit just above 30 and energy at 14. Within one second all three alerts
        // must appear and the hunger bar turn fully opaque.
        r.hunger = 30.05f;
        r.thirst = 30.05f;
        r.energy = 14f;
        Host.Run(1f);
        Assert.Contains("HUNGER ALERT", Game.instance.alertText.text);
        Assert.Contains("THIRST ALERT", Game.instance.alertText.text);
        Assert.Contains("ENERGY ALERT", Game.instance.alertText.text);
        Assert.Equal(1f, p.uiManager.hungerFront.selfColor.a);
        float page = 0f; // the red page pulses while a need is below 15
        for (int i = 0; i < 30; i++) { Host.Step(); page = Mathf.Max(page, Game.instance.alertCanvasGroup.alpha); }
        Assert.True(page > 0.3f);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void DrinkAtTheSpringAndTheBucketAndEatFoodOnTheBoat()
    {
        PlayerScript p = World.StartRandom();
        ResourceManager r = p.resourceManager;
        BoatScript boat = BoatScript.instance;
        p.body.position = GameObject.Find("WaterSupply").transform.position;
        Host.Run(0.3f);
        r.thirst = 40f;
        Hold(InputStr.Interact, 1f);
        // From 40, one second at 50 a second gives about 90. The bucket gains about 10 in the same
        // second.
        Assert.InRange(r.thirst, 85f, 95f); // 50 a second
        Assert.InRange(ResourceManager.water, 9f, 11f); // the bucket fills 10 a second

        p.body.position = GameObject.Find("Bucket").transform.position;
        Host.Run(0.3f);
        Assert.Equal(1f, ResourceManager.waterAlpha);
        r.thirst = 40f;
        Hold(InputStr.Interact, 0.5f);
        // Half a second at the bucket adds about 25 thirst to reach 65, and takes about 5 water,
        // leaving about 5 of the 10.
        Assert.InRange(r.thirst, 62f, 68f);
        Assert.InRange(ResourceManager.water, 4f, 6f);

        Fruit fruit = Fruit.create(p.transform.position + new Vector3(3f, 0f, 0f));
        p.body.position = fruit.transform.position; // touching it sends it to the boat's food
        Host.Run(2f);
        Assert.True(fruit.isFood);
        Assert.Equal(1, boat.foodCount());
        p.body.position = fruit.transform.position;
        Host.Run(0.3f);
        // Eating adds 1.5 times the fruit's x scale to hunger. A frame later the boat's food count
        // is back to 0.
        float hunger = r.hunger, worth = 1.5f * fruit.transform.lossyScale.x;
        World.Tap(InputStr.Interact);
        Assert.Equal(hunger + worth, r.hunger, 1);
        Host.Step();
        Assert.Equal(0, boat.foodCount());
        Assert.Empty(Host.exceptions);
    }
}

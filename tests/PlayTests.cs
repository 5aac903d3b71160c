/*
 * Checks play inside a level: aiming and launching, bars, wormholes and gravity holes, the goal,
 * the main menu ball, the tutorial and a click on the splash. Level boots a scene and caches the
 * ball's GameController and Rigidbody2D in sola and body. Most tests then drive those by pressing
 * and releasing, setting position, colour and velocity, and running time. Probe.On marks a
 * template so that each copy spawned from it is counted. Fly and Drift place the ball at a fixed
 * offset below a hole, and AssertNear compares vectors to two decimals.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Aiming, bars, wormholes, the goal, the main menu ball, the tutorial and the splash click.</summary>
public class PlayTests : GameTest {

    /// <summary>
    /// Set by Level, and null in tests that never call it.
    /// </summary>
    GameController sola;
    Rigidbody2D body;

    void Level(string scene = "Level1_1") {
        Boot(scene);
        // Past the double-tap window of the game's first release.
        Scenes.Run(0.3f);
        sola = Find<GameController>("Sola");
        body = sola.GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Compares each axis to two decimal places, so small float drift in positions and velocities
    /// still passes.
    /// </summary>
    static void AssertNear(float x, float y, Vector2 actual) {
        Assert.Equal(x, actual.x, 2);
        Assert.Equal(y, actual.y, 2);
    }

    [Fact]
    public void Holding_FiresAGuideTowardTheFingerEachSecond_AndReleaseLaunchesTheBallOnce() {
        Level();
        // From here on, counts each guide spawned from the PlayerGuide template.
        Probe.On(GameObject.FindGameObjectWithTag("PlayerGuide"));
        Press(0, 8);
        Scenes.Run(0.1f);
        Assert.Single(Probe.copies);
        // The finger at (0, 8) is straight above the ball, and the guide flies toward it at speed
        // 10.
        AssertNear(0, 10, Probe.copies[0].GetComponent<Rigidbody2D>().velocity);
        Scenes.Run(1f);
        // After 1.1 s a second guide has spawned, and the first one has been destroyed.
        Assert.Equal(2, Probe.copies.Count);
        Assert.True(Probe.copies[0] == null);

        Release();
        // Releasing destroys the live guide at once, and the launch shows one frame later with the
        // same (0, 10) the guide had.
        Assert.True(Probe.copies[1] == null);
        Host.Frame(Scenes.FrameLength);
        AssertNear(0, 10, body.velocity);
        Scenes.Run(0.3f);
        Press(8, 0);
        Scenes.Run(1f);
        Release();
        // A second hold toward (8, 0) spawns no guide and leaves the velocity as it was, so the
        // ball launches only once.
        Assert.Equal(2, Probe.copies.Count);
        AssertNear(0, 10, body.velocity);
    }

    [Fact]
    public void AdvancedControls_AimFromThePressPoint_WhichGetsTheMarker() {
        PlayerPrefs.SetInt("AdvancedControls", 1);
        Level();
        var marker = new GameObject("Marker");
        Probe.On(marker);
        // Assigned as TouchPointPrefab so the press spawns one copy of the marker. The copy lasts
        // until release, and the ball then leaves along +x at speed 10.
        sola.TouchPointPrefab = marker;
        Press(5, 5);
        var copy = Probe.copies.Single();
        AssertNear(4, 5, copy.transform.position);
        Release();
        Host.Frame(Scenes.FrameLength);
        Assert.True(copy == null);
        AssertNear(10, 0, body.velocity);
    }

    [Fact]
    public void ReleaseNearTheBall_ShowsTheHint_AndLaunchesNothing() {
        // A level with a hidden hint bubble. A press and release at (1, 1), close to the ball,
        // shows the hint and leaves the ball still.
        Host.AddScene("Hinted", () => { Scenes.Level(); MenuTests.Bubble(false); });
        Level("Hinted");
        Press(1, 1);
        Release();
        Assert.Equal("Show", State(Find<Animator>("Hint"), "Show"));
        Assert.Equal(Vector2.zero, body.velocity);
    }

    [Fact]
    public void ColouredBar_ColoursGuideAndBall_PlaysABounceSound_AndLeavingItBoostsTheBall() {
        Level();
        Probe.On(GameObject.FindGameObjectWithTag("PlayerGuide"));
        // With the ball at (4, 0) and the finger at (10, 0), the guides fly along +x. Within 0.5 s
        // one has turned blue while the ball is still white.
        sola.transform.position = new Vector3(4, 0, 0);
        Press(10, 0);
        Scenes.Run(0.5f);
        Assert.Equal(ColorState.Blue, Probe.copies[0].GetComponent<GameGuide>().ColorState);
        Assert.Equal(ColorState.White, sola.colorState);

        Release();
        Scenes.Run(0.6f);
        Assert.Equal(ColorState.Blue, sola.colorState);
        Assert.Matches("^Sound[0-7]$", Sound.played.Last().name);
        // The ball comes back along −x faster than the launch speed of 10, and the bounce played
        // one of Sound0 to Sound7.
        Assert.True(body.velocity.x < -11);
    }

    [Fact]
    public void WhiteBarKeepsTheColour_ColourChangeBarStepsUpToViolet_RandomBarDraws_AndMaxHitsRestart() {
        Level();
        // A colour-change bar starting at Indigo sits at x 3 and a white bar at x −3, and the ball
        // travels between them at speed 10.
        var change = Scenes.Bar(new Vector3(3, 0, 0), ColorState.Indigo, true);
        Scenes.Bar(new Vector3(-3, 0, 0), ColorState.White);
        sola.maxHits = 4;
        body.velocity = new Vector2(10, 0);
        Scenes.Run(0.2f);
        // The change bar gives the ball Indigo and steps itself to Violet. The white bar then
        // leaves the ball Indigo. The change bar hit again gives Violet and stays at Violet, the
        // last step.
        Assert.Equal(ColorState.Indigo, sola.colorState);
        Assert.Equal(ColorState.Violet, change.colorState);
        Scenes.Run(0.3f);
        Assert.Equal(ColorState.Indigo, sola.colorState);
        Scenes.Run(0.3f);
        Assert.Equal(ColorState.Violet, sola.colorState);
        Assert.Equal(ColorState.Violet, change.colorState);
        // After three contacts the ball still exists; with maxHits 4 it has been replaced by a new
        // Sola 0.3 s later.
        Assert.True(sola);
        Scenes.Run(0.3f);
        Assert.True(sola == null);
        Assert.True(Find<GameController>("Sola"));

        // A Random bar draws a concrete colour from Red to Violet when it is made.
        var drawn = Scenes.Bar(new Vector3(0, 9, 0), ColorState.Random).colorState;
        Assert.InRange(drawn, ColorState.Red, ColorState.Violet);
    }

    // Sends the ball, of the given colour, up into the hole from 3 units below it for half a second.
    Vector2 Fly(Wormhole hole, ColorState color) {
        sola.ChangeColor(color);
        // Starting 3 below the hole at speed 5, 0.5 s covers 2.5 units, so a ball that is not
        // moved ends 0.5 below the hole.
        sola.transform.position = hole.transform.position - new Vector3(0, 3, 0);
        body.velocity = new Vector2(0, 5);
        Scenes.Run(0.5f);
        return sola.transform.position;
    }

    [Fact]
    public void Teleport_MovesAMatchingBall_OrAnyOnAWhiteHole_KeepingItsSpeed() {
        Level();
        var exit = new GameObject("Exit");
        exit.transform.position = new Vector3(8, -5, 0);
        var hole = Scenes.Hole<WormholeTeleport>("Teleport", new Vector3(0, 3, 0), ColorState.Red);
        hole.nextTarget = exit.transform;
        Scenes.Run(0.04f);

        // Blue ends at (0, 2.5), untouched. Red is moved to the exit at (8, −5) and keeps rising
        // at 5, ending 1 unit higher, which is the last 0.2 s of flight.
        AssertNear(0, 2.5f, Fly(hole, ColorState.Blue));
        AssertNear(8, -4, Fly(hole, ColorState.Red));
        AssertNear(0, 5, body.velocity);
        hole.colorState = ColorState.White;
        // Once the hole is set to White, a blue ball is teleported as well.
        AssertNear(8, -4, Fly(hole, ColorState.Blue));
    }

    [Fact]
    public void Relaunch_StopsTheBallOnTheTarget_ReadyToFire_InTheTargetsColour_AndChangeColourRecolours() {
        Level();
        var change = Scenes.Hole<WormholeChangeColor>("Change", new Vector3(8, -5, 0), ColorState.Green);
        var relaunch = Scenes.Hole<WormholeRelaunch>("Relaunch", new Vector3(0, 3, 0), ColorState.Red);
        relaunch.nextTarget = change.transform;
        Scenes.Run(0.04f);
        // Set beforehand so the test can see the relaunch clear it.
        sola.Launched = true;

        // The red ball stops exactly on the target at (8, −5), no longer counts as launched and
        // takes the target's Green.
        AssertNear(8, -5, Fly(relaunch, ColorState.Red));
        Assert.Equal(Vector2.zero, body.velocity);
        Assert.False(sola.Launched);
        Assert.Equal(ColorState.Green, sola.colorState);

        change.nextTarget = relaunch.transform;
        // The blue ball passes through the green change hole to the relaunch hole at (0, 3). It
        // keeps moving and ends 0.9 above it, about 0.18 s at speed 5, now Green.
        AssertNear(0, 3.9f, Fly(change, ColorState.Blue));
        Assert.Equal(ColorState.Green, sola.colorState);
    }

    [Fact]
    public void Gravity_PullsAndPushesAMatchingBallOnly_AndARandomHoleDrawsAndTintsItsParticles() {
        Level();
        var pull = Scenes.Hole<GravityPull>("Pull", new Vector3(0, 3, 0), ColorState.Red);
        var push = Scenes.Hole<GravityPush>("Push", new Vector3(0, -3, 0), ColorState.Red);
        var random = Scenes.Hole<WormholeTeleport>("Random", new Vector3(0, 9, 0), ColorState.Random);
        Scenes.Run(0.04f);

        // Puts the ball at rest 0.5 below a hole and returns its vertical speed after 0.1 s; a
        // positive value means toward the hole above.
        float Drift(Wormhole hole, ColorState color) {
            sola.ChangeColor(color);
            sola.transform.position = hole.transform.position - new Vector3(0, 0.5f, 0);
            body.velocity = Vector2.zero;
            Scenes.Run(0.1f);
            return body.velocity.y;
        }
        Assert.Equal(0, Drift(pull, ColorState.Blue));
        // The pull draws the matching red ball up toward it, and the push drives it down away from
        // it. A blue ball beside the red pull does not move.
        Assert.True(Drift(pull, ColorState.Red) > 0);
        Assert.True(Drift(push, ColorState.Red) < 0);

        Assert.InRange(random.colorState, ColorState.Red, ColorState.Violet);
        // The random hole drew a colour from Red to Violet and gave its particles an opaque start
        // colour.
        Assert.Equal(1, random.GetComponentInChildren<ParticleSystem>().startColor.a);
    }

    [Fact]
    public void Goal_SlowsAMatchingBallHeadingIn_RestoresItOnLeaving_ThenDrawsItInAndLoadsTheNextLevel() {
        Level();
        var ball = sola.GetComponentInChildren<ParticleSystem>();
        sola.ChangeColor(ColorState.Blue);
        body.velocity = new Vector2(-12, 0);
        Scenes.Run(0.5f);
        // Heading toward the goal in the matching colour, the ball is slowed to a tenth: −12
        // becomes −1.2.
        AssertNear(-1.2f, 0, body.velocity);
        sola.transform.position = new Vector3(5, 0, 0);
        Host.Frame(Scenes.FrameLength);
        // Moved away from the goal, it gets its −12 back within one frame.
        AssertNear(-12, 0, body.velocity);

        sola.transform.position = new Vector3(-13.6f, 0, 0);
        body.velocity = Vector2.zero;
        Scenes.Run(0.5f);
        // Placed at rest at x −13.6, it is drawn further in within 0.5 s while its particle size
        // shrinks below 1.5.
        Assert.InRange(sola.transform.position.x, -15f, -13.7f);
        Assert.True(ball.startSize < 1.5f);
        Scenes.Run(0.6f);
        // About 1.1 s after the ball is placed, the next level loads with one of Sound0 to Sound7.
        Assert.Equal("Level1_2", Application.loadedLevelName);
        Assert.Matches("^Sound[0-7]$", Sound.played.Last().name);
    }

    [Fact]
    public void FinalGoal_PlaysSound9_ShowsTheFinalMenu_AndThePauseMenuNoLongerOpens() {
        Level();
        var goal = Find<WormholeGoal>("Goal");
        // With NextLevel set to FinalMenu, the goal shows the inactive FinalMenu object and the
        // level name stays Level1_1.
        goal.NextLevel = "FinalMenu";
        goal.FinalMenu = new GameObject("Final");
        goal.FinalMenu.SetActive(false);
        goal.MyPauseMenu = Find<PauseMenu>("PauseMenu");
        sola.ChangeColor(ColorState.Blue);
        sola.transform.position = new Vector3(-14, 0, 0);
        Scenes.Run(1.2f);
        // Within 1.2 s Sound9 has played, and Find sees Final, so it has been activated.
        Assert.Equal("Sound9", Sound.played.Last().name);
        Assert.NotNull(GameObject.Find("Final"));

        Escape();
        Scenes.Run(0.6f);
        // Escape no longer slides the pause panel in; the panel stays at 900.
        Assert.Equal(900, GameObject.Find("Panel").transform.localPosition.y);
        Assert.Equal("Level1_1", Application.loadedLevelName);
    }

    [Fact]
    public void MainMenuBall_TakesTheTargetsColour_FliesIntoTheOpenedHole_WhichLoadsItsScene() {
        Boot("MainMenu");
        var hole = GameObject.Find("Blue");
        var ball = Find<GameController>("Sola");
        // Play gives the ball Blue and enables the collider of the hole named Blue.
        Find<Button>("Play").onClick.Invoke();
        Assert.Equal(ColorState.Blue, ball.colorState);
        Assert.True(hole.GetComponent<CircleCollider2D>().enabled);
        Scenes.Run(0.5f);
        // Within 0.5 s the ball has flown to an x between 8.6 and 10. Within 1 s the level has
        // loaded with one of Sound0 to Sound7.
        Assert.InRange(ball.transform.position.x, 8.6f, 10f);
        Scenes.Run(0.5f);
        Assert.Matches("^Sound[0-7]$", Sound.played.Last().name);
        Assert.Equal("Level1_1", Application.loadedLevelName);
    }

    [Fact]
    public void RateMe_RecordsItAndOpensTheStorePage() {
        Boot("MainMenu");
        Find<SolaMaiMenu>("Sola").RateMe();
        // RateMe saves Rate_Me = 1 and opens a store link.
        Assert.Equal(1, PlayerPrefs.GetInt("Rate_Me"));
        Assert.StartsWith("market://details?id=", Application.openedURL);
    }

    [Fact]
    public void Tutorial_FiresDemoGuidesUntilTheFirstPress_AndChangesItsTextOnPressAndRelease() {
        // The tutorial runs alone, without Boot, with plain objects for the ball, hand, hand
        // position and text.
        var tutorial = new GameObject("Tutorial").AddComponent<Tutorial1>();
        tutorial.sola = new GameObject("Sola");
        tutorial.hand = new GameObject("Hand");
        tutorial.handpos = new GameObject("HandPos");
        tutorial.handpos.transform.position = new Vector3(3, 3, 0);
        tutorial.text = new GameObject("Text");
        var text = tutorial.text.AddComponent<TextMesh>();
        Probe.On(Scenes.Guide().gameObject);
        Scenes.Run(2.1f);
        // By 2.1 s three demo guides have been fired, the third at about (−10, −0.11), and the
        // hand rests at the hand position (3, 3).
        Assert.Equal(3, Probe.copies.Count);
        AssertNear(-10, -0.11f, Probe.copies[2].GetComponent<Rigidbody2D>().velocity);
        AssertNear(3, 3, tutorial.hand.transform.position);

        Press(0, 0);
        // A press switches the text to the Release prompt and moves the hand to (100, 100).
        Assert.StartsWith("Release", text.text);
        AssertNear(100, 100, tutorial.hand.transform.position);
        Scenes.Run(1.5f);
        Release();
        Assert.StartsWith("Get", text.text);
        // Release switches the text again, and no demo guide was fired after the press.
        Assert.Equal(3, Probe.copies.Count);
    }

    [Fact]
    public void ClickOnTheSplash_LeavesAtOnce() {
        Scenes.Camera();
        var logo = new GameObject("Logo");
        logo.AddComponent<CircleCollider2D>().radius = 3;
        logo.AddComponent<Splash>().nextLevel = "Level1_2";
        // The logo's collider of radius 3 covers the press at (1, 1), so the level loads within
        // the single frame Press runs, not after 2 s.
        Press(1, 1);
        Assert.Equal("Level1_2", Application.loadedLevelName);
    }
}

/*
 * Drives gameplay and menu scenes through the Scenes and Engine helpers, advancing time in fixed
 * amounts and checking weapons, pickups, boosters, HUD buttons, race setup and the menu camera at
 * set moments. Most checks bracket a timed effect, asserting once just before its expected end and
 * again just after, so each duration is pinned to a window of a few hundredths of a second. The
 * tests share static scene state, so the assembly attribute runs them one at a time.
 */
using System.Linq;
using RGSK;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Expression-bodied, so each access reads through Scenes again and picks up the objects of
    /// whatever scene the test loaded last.
    /// </summary>
    static UIController hud => Scenes.hud;
    static Rigidbody opponent => Scenes.opponent;
    static RCC_UIController nos => Scenes.mobileButtons.NOSButton;

    public JobTests()
    {
        // xUnit builds a new instance for every test, so this runs before each one and stops a
        // time scale left by an earlier test from carrying over.
        Time.timeScale = 1;
    }

    static void Race(bool freeMode = false)
    {
        Scenes.Gameplay(RaceManager.RaceType.Circuit, freeMode);
    }

    static Transform Effect(string name)
    {
        // Spawned prefabs carry the "(Clone)" suffix; SingleOrDefault yields null when none is
        // left and throws if two exist.
        return Object.FindObjectsOfType<Transform>().SingleOrDefault(t => t.gameObject.name == name + "(Clone)");
    }

    [Fact]
    public void RocketHomesOnTheOpponentThenLiftsAndSpinsIt()
    {
        Race();
        Scenes.player.FireRocket();
        var rocket = Object.FindObjectOfType<WeaponMovementSystem>();
        Engine.Run(0.1f);
        Assert.True(rocket.transform.forward.x > 0);
        Engine.Run(0.5f);
        // Unity's overloaded bool conversion makes a destroyed object test false.
        Assert.False(rocket);
        Assert.True(opponent.velocity.y > 0 && opponent.angularVelocity.magnitude > 0);
        Assert.Null(Effect("RocketHit").parent);
        // The hit effect is left unparented and sits more than one unit below the opponent's
        // position.
        Assert.True(Effect("RocketHit").position.y < opponent.transform.position.y - 1);
        Engine.Run(3);
        Assert.Null(Effect("RocketHit"));
    }

    [Fact]
    public void FreezeWeaponHoldsTheOpponentForJustUnderThreeSeconds()
    {
        Race();
        Scenes.player.FireFreezeWeapon();
        // Steps one frame at a time, capped at 50, so frozenAt is captured at the moment the
        // opponent turns kinematic.
        for (int step = 0; step < 50 && !opponent.isKinematic; step++) Engine.Run(Engine.step);
        Assert.Empty(Object.FindObjectsOfType<WeaponMovementSystem>());
        Vector3 frozenAt = opponent.transform.position;
        // Still frozen at 2.86 seconds but released by 2.90, so the hold ends inside that window.
        Engine.Run(2.86f);
        Assert.True(opponent.isKinematic);
        Assert.Equal(frozenAt, opponent.transform.position);
        Engine.Run(0.04f);
        Assert.False(opponent.isKinematic);
        // Unlike the rocket hit, this effect is parented to the opponent.
        Assert.Equal(opponent.transform, Effect("FreezeHit").parent);
        Engine.Run(0.1f);
        Assert.Null(Effect("FreezeHit"));
    }

    [Fact]
    public void WeaponWithoutOpponentFliesStraightAndIsRemovedAfterFiveSeconds()
    {
        Race();
        Object.Destroy(opponent.gameObject);
        // Destroy is deferred to the end of the frame, so one step lets the opponent disappear
        // before the rocket is fired.
        Engine.Run(Engine.step);
        Scenes.player.FireRocket();
        var rocket = Object.FindObjectOfType<WeaponMovementSystem>();
        Engine.Run(4.9f);
        // After 4.9 seconds x is still 0 to three decimals, and z past 400 means an average above
        // about 82 units per second.
        Assert.Equal(0, rocket.transform.position.x, 3);
        Assert.True(rocket.transform.position.z > 400);
        Engine.Run(0.2f);
        Assert.False(rocket);
    }

    [Fact]
    public void NitrousPressesNosForFourSeconds()
    {
        Race();
        // Waiting 3.1 seconds lets the opening boost, which ends between 2.9 and 3.1 seconds,
        // expire first.
        Engine.Run(3.1f);
        Scenes.player.Nitrous();
        Engine.Run(3.9f);
        Assert.True(nos.pressing);
        Engine.Run(0.2f);
        Assert.False(nos.pressing);
    }

    [Fact]
    public void EachPickupShowsItsButtonAndIsGone()
    {
        Race();
        GameObject[] buttons = { Scenes.dashboard.nitrousButton, Scenes.dashboard.rocketButton, Scenes.dashboard.freezeButton };
        string[] tags = { "NitroTrigger", "RocketTrigger", "FreezeTrigger", "QuestionMarkTrigger" };
        // Pickups are expected one per second in tag order.
        for (int i = 0; i < tags.Length; i++)
        {
            Engine.Run(1);
            Assert.Null(GameObject.FindWithTag(tags[i]));
            // Exactly one button may be active; the question mark pickup at index 3 may show any
            // of the three.
            Assert.Single(buttons, b => b.activeSelf);
            Assert.True(i == 3 || buttons[i].activeSelf);
            // Hiding all buttons makes the next Single check count only the newly collected
            // pickup.
            foreach (GameObject button in buttons) button.SetActive(false);
        }
    }

    [Fact]
    public void DisableInFreeModeHidesOnlyInFreeModeGameplay()
    {
        Race(true);
        // FindObjectOfType skips inactive objects, so null holds whether the component was
        // disabled or destroyed.
        Assert.Null(Object.FindObjectOfType<DisableInFreeMode>());
        Race();
        Assert.NotNull(Object.FindObjectOfType<DisableInFreeMode>());
        Scenes.Menu();
        // Even with isFreeMode set, the component survives a frame in the menu scene.
        new GameObject("References").AddComponent<References>().isFreeMode = true;
        new GameObject("RacePositions").AddComponent<DisableInFreeMode>();
        Engine.Run(Engine.step);
        Assert.NotNull(Object.FindObjectOfType<DisableInFreeMode>());
    }

    [Fact]
    public void MenuToursTheCameraThenFollowsTheSelectionPoint()
    {
        Scenes.Menu();
        Engine.Run(2);
        // Two seconds in, the camera is exactly at the second main menu point with follow off; by
        // eleven seconds follow is on.
        Assert.Equal(Scenes.rider.mainMenuPoint[1].position, Camera.main.transform.position);
        Assert.False(Scenes.rider.follow.enabled);
        Engine.Run(9);
        Assert.True(Scenes.rider.follow.enabled);
        Scenes.Menu();
        Engine.Run(2);
        Scenes.OpenPlayerSelectionMenu();
        Engine.Run(3.5f);
        Assert.Equal(Scenes.rider.playerSelectionMenuPoint, Scenes.rider.follow.target);
        Assert.True(Vector3.Distance(Scenes.rider.mainMenuPoint[2].position, Camera.main.transform.position) > 30);
    }

    [Theory]
    [InlineData(RaceManager.RaceType.Circuit, "Circuit Racing", false)]
    [InlineData(RaceManager.RaceType.Checkpoints, "Checkpoint Racing", true)]
    [InlineData(RaceManager.RaceType.SpeedTrap, "Speed Trap", true)]
    [InlineData(RaceManager.RaceType.Elimination, "Elimination Racing", false)]
    public void RaceSetupActivatesOneLayoutForTheRaceType(RaceManager.RaceType raceType, string sound, bool checkpoints)
    {
        Scenes.Gameplay(raceType, false);
        RacingSetup.RaceData data = Object.FindObjectOfType<RacingSetup>().data;
        // The chosen layout is found by where the race manager's path sits in the setup's path
        // array.
        int chosen = System.Array.IndexOf(data.pathContainer, RaceManager.instance.pathContainer);
        Transform[][] parts = { data.pathContainer, data.spawnpointContainer, data.finishLine, data.startLine, data.cinematicContainer };
        // Each part array must hold exactly two layouts with only the chosen one active; for
        // chosen 1 the expected pattern is false, true.
        Assert.All(parts, layouts => Assert.Equal(new[] { chosen == 0, chosen == 1 }, layouts.Select(t => t.gameObject.activeSelf)));
        Assert.Equal(data.cinematicContainer[chosen], Object.FindObjectOfType<CinematicCamera>().CameraPositionsParent);
        // Only Checkpoints and SpeedTrap receive a checkpoint container.
        Assert.Equal(checkpoints ? data.checkpointContainer[chosen] : null, RaceManager.instance.checkpointContainer);
        // The second child of the chosen checkpoint container is a speed trap checkpoint only in
        // SpeedTrap races.
        Assert.Equal(raceType == RaceManager.RaceType.SpeedTrap, data.checkpointContainer[chosen].GetChild(1).GetComponent<Checkpoint>().checkpointType == Checkpoint.CheckpointType.Speedtrap);
        Assert.Equal(sound, SoundManager.instance.playing);
        Assert.Equal(1, SingeltonBase<AdsManager>.Instance.requests);
    }

    [Fact]
    public void HudShowsTheSavedGems()
    {
        Race();
        // The gem count is read from PlayerPrefs when ShowGemCount runs.
        PlayerPrefs.SetInt(Constants.CURRENCY_TYPE_GEMS, 42);
        hud.ShowGemCount();
        Assert.Equal("42", hud.gemText.text);
    }

    [Fact]
    public void PauseStopsTimeHidesTheHudAndOpensThePauseMenu()
    {
        Race();
        Vector3 position = opponent.transform.position;
        hud.PauseButton();
        Engine.Run(1);
        Assert.False(hud.gameObject.activeSelf);
        Assert.Single(GameObject.FindGameObjectsWithTag("PauseMenu"));
        // An unchanged opponent position after one second shows the simulation halted.
        Assert.Equal(position, opponent.transform.position);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BoosterStopsPlayerOpponentCollisionsForTheRidersTime(bool speed)
    {
        UserPrefs.SelectedPlayer = 1;
        Race();
        Engine.Run(3.1f);
        GameObject icon = speed ? hud.speedBoosterObject : hud.shieldBoosterObject;
        // The other booster is triggered first, so the checks below cover the chosen booster
        // alongside it.
        if (speed) hud.ActivateShieldBooster();
        else hud.ActivateSpeedBooster();
        for (int pickup = 0; pickup < 2; pickup++)
        {
            if (speed) hud.ActivateSpeedBooster();
            else hud.ActivateShieldBooster();
            Engine.Run(3);
        }
        // The checks fall 6.9 and 7.1 seconds after the second pickup, which is 9.9 and 10.1 after
        // the first.
        Engine.Run(3.9f);
        Assert.True(Physics.GetIgnoreLayerCollision(12, 13) && icon.activeSelf);
        // Only the speed booster holds NOS down.
        Assert.Equal(speed, nos.pressing);
        Engine.Run(0.2f);
        Assert.False(Physics.GetIgnoreLayerCollision(12, 13) || icon.activeSelf || nos.pressing);
    }

    [Fact]
    public void OpeningBoostPressesNosForThreeSecondsAndIgnoresARelease()
    {
        Race();
        // A release right at the start must not cut the opening boost short.
        hud.OnBoostButtonUp();
        Engine.Run(2.9f);
        Assert.True(nos.pressing);
        Engine.Run(0.2f);
        Assert.False(nos.pressing);
    }

    [Fact]
    public void BoostButtonDrainsTheBarWhileHeldAndRefillsAfter()
    {
        Race();
        Engine.Run(3.1f);
        hud.OnBoostButtonDown();
        Engine.Run(1);
        // Held for one second the bar reads 0.5; released for one second it refills to 0.6.
        Assert.Equal(0.5f, hud._boosterBar.fillAmount, 2);
        Assert.True(nos.pressing);
        hud.OnBoostButtonUp();
        Assert.False(nos.pressing);
        Engine.Run(1);
        Assert.Equal(0.6f, hud._boosterBar.fillAmount, 2);
        hud.OnBoostButtonDown();
        // At the drain of 0.5 per second seen above, 0.6 empties after 1.2 seconds, before the 1.4
        // checked, which releases NOS.
        Engine.Run(1.4f);
        Assert.False(nos.pressing);
    }

    [Fact]
    public void BrakeButtonPressesAndReleasesTheBrake()
    {
        Race();
        hud.BreakButtonDown();
        Assert.True(Scenes.mobileButtons.brakeButton.pressing);
        hud.BreakButtonUp();
        Assert.False(Scenes.mobileButtons.brakeButton.pressing);
    }

    [Fact]
    public void FreeModeScoreCountsOneASecondFromSevenSeconds()
    {
        Race(true);
        // No points before 6.9 seconds, 1 by 7.1 and 3 by 9.1.
        Engine.Run(6.9f);
        Assert.Equal("0", hud.freeModeScoreText.text);
        Engine.Run(0.2f);
        Assert.Equal("1", hud.freeModeScoreText.text);
        Engine.Run(2);
        Assert.Equal("3", hud.freeModeScoreText.text);
    }

    [Fact]
    public void HomingBodyTurnsTowardTheOpponentAndIsDestroyedOnCollision()
    {
        Race();
        Engine.Run(0.3f);
        // A negative forward x after 0.3 seconds means the body has turned, and it is gone by 2.3
        // seconds.
        Assert.True(Scenes.homingBody.transform.forward.x < 0);
        Engine.Run(2);
        Assert.False(Scenes.homingBody);
    }
}

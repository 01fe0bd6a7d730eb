/*
 * Plays races in a fresh GameScene with key presses, simulated frames and hand-sent collision
 * messages, and checks lanes, speed, braking penalties, damage, rewards, the car library and
 * indicator levels. Play sets the first car prefab's hp before Start, presses the main screen's
 * play button and returns the spawned PlayerCar after one frame. Hit sends OnCollisionEnter with a
 * fixed contact at the car, using a fresh traffic clone unless another collider is given, and Key
 * presses a key and runs one frame per press.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
    private readonly GameScene scene = new GameScene();

    private PlayerCar Play(int hp = 1)
    {
        // hp goes into the prefab before Start, so the car the play button spawns starts with it.
        EngineHost.SetField(scene.library.CarsPrefabs[0], "hp", hp);
        scene.Start();
        GameScene.Click(GameScene.Get<UIButton>(scene.mainScreen, "play"));
        EngineHost.Frame();
        return Object.FindObjectOfType<PlayerCar>();
    }

    private static void Key(KeyCode key, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            EngineHost.PressKey(key);
            EngineHost.Frame();
        }
    }

    private static T New<T>() where T : Component
    {
        // A bare object with the component and a BoxCollider, enough for Hit and trigger messages
        // to find a Collider.
        return new GameObject(typeof(T).Name, typeof(T), typeof(BoxCollider)).GetComponent<T>();
    }

    private static Traffic Hit(PlayerCar car, Component other = null)
    {
        other = other ?? Object.Instantiate(GameScene.Get<Traffic>(TrafficGenerator.instance, "_trafficPrefab"));
        // The collision carries a relative velocity of 15 along z and one contact point offset
        // from the car's position.
        car.gameObject.SendMessage("OnCollisionEnter", new Collision(other.GetComponent<Collider>(), new Vector3(0, 0, 15),
            new ContactPoint(car.transform.position + new Vector3(0.5f, 0, -2), new Vector3(0, 0, 1))));
        return other as Traffic;
    }

    private static void Stop(PlayerCar car)
    {
        var body = car.GetComponent<Rigidbody>();
        // Zeroing both velocities makes the car count as stopped, which the tests use to end a
        // crash.
        body.velocity = body.angularVelocity = Vector3.zero;
    }

    private static Traffic[] Penalties()
    {
        return Object.FindObjectsOfType<Traffic>().Where(t => t.isPenaltyCar).ToArray();
    }

    private static bool Played(SoundEffect effect)
    {
        // Played clip names must match the effect's enum name.
        return EngineHost.PlayedClips.Any(c => c.name == effect.ToString());
    }

    private int Views(string screen)
    {
        // Counts analytics hits whose custom dimension ends with the given screen name.
        return GameScene.Get<GoogleAnalyticsV3>(scene.analytics, "googleAnalytic").hits.Count(h => h.EndsWith("cd=" + screen));
    }

    [Fact]
    public void RaceDrivesTheSelectedCarAcrossLanes()
    {
        var car = Play();
        Assert.Equal(GamePlay.State.PlayingGame, GamePlay.state);
        Assert.Equal("Police", car.name);
        Assert.Equal(2, car.CurrentLaneIndex);
        Assert.Equal(0f, car.transform.position.x);

        // Police starts in lane 2 at x 0; one LeftArrow and 0.5 s bring it to lane 1 at x -3, so
        // lanes are 3 apart.
        Key(KeyCode.LeftArrow);
        EngineHost.Run(0.5f);
        Assert.Equal(1, car.CurrentLaneIndex);
        Assert.Equal(-3f, car.transform.position.x, 3);

        // UpArrow puts the camera into Boost, and 0.5 s later the speed is 240 km/h.
        Key(KeyCode.UpArrow);
        Assert.Equal(PlayerCamera.State.Boost, GamePlay.playerCamera.state);
        EngineHost.Run(0.5f);
        Assert.Equal(240f, car.SpeedInKmH, 0);
        Key(KeyCode.DownArrow);
        Assert.Equal(PlayerCamera.State.Brakes, GamePlay.playerCamera.state);
        Assert.Equal(50f, GameScene.Get<Camera>(GamePlay.playerCamera, "_camera").fieldOfView);
        float z = car.transform.position.z;
        EngineHost.Frame();
        // Dividing km/h by 3.6 gives m/s, and with 0.02 s per frame the car's z must drop by that
        // distance in one frame: at 240 km/h about 1.333.
        Assert.Equal(z - car.SpeedInKmH / 3.6f * 0.02f, car.transform.position.z, 3);
    }

    [Fact]
    public void BrakingThreeTimesSpawnsAPenaltyCarBehind()
    {
        // Three brakes spawn one penalty car in the player's x, more than 20 higher in z, which is
        // behind since the car moves toward lower z, and faster than the player.
        var car = Play();
        Key(KeyCode.DownArrow, 3);
        var penalty = Penalties().Single();
        Assert.Equal(car.transform.position.x, penalty.transform.position.x, 3);
        Assert.True(penalty.transform.position.z > car.transform.position.z + 20);
        Assert.True(penalty.GetComponent<CarController>().Speed * 3.6f > car.SpeedInKmH);
    }

    [Fact]
    public void TrafficHitDamagesThenTheLastHitCrashesAndEndsTheRace()
    {
        // With hp 2 the first hit only damages: the car turns invulnerable, the hit sound plays,
        // the traffic car loses its controller and is thrown up, and one sparks clone appears.
        var car = Play(2);
        var traffic = Hit(car);
        Assert.True(car.IsInvulnerable);
        Assert.True(Played(SoundEffect.PlayerCarHit));
        Assert.False(traffic.GetComponent<CarController>().enabled);
        Assert.True(traffic.GetComponent<Rigidbody>().velocity.y > 0);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "CarSparks(Clone)");
        Assert.Equal(GamePlay.State.PlayingGame, GamePlay.state);

        // 10 s lets the invulnerable time pass; the second hit then crashes the car with a spin of
        // at least 2 and an upward throw, and once it stops the result screen shows and the state
        // returns to InMenu.
        EngineHost.Run(10f);
        Hit(car);
        var body = car.GetComponent<Rigidbody>();
        Assert.Equal(GamePlay.State.PlayingTrafficAccidentEffect, GamePlay.state);
        Assert.True(Mathf.Abs(body.angularVelocity.y) >= 2);
        Assert.True(body.velocity.y > 0);
        Assert.True(Played(SoundEffect.PlayerCarCrash));

        Stop(car);
        EngineHost.Frame();
        Assert.True(scene.resultScreen.gameObject.activeSelf);
        Assert.Equal(GamePlay.State.InMenu, GamePlay.state);
    }

    [Fact]
    public void OpponentsAndGoldGiveDonuts()
    {
        var car = Play();
        var flasher = GameScene.Get<AudioSource>(scene.sound, "_flasherSource");
        // The flasher sound plays while an opponent exists; hitting it destroys it, stops the
        // flasher, gives 10 donuts and 1 point, and a gold trigger adds 1 more donut.
        var opponent = New<Opponent>();
        Assert.True(flasher.isPlaying);
        Hit(car, opponent);
        Assert.False(opponent);
        Assert.False(flasher.isPlaying);
        Assert.Equal(10, PlayerProfile.instance.donuts);
        Assert.Equal(1, GamePlay.score);

        var gold = New<Collectible>();
        car.gameObject.SendMessage("OnTriggerEnter", gold.GetComponent<Collider>());
        Assert.False(gold);
        Assert.Equal(11, PlayerProfile.instance.donuts);
    }

    [Fact]
    public void LibraryKeepsDisplayCopiesAndCreatesCars()
    {
        scene.Start();
        var library = scene.library;
        // Library.Cars holds display copies without physics or controller components; with the
        // prefabs' own values, Interceptor rates rarity 6 and speed 3.
        var display = library.Cars[1];
        Assert.Equal("Interceptor", display.name);
        Assert.Null(display.GetComponent<PlayerCar>());
        Assert.Null(display.GetComponent<CarController>());
        Assert.Null(display.GetComponent<Rigidbody>());
        Assert.Null(display.GetComponent<BoxCollider>());
        Assert.Equal(6, library.GetIndicatorValues("Interceptor").rarity);
        Assert.Equal(3, library.GetIndicatorValues("Interceptor").speed);

        // With two flags only the middle of three children is shown; false as third argument shows
        // all of them, and SetVisibleCarList(false) hides them all.
        library.SetVisibleCar(display, true);
        Assert.Equal(new[] { false, true, false }, display.transform.Cast<Transform>().Select(t => t.gameObject.activeSelf));
        library.SetVisibleCar(display, true, false);
        Assert.True(display.transform.Cast<Transform>().All(t => t.gameObject.activeSelf));
        library.SetVisibleCarList(false);
        Assert.All(display.transform.Cast<Transform>(), t => Assert.False(t.gameObject.activeSelf));

        Assert.Equal("Interceptor", library.GetTitle("Interceptor"));
        // CreateCar places the car at the origin and returns null for a name not in the library.
        var car = library.CreateCar("Interceptor");
        Assert.Equal(Vector3.zero, car.transform.position);
        Assert.Null(library.CreateCar("Truck"));
    }

    [Theory]
    [InlineData(KeyCode.LeftArrow, KeyCode.RightArrow, 0)]
    [InlineData(KeyCode.RightArrow, KeyCode.LeftArrow, 4)]
    public void LanesStopAtTheEdgeAndRunAtMostTwoAhead(KeyCode key, KeyCode back, int edge)
    {
        var controller = Play().GetComponent<CarController>();
        Key(key, 2);
        EngineHost.Run(1f);
        Key(key);
        Assert.Equal(edge, controller.ClosestLane);
        Assert.Equal(edge, controller.DesiredLane);
        Key(back, 3);
        Assert.Equal(2, controller.DesiredLane);
    }

    [Fact]
    public void BrakesCountOnlyWithinTheTimeout()
    {
        Play();
        // 2.1 s is beyond the brake window, so the first two brakes expire and four presses spawn
        // nothing; the fifth makes three inside the window.
        Key(KeyCode.DownArrow, 2);
        EngineHost.Run(2.1f);
        Key(KeyCode.DownArrow, 2);
        Assert.Empty(Penalties());
        Key(KeyCode.DownArrow);
        Assert.Single(Penalties());
    }

    [Fact]
    public void WhileInvulnerableHitsDoNoDamageAndBrakesNoPenalty()
    {
        // With hp 2, the second hit falls in the invulnerable time and doesn't crash the car, and
        // three brakes then spawn no penalty.
        var car = Play(2);
        Hit(car);
        Hit(car);
        Key(KeyCode.DownArrow, 3);
        Assert.Empty(Penalties());
        Assert.Equal(GamePlay.State.PlayingGame, GamePlay.state);
    }

    [Fact]
    public void RaceEndsOnceAndKeepsTheTopScore()
    {
        var car = Play();
        // The opponent gives score 1 and, with hp 1, the traffic hit crashes the car; 1 s after
        // the car is put at y -2 the best screen shows, counted once in analytics, and the top
        // score is 1.
        Hit(car, New<Opponent>());
        Hit(car);
        car.transform.position = new Vector3(0, -2, 0);
        EngineHost.Run(1f);
        Assert.True(scene.bestScreen.gameObject.activeSelf);
        Assert.Equal(1, Views("BestScreen"));
        Assert.Equal(1, PlayerProfile.instance.TopScore);

        // The second race scores 0, so its end shows the result screen once, isn't a best result
        // and keeps the top score at 1.
        scene.gamePlay.Restart();
        scene.gamePlay.StartGame();
        EngineHost.Frame();
        car = Object.FindObjectOfType<PlayerCar>();
        Hit(car);
        Stop(car);
        EngineHost.Run(1f);
        Assert.Equal(1, Views("ResultScreen"));
        Assert.False(GamePlay.isBestResult);
        Assert.Equal(1, PlayerProfile.instance.TopScore);
    }

    [Fact]
    public void IndicatorLevelsAtTheirBounds()
    {
        var police = scene.library.CarsPrefabs[0];
        var interceptor = scene.library.CarsPrefabs[1];
        // Prefab values are set before Start so the library rates the changed cars. Police's 650
        // km/h rates speed 8 while Interceptor's 651 rates 9, and the other values give the
        // agility, rarity and vitality levels listed below.
        EngineHost.SetField(police, "speedInKmH", 650f);
        EngineHost.SetField(police, "timeToLaneSwitch", 1.7f);
        EngineHost.SetField(police, "carClass", 4);
        EngineHost.SetField(interceptor, "speedInKmH", 651f);
        EngineHost.SetField(interceptor, "timeToLaneSwitch", 0.09f);
        EngineHost.SetField(interceptor, "carClass", 2);
        EngineHost.SetField(interceptor, "hp", 3);
        scene.Start();
        var p = scene.library.GetIndicatorValues("Police");
        var i = scene.library.GetIndicatorValues("Interceptor");
        Assert.Equal(new[] { 8, 1, 9, 1 }, new[] { p.speed, p.agility, p.rarity, p.vitality });
        Assert.Equal(new[] { 9, 9, 3, 3 }, new[] { i.speed, i.agility, i.rarity, i.vitality });
    }
}

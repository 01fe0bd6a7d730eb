using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine's part: builds the scene, then plays one round by frames, clicks and keys.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var scene = new GameScene();
        scene.Start();
        Console.WriteLine("Selected car: " + PlayerProfile.instance.SelectedCar);

        ScreenController.instance.SelectScreen<CarSelectScreen>();
        EngineHost.Frame();
        Console.WriteLine("Car select shows " + GameScene.Get<UILabel>(scene.carSelectScreen, "_carNameTxt").text
            + ", unlocked " + GameScene.Get<UILabel>(scene.carSelectScreen, "_currentCarIndexTxt").text);
        GameScene.Click(GameScene.Get<UIButton>(scene.carSelectScreen, "_selectCarButton"));
        EngineHost.Frame();

        GameScene.Click(GameScene.Get<UIButton>(scene.mainScreen, "play"));
        Console.WriteLine("Race state: " + GamePlay.state);
        var car = Object.FindObjectOfType<PlayerCar>();
        EngineHost.Run(1f);
        Press(KeyCode.LeftArrow);
        EngineHost.Run(0.5f);
        Console.WriteLine("Lane " + car.CurrentLaneIndex + " at " + car.transform.position);
        Press(KeyCode.UpArrow);
        Console.WriteLine("Boost, camera " + GamePlay.playerCamera.state);
        EngineHost.Run(0.5f);
        Console.WriteLine("Speed " + car.SpeedInKmH.ToString("F0") + " km/h");

        var opponent = new GameObject("Opponent", typeof(Opponent), typeof(BoxCollider));
        Console.WriteLine("Opponent appears, siren " + car.siren);
        car.gameObject.SendMessage("OnCollisionEnter", new Collision(opponent.GetComponent<BoxCollider>(), Vector3.zero));
        Console.WriteLine("Opponent caught: score " + GamePlay.score + ", donuts " + PlayerProfile.instance.donuts + ", siren " + car.siren);

        var traffic = Object.Instantiate(GameScene.Get<Traffic>(TrafficGenerator.instance, "_trafficPrefab"));
        traffic.transform.position = car.transform.position + new Vector3(0, 0, -3);
        car.gameObject.SendMessage("OnCollisionEnter", new Collision(traffic.GetComponent<BoxCollider>(), new Vector3(0, 0, 15),
            new ContactPoint(car.transform.position + new Vector3(0.5f, 0, -2), new Vector3(0, 0, 1))));
        Console.WriteLine("Crash, race state: " + GamePlay.state);
        car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        car.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        EngineHost.Frame();

        Console.WriteLine("Score " + GamePlay.score + ", best result: " + GamePlay.isBestResult + ", best screen: " + scene.bestScreen.gameObject.activeSelf);
        GameScene.Click(GameScene.Get<UIButton>(scene.bestScreen, "next"));
        Console.WriteLine("Result screen: " + scene.resultScreen.gameObject.activeSelf + ", score " + GameScene.Get<UILabel>(scene.resultScreen, "scoreTxt").text
            + ", top score " + GameScene.Get<UILabel>(GameScene.Get<FormatLabel>(scene.resultScreen, "topScoreTxt"), "_label").text);
    }

    private static void Press(KeyCode key)
    {
        EngineHost.PressKey(key);
        EngineHost.Frame();
    }
}

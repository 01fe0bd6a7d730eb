/*
 * Tests the game's services through a GameScene: analytics hits for events, screens and focus
 * sessions, return reminders scheduled and cancelled in the notifications Manager, scene tile
 * measurement, and shared shader property ids. Each test starts the scene, sends Unity messages or
 * makes static calls, then inspects recorded hits or pending notifications.
 */
using UnityEngine;
using UTNotifications;
using Xunit;

public class ServicesTests
{
    /// <summary>
    /// xUnit creates a new class instance for each test, so every test gets its own scene.
    /// </summary>
    private readonly GameScene scene = new GameScene();

    /// <summary>
    /// Minimal reminder whose Check pushes with 60; id exposes the protected Id so tests can find
    /// its pending notification.
    /// </summary>
    private class ReturnReminder : INotification
    {
        protected override void Check()
        {
            Push(60);
        }

        public int id { get { return Id; } }
    }

    [Fact]
    public void EventsAndScreensReachTheProvidersOwnAnalytics()
    {
        scene.Start();
        var analytics = GameScene.Get<GoogleAnalyticsV3>(scene.analytics, "googleAnalytic");

        StatisticsManager.LogEvent(StatisticsAction.BuyCar, StatisticsCategory.Payment, "Police", 5);
        StatisticsManager.LogScreen("Garage");

        Assert.Equal(new[] { "t=event&ec=Payment&ea=BuyCar&el=Police&ev=5", "t=screenview&cd=Garage" }, analytics.hits);
        // Only the live instance records hits; the prefab's component must stay empty.
        Assert.Empty(GameScene.Get<GoogleAnalyticsV3>(scene.analytics, "googleAnalyticPrefab").hits);
    }

    [Fact]
    public void FocusStartsAndStopsTheAnalyticsSession()
    {
        scene.Start();
        var analytics = GameScene.Get<GoogleAnalyticsV3>(scene.analytics, "googleAnalytic");

        // Gaining focus must open the session before losing focus closes it.
        scene.analytics.gameObject.SendMessage("OnApplicationFocus", true);
        scene.analytics.gameObject.SendMessage("OnApplicationFocus", false);

        Assert.Equal(new[] { "sc=start", "sc=end" }, analytics.hits);
    }

    [Fact]
    public void LeavingSchedulesTheReminderAndComingBackCancelsIt()
    {
        var reminder = scene.Add<ReturnReminder>("Reminder", null, "title", "Chase", "text", "Come back", "daysBeforeNotification", 1.5f);
        scene.Start();

        reminder.gameObject.SendMessage("OnApplicationFocus", false);
        var notification = Manager.Instance.pending[reminder.id];
        // Expected delay is the 60 from Push plus 1.5 days in seconds: 1.5 × 86400 = 129600.
        Assert.Equal(60 + 129600, notification.triggerInSeconds);
        Assert.Equal(0, notification.intervalSeconds);
        Assert.Equal("Come back", notification.text);

        reminder.gameObject.SendMessage("OnApplicationFocus", true);
        Assert.Empty(Manager.Instance.pending);
    }

    [Fact]
    public void RepeatingReminderKeepsOneNotificationWithTheProductName()
    {
        // No title is configured, so the title is expected to be the product name.
        var reminder = scene.Add<ReturnReminder>("Reminder", null, "daysIntervalRepeat", 1f);
        scene.Start();

        reminder.gameObject.SendMessage("OnApplicationFocus", false);
        // Losing focus twice must still leave exactly one pending notification.
        reminder.gameObject.SendMessage("OnApplicationFocus", false);

        var notification = Assert.Single(Manager.Instance.pending).Value;
        // A one-day repeat interval gives 86400 seconds.
        Assert.Equal(86400, notification.intervalSeconds);
        Assert.Equal(Application.productName, notification.title);
    }

    [Fact]
    public void SceneTileMeasuresTheLeftMeshBeforeMakingBothAlwaysVisible()
    {
        var left = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(4, 1, 20)) };
        var right = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(6, 1, 30)) };
        var tile = ScriptableObject.CreateInstance<StaticSceneTile>();

        tile.Init(left, right, new Material[0]);
        // Length and width come from the left mesh's original z and x sizes, read before Init
        // enlarges both bounds to 10000 on every axis.
        Assert.Equal(20f, tile.length);
        Assert.Equal(4f, tile.width);
        Assert.Equal(new Vector3(10000, 10000, 10000), left.bounds.size);
        Assert.Equal(new Vector3(10000, 10000, 10000), right.bounds.size);

        // A null right mesh is accepted, and length follows the new left mesh.
        tile.Init(new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(2, 1, 8)) }, null, new Material[0]);
        Assert.Equal(8f, tile.length);
    }

    [Fact]
    public void ShaderIdsAreSharedAndMatchTheEngines()
    {
        // inst is one shared instance whose ids equal Shader.PropertyToID results.
        Assert.Same(Snid.inst, Snid.inst);
        Assert.Equal(Shader.PropertyToID("_MainTex"), Snid.inst.MainTex);
        Assert.Equal(Shader.PropertyToID("global_PlanarReflectionTex"), Snid.inst.gPlanarReflectionTex);
        Assert.NotEqual(Snid.inst.MainTex, Snid.inst.Color);
    }
}

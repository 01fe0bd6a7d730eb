/// <summary>
/// Only MainAndRestart acts: it restarts gameplay, then shows MainScreen with the history cleared.
/// </summary>
public static class ScreenButton
{
    public static void SetScreen(ScreenType screenType)
    {
        if (screenType == ScreenType.MainAndRestart)
        {
            GamePlay.instance.Restart();
            ScreenController.instance.SelectScreen<MainScreen>(true);
        }
    }
}

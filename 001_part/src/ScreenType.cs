public enum ScreenType
{
    MainAndRestart,
}

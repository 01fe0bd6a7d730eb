using Facebook.Unity;

public static class FacebookHelper
{
    public static void AppEvent(string name)
    {
        FB.LogAppEvent(name);
    }
}

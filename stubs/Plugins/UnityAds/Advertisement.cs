// Stand-in for the Unity Ads service: a shown video ends with the result the host sets (Finished by default).
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static ShowResult result = ShowResult.Finished;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Advertisement " + placementId + ": " + result);
            options.resultCallback(result);
        }
    }
}

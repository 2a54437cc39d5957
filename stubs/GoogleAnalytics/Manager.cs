// Stand-in for the Google Analytics plug-in (SA.Analytics.Google): nothing is tracked or sent. Not the real library.
namespace SA.Analytics.Google
{
    public static class Manager
    {
        public static void StartTracking()
        {
        }
    }
}

// Stand-in for the engine's ads service (UnityEngine.Advertisements): the ad is always ready and
// answers on the next frame with the result set here, Finished unless a test sets another.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        internal static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions options)
        {
            var answer = result;
            Debug.Log("Ad shown: " + placementId);
            Engine.nextFrame += () => options.resultCallback?.Invoke(answer);
        }
    }
}

using UnityEngine;

namespace IceEngine.Utils
{
    // Loads a level in the background; async is the running load (its progress goes from 0 to 1).
    public static class AsyncUtil
    {
        public static AsyncOperation async;

        public static void AsyncLoadLevel(string level)
        {
            // Set at once: the caller reads async.progress from its next Update.
            async = Application.LoadLevelAsync(level);
        }
    }
}

using System.Collections;
using UnityEngine;
using IceEngine.Core;

namespace IceEngine.Utils
{
    // Loads a level in the background on IceEngine's behaviour; async is the running load (its progress goes from 0 to 1).
    public static class AsyncUtil
    {
        public static AsyncOperation async;

        public static void AsyncLoadLevel(string level)
        {
            IceEngineCore.Behaviour.StartCoroutine(Load(level));
        }

        static IEnumerator Load(string level)
        {
            async = Application.LoadLevelAsync(level);
            yield return async;
        }
    }
}

using UnityEngine;

namespace IceEngine.Core
{
    // Keeps the behaviour that IceEngine's coroutines run on.
    public static class IceEngineCore
    {
        public static MonoBehaviour Behaviour { get; private set; }

        public static void InitBehaviour(MonoBehaviour behaviour)
        {
            Behaviour = behaviour;
        }
    }
}

// Unity stand-in (not the engine): the event system answers whether a pointer is over the UI,
// as the host says (false unless it says so).
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        internal static bool pointerOverUI;

        public static EventSystem current { get; private set; }

        void OnEnable() { current = this; }

        public bool IsPointerOverGameObject(int pointerId) { return pointerOverUI; }
    }
}

// Stand-in for the Unity engine's UI and events, not the engine: only the members that the game's
// scripts call.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Listeners, called in turn by Invoke.</summary>
    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;

        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public readonly Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

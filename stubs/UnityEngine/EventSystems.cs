// Stand-in for Unity's UnityEngine.EventSystems: the pointer handler interfaces, PointerEventData and
// EventSystem.current (the enabled EventSystem) with its selected object. Host.Click/Enter/Exit dispatch.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public abstract class AbstractEventData { }
    public class BaseEventData : AbstractEventData { }

    /// <summary>
    /// This stub is made with no EventSystem and holds only the button, while Unity's
    /// PointerEventData needs an EventSystem in its constructor and also carries position and click
    /// count.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public InputButton button { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; set; }
        void OnEnable() => current = this;
        void OnDisable() { if (current == this) current = null; }
    }
}

// Stand-in for the Unity engine's UI and event-system components: plain values, nothing drawn.
namespace UnityEngine.UI
{
    /// <summary>
    /// Plain fields for UI components; only ScrollRect acts, clamping the scroll position to
    /// between 0 and 1.
    /// </summary>
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public struct ColorBlock
    {
        public Color disabledColor;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors;
    }

    public class Button : Selectable { }

    public class ScrollRect : Behaviour
    {
        float vertical = 1;
        public float verticalNormalizedPosition { get { return vertical; } set { vertical = System.Math.Clamp(value, 0, 1); } }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }

    public class StandaloneInputModule : Behaviour { }

    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

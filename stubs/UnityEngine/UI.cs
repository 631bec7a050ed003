// Stand-in for Unity's UnityEngine.UI package: Graphic, Image, Text, Selectable, Button, Slider,
// Outline, GridLayoutGroup, InputField. They keep their values; nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Each component keeps whatever is assigned to it, starting from a white colour, full fill,
    /// 14-point text and interactable selectables.
    /// </summary>
    public class Graphic : UIBehaviour
    {
        Color c = Color.white;
        public virtual Color color { get => c; set => c = value; }
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class Text : MaskableGraphic
    {
        string s = "";
        public virtual string text { get => s; set => s = value; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
    }

    // Keyboard neighbours are the selectOn* fields, null when unset.
    public class Selectable : UIBehaviour
    {
        public Selectable selectOnLeft, selectOnRight, selectOnUp, selectOnDown;
        Image targetImage;
        public bool interactable { get; set; } = true;
        public Image image { get => targetImage ? targetImage : GetComponent<Image>(); set => targetImage = value; }
        public virtual Selectable FindSelectableOnLeft() => selectOnLeft;
        public virtual Selectable FindSelectableOnRight() => selectOnRight;
        public virtual Selectable FindSelectableOnUp() => selectOnUp;
        public virtual Selectable FindSelectableOnDown() => selectOnDown;
    }

    // Host.Click runs onClick when the button is interactable.
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float v;
        /// <summary>
        /// The value is stored as given, unlike Unity, which clamps it to the slider's minimum and
        /// maximum and fires onValueChanged.
        /// </summary>
        public virtual float value { get => v; set => v = value; }
    }

    public class Outline : UIBehaviour { }
    public class GridLayoutGroup : UIBehaviour { }
    public class InputField : Selectable { }
}

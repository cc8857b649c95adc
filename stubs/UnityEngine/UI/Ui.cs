// Stand-in for UnityEngine.UI (the engine is not rebuilt here): graphics, buttons, toggles, sliders and layout groups as plain state.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public float fillAmount { get; set; } = 1;

        public bool preserveAspect { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();

        public bool interactable { get; set; } = true;

        public Graphic targetGraphic { get; set; }
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn { get; set; }
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// Any float is stored as given, unlike Unity, which clamps value to the slider's range and
        /// raises onValueChanged.
        /// </summary>
        public float value { get; set; }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public int constraintCount { get; set; } = 2;

        public Vector2 cellSize { get; set; } = new Vector2(100, 100);

        public Vector2 spacing { get; set; }

        public TextAnchor childAlignment { get; set; }
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
        public float spacing { get; set; }
    }
}

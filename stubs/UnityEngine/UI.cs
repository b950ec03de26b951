// Stand-in for the Unity engine: UnityEngine.UI components (they hold what is set on them; nothing is drawn), plus the SceneManagement and EventSystems namespaces.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite;
        public Type type;
        public FillMethod fillMethod = FillMethod.Radial360;
        public int fillOrigin;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        Image targetImage;
        /// <summary>The Image on its GameObject unless one was set.</summary>
        public Image image { get => targetImage != null ? targetImage : GetComponent<Image>(); set => targetImage = value; }
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        /// <summary>
        /// Setting it fires no change event, unlike Unity's Toggle.
        /// </summary>
        public bool isOn;
    }

    public class LayoutElement : MonoBehaviour
    {
        public float minWidth = -1, minHeight = -1, preferredWidth = -1, preferredHeight = -1, flexibleWidth = -1, flexibleHeight = -1;
    }

    /// <summary>
    /// Empty: finds no graphic under a pointer, unlike Unity's, which does so for the event system.
    /// </summary>
    public class GraphicRaycaster : Behaviour { }
}

namespace UnityEngine.SceneManagement { internal static class SceneManagementNamespace { } }
namespace UnityEngine.EventSystems { internal static class EventSystemsNamespace { } }

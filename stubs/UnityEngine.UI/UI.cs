// Unity stand-in (not the engine): the UnityEngine.UI components the scripts use, as plain state.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = new Color(1, 1, 1, 1);

        public Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = string.Empty;
        [SerializeField] int m_FontSize = 14;

        public string text { get { return m_Text; } set { m_Text = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = value; } }
    }

    public class Slider : MonoBehaviour
    {
        [SerializeField] float m_Value;

        public float value { get { return m_Value; } set { m_Value = value; } }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

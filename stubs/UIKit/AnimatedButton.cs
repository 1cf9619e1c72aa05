// Stand-ins for the UI kit's button scripts: the host presses a button by calling the handler it
// is wired to; a held press of AnimatedButtonPressing is released by OnPointerUpAlter.
using UnityEngine;
using UnityEngine.UI;

public class AnimatedButton : MonoBehaviour { }

public class AnimatedButtonPressing : MonoBehaviour
{
    internal bool pressed;

    public void OnPointerUpAlter() { pressed = false; }
}

public class ColorSwapper : MonoBehaviour
{
    public bool m_swapped;
    public Image m_image;
    public Color enabledColor;
    public Color disabledColor;
}

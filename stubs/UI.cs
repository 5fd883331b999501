// Stand-in for the Unity engine: the UI components the game's scripts use.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        float fromAlpha = 1f, toAlpha = 1f, fadeStart, fadeDuration;

        /// <summary>
        /// The alpha of the cross fade, at the current time.
        /// </summary>
        public float alpha
        {
            get { return fadeDuration <= 0f ? toAlpha : Mathf.Lerp(fromAlpha, toAlpha, (Time.time - fadeStart) / fadeDuration); }
        }

        /// <summary>
        /// ignoreTimeScale is ignored in this stub, which has no time scale; Unity fades on
        /// unscaled time when it is true.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fromAlpha = this.alpha;
            toAlpha = alpha;
            fadeStart = Time.time;
            fadeDuration = duration;
        }
    }

    public class Image : Graphic
    {
    }

    public class RawImage : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
    }

    public class Selectable : MonoBehaviour
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap
        }

        public Transition transition = Transition.ColorTint;
        public ColorBlock colors;
    }

    public class Button : Selectable
    {
    }

    public class Slider : Selectable
    {
        public float value;
    }
}

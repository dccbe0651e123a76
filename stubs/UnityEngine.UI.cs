// Stand-in for the engine's UI (UnityEngine.UI): the values that the game sets and the host shows.
// Nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        /// The renderer's alpha: CrossFadeAlpha sets it to the target at once, so that it can be read.
        public float alpha = 1;

        public void CrossFadeAlpha (float alpha, float duration, bool ignoreTimeScale) => this.alpha = alpha;
    }
}

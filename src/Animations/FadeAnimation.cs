/*
 * Fades a visual element in or out from a trigger. When Target is "Hide", opacity goes from 1 to
 * 0; for any other value it goes from 0 to 1.
 */
using Xamarin.Forms;

namespace HPLCGuide.Animations
{
    public class FadeAnimation : TriggerAction<VisualElement>
    {
        public string Target { get; set; }

        protected override void Invoke(VisualElement visual)
        {
            var isHiding = Target == "Hide";
            double start = isHiding ? 1 : 0;
            double end = isHiding ? 0 : 1;

            // A fade-in sets the element visible first so the fade can be seen. A fade-out clears
            // IsVisible only in the finished callback.
            if (!isHiding) {
                visual.IsVisible = true;
            }
            visual.Animate("fade", d => { visual.Opacity = d; }, start, end, easing: Easing.SinInOut, finished: (d, f) => {
                visual.IsVisible = !isHiding;

            });

        }
    }
}

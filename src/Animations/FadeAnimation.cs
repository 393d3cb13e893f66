using Xamarin.Forms;

namespace HPLCGuide.Animations
{
    /// <summary>
    /// Fades the element in or out; Target "Hide" fades 1 to 0, any other value fades 0 to 1.
    /// </summary>
    public class FadeAnimation : TriggerAction<VisualElement>
    {
        public string Target { get; set; }

        protected override void Invoke(VisualElement visual)
        {
            var isUp = Target == "Hide";
            var start = isUp ? (double)1 : 0;
            var end = isUp ? (double)0 : 1;

            // Made visible before fading in, otherwise the opacity change would not be seen.
            if (!isUp) {
                visual.IsVisible = true;
            }
            // Visibility is set only after the animation ends, so a hidden element stays hidden
            // once its opacity reaches 0.
            visual.Animate("fade", d => { visual.Opacity = d; }, start, end, easing: Easing.SinInOut, finished: (d, f) => {
                visual.IsVisible = !isUp;

            });

        }
    }
}

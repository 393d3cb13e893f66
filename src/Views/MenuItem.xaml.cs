/*
 * A menu row that, when tapped, flashes its background from transparent to grey and back, and runs
 * the command of the Xamarin.Forms menu item it is bound to.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HPLCGuide.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuItem : ContentView
    {
        public MenuItem()
        {
            InitializeComponent();
        }

        private void AnimateTapped(object sender, EventArgs e)
        {
        	// Interpolates each channel linearly: delta 0 gives fromColor and 1 gives toColor.
        	// Alpha rises from 0 to 1, so at delta 0.5 it is 0.5.
        	Func<Color, Color, double, Color> fadeColor = (fromColor, toColor, delta) => {
        		return Color.FromRgba(
        			fromColor.R + (delta * (toColor.R - fromColor.R)),
        			fromColor.G + (delta * (toColor.G - fromColor.G)),
        			fromColor.B + (delta * (toColor.B - fromColor.B)),
        			fromColor.A + (delta * (toColor.A - fromColor.A)));
        	};
        
        	var startColor = Color.Transparent;
        	var endColor = Color.FromHex("d4d3d4");
        	
        	this.Animate(
        		"Highlight", 
        		delta => this.BackgroundColor = fadeColor(startColor, endColor, delta),
        		16, 
        		250, 
        		Easing.SinOut, 
        		(up, canceled) => {
        			// Runs when the highlight ends, whether or not it was canceled, and fades back
        			// in 16 ms steps over 250 ms.
        			this.Animate(
        				"HighlightReset",
        				delta => this.BackgroundColor = fadeColor(endColor, startColor, delta),
        				16, 
        				250,
        				Easing.SinOut);
        		});
        		
        	// Fully qualified because this class is itself named MenuItem. The command runs
        	// immediately, without waiting for the animation.
        	var item = this.BindingContext as Xamarin.Forms.MenuItem;
        	
        	if (item.Command.CanExecute(item.CommandParameter)) {
        		item.Command.Execute(item.CommandParameter);
        	}
        }
    }
}

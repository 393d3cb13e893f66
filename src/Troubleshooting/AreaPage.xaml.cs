/*
 * Shows the list of troubleshooting areas and opens the symptom page for the area the user taps.
 * The public constructor wraps the supplied areas in a view model that becomes the binding
 * context. The parameterless constructor builds a single sample area instead.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HPLCGuide.Troubleshooting
{
	public class AreaPageViewModel
    {
        public IEnumerable<Area> Areas { get; set; }
    }

    public partial class AreaPage : ContentPage
    {
    	/// <summary>
    	/// Obsolete with error set to true, so any code that calls this constructor fails to
    	/// compile.
    	/// </summary>
    	[Obsolete("For the previewer only", true)]
        public AreaPage()
        {
            InitializeComponent();
            
            this.Title = "Select topic";
            		
            var vm = new AreaPageViewModel {
                Areas = new Area[]
                {
                    new Area { Title = "Peak" }
                }
            };
            
            this.BindingContext = vm;
        }

        public AreaPage(IEnumerable<Area> areas)
        {
            InitializeComponent();
            
            this.Title = "Select topic";
            		
            var vm = new AreaPageViewModel {
                Areas = areas,
            };
            
            this.BindingContext = vm;
        }

        async void OnAreaTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }

            var area = e.Item as Area;

            // The selection is cleared only after the push completes, so no row is left
            // highlighted when the user navigates back.
            await Navigation.PushAsync(new SymptomPage(area));

            (sender as ListView).SelectedItem = null;
        }
    }
}

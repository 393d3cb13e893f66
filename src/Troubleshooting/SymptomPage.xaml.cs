/*
 * Lists the symptoms of one area under a breadcrumb and opens the solution page for the symptom
 * the user taps. The area passed to the constructor is stored in a field because the solution page
 * needs both the area and the symptom.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HPLCGuide.Troubleshooting
{
	public class SymptomPageViewModel
    {
        public IEnumerable<Symptom> Symptoms { get; set; }
        public string Breadcrumb { get; set; }
    }

    public partial class SymptomPage : ContentPage
    {
    	Area area;
    
    	[Obsolete("For the previewer only", true)]
        public SymptomPage()
        {
            InitializeComponent();
            
            this.Title = "Peak";
            
            var vm = new SymptomPageViewModel {
                Breadcrumb = "Select topic › Peak › Select symptom",
                Symptoms = new Symptom[]
                {
                    new Symptom { Title = "No Peaks" }
                }
            };
            
            this.BindingContext = vm;
        }

        public SymptomPage(Area area)
        {
        	this.area = area;
            InitializeComponent();
            
            this.Title = area.Title;
            
            // For area "Peak" the breadcrumb reads "Select topic › Peak › Select symptom". The
            // list binds directly to the area's own symptom collection.
            var vm = new SymptomPageViewModel {
                Breadcrumb = string.Format ("Select topic › {0} › Select symptom", area.Title),
                Symptoms = area.Symptoms,
            };
            
            this.BindingContext = vm;
        }

        async void OnSymptomTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }

            var symptom = e.Item as Symptom;

            // Passes the stored area together with the tapped symptom. The selection is reset
            // after the push completes.
            await Navigation.PushAsync(new SolutionPage(area, symptom));

            (sender as ListView).SelectedItem = null;
        }
    }
}

/*
 * Launches with HPLCGuidePage wrapped in a NavigationPage, giving the pages it pushes a back
 * stack, and loads the marketing post through MarketingHelper on start.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using HPLCGuide.Marketing;

namespace HPLCGuide
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new NavigationPage(new HPLCGuidePage());
        }

		protected override async void OnStart()
		{
			await MarketingHelper.LoadPost();
		}

		protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}

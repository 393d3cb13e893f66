/*
 * Serves as the home page of the guide: it builds the menu and social-link commands into an
 * HPLCGuideViewModel and binds it. Each appearance refreshes the optional marketing entry from
 * MarketingHelper and subscribes to its download message so a post that arrives later still shows.
 * Leaving the page saves whether that entry was collapsed into Application.Current.Properties and
 * removes the subscription. Most menu taps open an external URI, troubleshooting loads area data
 * from an embedded JSON resource and pushes an AreaPage, and recommending hands an HTML and a
 * plain-text email to the platform ISendEmail service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using HPLCGuide.Marketing;
using HPLCGuide.Troubleshooting;

namespace HPLCGuide
{
    public partial class HPLCGuidePage : ContentPage
    {
        Uri ProductsUrl = new Uri("https://www.labvendor.example/products/liquid-chromatography.html");
        Uri BlogUrl = new Uri("http://blog.labvendor.example/");
        Uri ExploreVanquishUrl = new Uri("http://info.labvendor.example/vanquish-demo?page=virtual-demo");
        Uri CalculatorUrl = new Uri("http://calculator.labvendor.example/uhplc/calculator.html");
        Uri ContactUrl = new Uri("https://www.labvendor.example/forms/hplc-contact-request.html");

        /// <summary>
        /// One view model lives for the page's lifetime; menu items and commands are set once in
        /// the constructor, and marketing fields are set on each appearance.
        /// </summary>
        readonly HPLCGuideViewModel viewModel = new HPLCGuideViewModel();

        public HPLCGuidePage()
        {
            InitializeComponent();

            Title = "Troubleshooting guide";
            // List order here is display order, and each entry's Command points at one of the tap
            // handlers below.
            viewModel.MenuItems = new System.Collections.ObjectModel.ObservableCollection<MenuItem>
            {
                new MenuItem { Text = "Start Troubleshooting", Icon = "TroubleshootingIcon.png", Command = new Command(OnTroubleshootingTapped) },
                new MenuItem { Text = "Calculate Method Transfer", Icon = "CalculatorIcon.png", Command = new Command(OnCalculatorTapped) },
                new MenuItem { Text = "Explore Vanquish", Icon = "ExploreIcon.png", Command = new Command(OnExploreVanquishTapped) },
                new MenuItem { Text = "Read our blog", Icon = "BlogIcon.png", Command = new Command(OnBlogTapped) },
                new MenuItem { Text = "See our products", Icon = "ProductsIcon.png", Command = new Command(OnProductsTapped) },
                new MenuItem { Text = "Recommend this app", Icon = "RateIcon.png", Command = new Command(OnRecommendTapped) },
                new MenuItem { Text = "Contact Us", Icon = "RecommendIcon.png", Command = new Command(OnContactTapped) },
            };
            viewModel.Facebook = new Command(() => Device.OpenUri(new Uri("https://www.facebook.com/ExampleLabVendor")));
            viewModel.Twitter = new Command(() => Device.OpenUri(new Uri("https://twitter.com/ExampleLabVendor")));
            viewModel.GooglePlus = new Command(() => Device.OpenUri(new Uri("https://plus.google.com/+ExampleLabVendor")));
            viewModel.Pinterest = new Command(() => Device.OpenUri(new Uri("https://www.pinterest.com/ExampleLabVendor/")));
            viewModel.Youtube = new Command(() => Device.OpenUri(new Uri("https://www.youtube.com/user/ExampleLabVendor")));
            // Pushes onto the NavigationPage stack that App wraps around this page, so back
            // navigation returns here.
            viewModel.Information = new Command(async () => await Navigation.PushAsync(new InformationPage()));

            // Assigned after every command and menu item is in place, so the first binding pass
            // already reads them.
            BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs once right away so a post that was downloaded earlier shows without waiting for
            // the message.
            SetupMarketingItem();

            // When MarketingHelper.Current sends MarketingPostDownloaded, the entry is rebuilt;
            // OnDisappearing removes this subscription so repeated appearances do not stack
            // handlers.
            MessagingCenter.Subscribe<MarketingHelper>(MarketingHelper.Current, "MarketingPostDownloaded",
                helper =>
                {
                    SetupMarketingItem();
                });
        }

        void SetupMarketingItem()
        {
            // A fresh CollapseMenuItem is built on each call, so its collapsed flag comes from the
            // saved property, not from the previous item.
            viewModel.Post = MarketingHelper.GetPost();
            // With no post the item is set to null, which also turns HasMarketingItem false.
            if (viewModel.Post != null)
            {
                // A missing key means nothing has been saved yet, so the entry starts expanded
                // (false); the value is written by OnDisappearing.
                bool collapse = Application.Current.Properties.ContainsKey("IsMarketingCollapsed") ? (bool)Application.Current.Properties["IsMarketingCollapsed"] : false;

                // The command reads viewModel.Post when tapped, not when built, so it opens the
                // URL of whichever post is current at tap time.
                viewModel.MarketingItem = new CollapseMenuItem
                {
                    Command = new Command(() => OnMarketingTapped(viewModel.Post.Url)),
                    IsCollapsed = collapse,
                    Post = viewModel.Post
                };
            }
            else
                viewModel.MarketingItem = null;
        }

        protected override void OnDisappearing()
        {
            // Saved only when an item exists, so a visit without a post keeps the previously
            // stored flag.
            if (viewModel.MarketingItem != null)
                Application.Current.Properties["IsMarketingCollapsed"] = viewModel.MarketingItem.IsCollapsed;

            MessagingCenter.Unsubscribe<MarketingHelper>(MarketingHelper.Current, "MarketingPostDownloaded");

            base.OnDisappearing();
        }

        public async void OnTroubleshootingTapped()
        {
            // The area data is read from the embedded resource on every tap; nothing is cached
            // between taps.
            IEnumerable<Area> areas = LoadAreas();

            await Navigation.PushAsync(new AreaPage(areas));
        }

        /// <summary>
        /// A null post URL throws ArgumentNullException and a malformed one throws
        /// UriFormatException (a FormatException) from the Uri constructor; both are caught, so the
        /// tap simply does nothing.
        /// </summary>
        void OnMarketingTapped(string url)
        {
            try
            {
                Device.OpenUri(new Uri(url));
            }
            catch (FormatException)
            {
                // not too worried, move on
            }
            catch (ArgumentNullException)
            {
                //also not too worried
            }
        }

        void OnCalculatorTapped()
        {
            Device.OpenUri(CalculatorUrl);
        }

        public void OnExploreVanquishTapped()
        {
            Device.OpenUri(ExploreVanquishUrl);
        }

        void OnBlogTapped()
        {
            Device.OpenUri(BlogUrl);
        }

        void OnProductsTapped()
        {
            Device.OpenUri(ProductsUrl);
        }

		/// <summary>
		/// Passes a subject, an HTML body and a plain-text body to the platform's ISendEmail
		/// implementation.
		/// </summary>
		public async void OnRecommendTapped()
        {
			string subject = "HPLC Troubleshooting App";

			string html = @"
                <html><body>
                    <p>Hi,</p>
                    <p>
                        You might like this free app from Example Lab Instruments to help you identify and solve HPLC application or system issues.
                    </p>
                    <p>
                        Click here to register and download the app from the:
                        <ul>
                            <li><a href=""https://itunes.apple.com/us/app/hplc-troubleshooting-guide/id000000000?ls=1&mt=8"">Apple App Store (iPhone and iPad)</a></li>
                            <li><a href=""https://play.google.com/store/apps/details?id=com.example.troubleshootingguide"">Android App Store</a></li>
                            <li><a href=""https://www.microsoft.com/en-us/store/p/hplc-troubleshooting-guide/0000000000000"">Microsoft Store</a></li>
                        </ul>
                    </p>
                    <p>
                        <a href=""https://www.labvendor.example/forms/hplc-contact-request.html"">
                            Click here
                        </a> 
                        if you would like to contact Example Lab Instruments.
                    </p>
                </body></html>";

			string plainText = @"
Hi,
You might like this free app from Example Lab Instruments to help you identify and solve HPLC application or system issues.

Download the app by visiting your app store and search for the ‘HPLC Troubleshooting’ app from the: 
    Apple App Store (iPhone and iPad)
    Android App Store
    Microsoft Store

More information on how to leverage the advantages of UHPLC can be found at: www.labvendor.example/liquidchromatography

Contact Example Lab Instruments (www.labvendor.example/ContactLC).
            ";

			// DependencyService.Get resolves the ISendEmail implementation registered by the
			// running platform project.
			await DependencyService.Get<ISendEmail>().SendEmail(subject, html, plainText);
		}

		public void OnContactTapped()
		{
            Device.OpenUri(ContactUrl);
		}

        static IEnumerable<Area> LoadAreas()
        {
            Assembly assembly = typeof(HPLCGuidePage).GetTypeInfo().Assembly;
            // Embedded resource names join the default namespace, folder and file name, giving
            // HPLCGuide.Troubleshooting.troubleshooting_data.json here; renaming or moving the
            // file breaks this lookup.
            string resourceId = $"{nameof(HPLCGuide)}.{nameof(Troubleshooting)}.troubleshooting_data.json";
            // The stacked usings dispose the JSON reader, the StreamReader and the stream in
            // reverse order once Deserialize returns.
            using (Stream resource = assembly.GetManifestResourceStream(resourceId))
            using (var file = new StreamReader(resource))
            using (var reader = new JsonTextReader(file))
            {
                var serializer = new JsonSerializer();
                // Json.NET builds a concrete list for IEnumerable<Area>, so the data is fully read
                // before the stream is closed.
                return serializer.Deserialize<IEnumerable<Area>>(reader);
            }
        }
    }
}

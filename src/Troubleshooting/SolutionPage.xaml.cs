/*
 * Shows the possible causes and fixes for one symptom, lets the user toggle solutions by tapping
 * them, and emails the selected ones through the platform ISendEmail service. Each tap flips
 * IsSelected and re-queries the toolbar command, which allows sending only while at least one
 * solution is selected. Sending filters the selected solutions and builds an HTML body and a
 * plain-text body from the area and symptom titles plus each solution's cause and fix.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HPLCGuide.Troubleshooting
{
	public class SolutionPageViewModel
    {
        public IEnumerable<Solution> Solutions { get; set; }
        public string Breadcrumb { get; set; }
    }

    public partial class SolutionPage : ContentPage
    {
        /// <summary>
        /// Kept so both email bodies can repeat the area and symptom titles.
        /// </summary>
        private Area area;
        private Symptom symptom;
        /// <summary>
        /// Created with the field so the canExecute lambda can read it. Solutions is assigned
        /// before the command is attached to the toolbar item.
        /// </summary>
        private SolutionPageViewModel viewModel = new SolutionPageViewModel();
        private ISendEmail sendEmail;
        private Command sendEmailCommand;

        /// <summary>
        /// Obsolete with error set to true, so code cannot call it. It fills in one selected and
        /// one unselected sample solution.
        /// </summary>
        [Obsolete("For the previewer only", true)]
        public SolutionPage()
        {
            InitializeComponent();
            Title = "No Peaks";

            var vm = new SolutionPageViewModel
            {
                Breadcrumb = "Select topic › Peak › Select symptom › No Peaks",

                Solutions = new Solution[]
                {
                    new Solution(){
                        Cause = "Instrument failure, wrong elution conditions",
                        Fix = "Does the detector show typical baseline noise? If the detector output is just a flat line, the detector or the data transfer failed. Inject known test substance without column and check detector response.",
                        IsSelected = true
                    },
                    new Solution(){
                        Cause = "No injection, not enough sample volume",
                        Fix = "Ensure sample is drawn into sample loop. Check that injection has taken place (pressure drop at the beginning of run).",
                        IsSelected = false
                    },
                }
            };

            BindingContext = vm;
        }

        public SolutionPage(Area area, Symptom symptom)
        {
            this.area = area;
            this.symptom = symptom;

            sendEmail = DependencyService.Get<ISendEmail>();
            // The command does not track IsSelected by itself, so OnSolutionTapped calls
            // ChangeCanExecute after each toggle.
            sendEmailCommand = new Command(
                execute: OnSendEmail,
                canExecute: () => viewModel.Solutions.Any(a => a.IsSelected)
            );

            viewModel.Solutions = symptom.Solutions;
            // For area "Peak" and symptom "No Peaks" this gives "Select topic › Peak › Select
            // symptom › No Peaks".
            viewModel.Breadcrumb = $"Select topic › {area.Title} › Select symptom › {symptom.Title}";

            InitializeComponent();

            Title = symptom.Title;
            BindingContext = viewModel;

            ToolbarItems.Add(new ToolbarItem
            {
                Text = "Send email",
                Icon = "ExportIcon.png",
                Command = sendEmailCommand
            });
        }

        /// <summary>
        /// Appends a header with the area and symptom titles, then one cause and solution block per
        /// solution, and inserts the builder's text into a fixed template through {sb}.
        /// </summary>
        string GetHtmlBody(IEnumerable<Solution> solutions)
        {
            StringBuilder sb = new StringBuilder();

            // HTML rendering collapses the verbatim literal's line breaks and indentation, so the
            // <br> tags produce the visible breaks.
            string siteInfo = $@"
                <b>Category:</b> {area.Title} <br>
                <b>Symptom:</b> {symptom.Title} <br><br>
            ";
            sb.Append(siteInfo);

            foreach(var solution in solutions)
            {
                sb.Append($@"
                    <b>Possible Cause:</b> {solution.Cause} <br>
                    <b>Solution:</b> {solution.Fix} <br><br>
                ");
            }

            return $@"
            <html><body>
                <p>
                    These [U]HPLC troubleshooting solutions might be of interest to you:
                </p>
                <p>
                    {sb}
                </p>
                <p>
                    More information on how to leverage the advantages of UHPLC can be found at 
                    <a href='http://www.lc-vendor.example/liquidchromatography'>www.lc-vendor.example/liquidchromatography</a>.
                </p>
                <p>
                    This information comes from the free of charge Example Analytics HPLC Troubleshooting App available for iPhone, Android and Windows phones.
                </p>
                <p>
                    Click here to register and download the app from the:
                    <ul>
                        <li><a href=""https://itunes.apple.com/us/app/hplc-troubleshooting-guide/id573520445?ls=1&mt=8"">Apple App Store (iPhone and iPad)</a></li>
                        <li><a href=""https://play.google.com/store/apps/details?id=com.thermoscientific.troubleshootingguide"">Android App Store</a></li>
                        <li><a href=""https://www.microsoft.com/en-us/store/p/hplc-troubleshooting-guide/9ppkdj73m100"">Microsoft Store</a></li>
                    </ul>
                </p>
                <p>
                    <a href=""https://www.lc-vendor.example/us/en/home/global/forms/industrial/hplc-contact-request.html?ce=E.17CMD.HP116.05844.01&cid=E.17CMD.HP116.05844.01"">
                        Click here
                    </a> 
                    if you would like to contact Example Analytics.
                </p>
            </body></html>";
        }

        /// <summary>
        /// Builds the same sections in the same order as GetHtmlBody. Here the verbatim literals'
        /// own line breaks form the layout, which is why their lines start at column zero.
        /// </summary>
        string GetPlainBody(IEnumerable<Solution> solutions)
        {
            StringBuilder sb = new StringBuilder();

            string siteInfo = $@"
Category: {area.Title}
Symptom: {symptom.Title}

            ";
            sb.Append(siteInfo);

            foreach (var solution in solutions)
            {
                sb.Append($@"
Possible Cause: {solution.Cause}
Solution: {solution.Fix}

                ");
            }

            return $@"
These [U]HPLC troubleshooting solutions might be of interest to you:

{ sb }

More information on how to leverage the advantages of UHPLC can be found at: www.lc-vendor.example/liquidchromatography

This information comes from the free of charge Example Analytics HPLC Troubleshooting App available for iPhone and Android phones.

Download the app by visiting your app store and search for the ‘HPLC Troubleshooting’ app from the:
    Apple App Store (iPhone and iPad)
    Android App Store
    Microsoft Store

Contact Example Analytics (www.lc-vendor.example/ContactLC).
            ";
        }

        /// <summary>
        /// solutions is a deferred query, so each body builder enumerates it separately. Both calls
        /// run back to back, so they see the same selection.
        /// </summary>
        async void OnSendEmail()
        {
            var solutions = viewModel.Solutions.Where(a => a.IsSelected);
            string subject = "Solution from HPLC Troubleshooting Guide";

            var htmlBody = GetHtmlBody(solutions);
            var plainBody = GetPlainBody(solutions);

            await sendEmail.SendEmail(subject, htmlBody, plainBody);
        }

        void OnSolutionTapped(Object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;

            var solution = e.Item as Solution;
            // Solution raises PropertyChanged for IsSelected, so the bound cell updates in place.
            solution.IsSelected = !solution.IsSelected;

            // Without this call the Send email button keeps its previous enabled state. Clearing
            // SelectedItem removes the list highlight, so selection shows only through IsSelected.
            sendEmailCommand.ChangeCanExecute();
            (sender as ListView).SelectedItem = null;
        }
    }
}

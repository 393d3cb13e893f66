/*
 * Drives the app end to end on the console host. Each test starts a phone with empty storage, taps
 * items by the text printed after their numbers, and checks the printed screen or the captured
 * console output. Each test then leaves, so that the app's sleep and save finish before the next
 * test starts. The assertions depend on the host's "[n] label" line format, with one line for each
 * item.
 */
using System;
using Xunit;

namespace HPLCGuide.Tests
{
    public class JobTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the served post is cleared before every
        /// test.
        /// </summary>
        public JobTests()
        {
            // No marketing post is served, so none moves the home page's items while a test taps.
            TestPhone.Server.Post = null;
        }

        [Fact]
        public void StartShowsTheHomeMenu()
        {
            // Start returns only after the main thread has run empty and the screen has been
            // refreshed, so Screen.Text can be checked at once.
            var phone = TestPhone.Start();

            Assert.StartsWith("== Troubleshooting guide ==", phone.Screen.Text);
            // Matching "] " through the newline means that each entry must be the whole text of a
            // numbered, tappable line, not just part of a longer one.
            foreach (var entry in new[] { "Start Troubleshooting", "Calculate Method Transfer", "Explore Vanquish",
                "Read our blog", "See our products", "Recommend this app", "Contact Us" })
                Assert.Contains($"] {entry}\n", phone.Screen.Text);
            phone.Leave();
        }

        [Fact]
        public void TroubleshootingBrowsesAreaSymptomAndSolutions()
        {
            var phone = TestPhone.Start();

            phone.Tap("Start Troubleshooting");
            Assert.Contains("== Select topic ==\n[1] Peak\n[2] Pressure\n", phone.Screen.Text);

            phone.Tap("Peak");
            // This checks the title line, then the breadcrumb line, then the first two symptoms in
            // order, numbered from 1.
            Assert.Contains("== Peak ==\nSelect topic › Peak › Select symptom\n[1] No Peaks\n[2] Broad Peaks\n", phone.Screen.Text);

            phone.Tap("No Peaks");
            Assert.Contains("Select topic › Peak › Select symptom › No Peaks\n", phone.Screen.Text);
            // Solution rows are list cells whose labels the host joins with " | ", so each match
            // is a solution's title followed by the start of its text.
            Assert.Contains("] Instrument failure, wrong elution conditions | Does the detector", phone.Screen.Text);
            Assert.Contains("] No injection, not enough sample volume | Ensure sample", phone.Screen.Text);
            phone.Leave();
        }

        [Fact]
        public void EmailHoldsOnlyTheSelectedSolutions()
        {
            var phone = TestPhone.Start();
            phone.Tap("Start Troubleshooting");
            phone.Tap("Peak");
            phone.Tap("No Peaks");
            // Send email is printed without a number as long as no solution is selected, so it
            // cannot be tapped.
            Assert.Contains("Send email (disabled)", phone.Screen.Text);

            phone.Tap("Instrument failure");
            Assert.DoesNotContain("Send email (disabled)", phone.Screen.Text);
            // Tapping the same solution a second time unselects it, and the item turns disabled
            // again.
            phone.Tap("Instrument failure");
            Assert.Contains("Send email (disabled)", phone.Screen.Text);

            phone.Tap("No injection");
            // The selected row's labels end with "Selected", after the solution's full text.
            Assert.Contains("not enough sample volume | Ensure sample is drawn into sample loop. Check that injection has taken place (pressure drop at the beginning of run). | Selected", phone.Screen.Text);
            // The host's mail composer prints the message to the console, which TestPhone.Output
            // captures.
            phone.Tap("Send email");

            string mail = TestPhone.Output.ToString();
            // The plain text runs from "Plain text:" up to "HTML:", and the HTML runs from "HTML:"
            // to the end, which relies on the composer printing them in that order.
            string plain = mail.Substring(mail.IndexOf("Plain text:"), mail.IndexOf("HTML:") - mail.IndexOf("Plain text:"));
            string html = mail.Substring(mail.IndexOf("HTML:"));
            Assert.Contains("Subject: Solution from HPLC Troubleshooting Guide", mail);
            foreach (var body in new[] { plain, html })
            {
                Assert.Contains("No injection, not enough sample volume", body);
                Assert.Contains("Ensure sample is drawn into sample loop.", body);
                // Instrument failure was selected and then unselected, so neither body may mention
                // it.
                Assert.DoesNotContain("Instrument failure", body);
                Assert.DoesNotContain("Does the detector show", body);
            }
            phone.Leave();
        }

        [Fact]
        public void RecommendComposesItsEmail()
        {
            var phone = TestPhone.Start();

            phone.Tap("Recommend this app");

            string mail = TestPhone.Output.ToString();
            Assert.Contains("Subject: HPLC Troubleshooting App", mail);
            Assert.Contains("search for the ‘HPLC Troubleshooting’ app", mail);
            Assert.Contains("<a href=\"https://play.google.com/store/apps/details?id=com.example.troubleshootingguide\">", mail);
            phone.Leave();
        }

        [Fact]
        public void LinksOpenTheirOwnAddresses()
        {
            var phone = TestPhone.Start();

            phone.Tap("Read our blog");
            phone.Tap("Facebook");

            // The host prints "Opening" plus the address for each link. Line ends are normalised
            // so that the blog address and then the Facebook address must appear in that order.
            Assert.Contains("Opening http://blog.labvendor.example/\nOpening https://www.facebook.com/ExampleLabVendor\n",
                TestPhone.Output.ToString().Replace(Environment.NewLine, "\n"));
            phone.Leave();
        }

        [Fact]
        public void InformationShowsTheLegalStatementAndBackReturnsHome()
        {
            var phone = TestPhone.Start();

            phone.Tap("Information");
            Assert.StartsWith("== Legal statement ==\n", phone.Screen.Text);

            // Input returns true for anything but q; the pop runs on the main thread and returns
            // once the screen has been redrawn.
            Assert.True(phone.Input("b"));
            Assert.StartsWith("== Troubleshooting guide ==\n", phone.Screen.Text);
            phone.Leave();
        }
    }
}

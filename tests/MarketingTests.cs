/*
 * Tests the home page's marketing block against the local post server and the saved properties.
 * Each test builds a post as serialised JSON and either serves it or writes it straight into
 * storage, then reads the printed screen. A served post can appear after Start has returned, so
 * most checks poll with WaitForScreen instead of asserting once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using HPLCGuide.ConsoleHost;
using HPLCGuide.Marketing;
using Newtonsoft.Json;
using Xunit;

namespace HPLCGuide.Tests
{
    public class MarketingTests
    {
        /// <summary>
        /// From is the start of yesterday (UTC), so the post has already begun. A null To gives no
        /// end date, and such a post still shows.
        /// </summary>
        static string Post(string title, DateTime? to, string url = "https://www.labvendor.example/events/webinar.html") =>
            JsonConvert.SerializeObject(new BrimerelPost
            {
                Id = Guid.NewGuid(),
                Title = title,
                Body = $"Body of {title}",
                Url = url,
                From = DateTime.UtcNow.Date.AddDays(-1),
                To = to,
            });

        /// <summary>
        /// This polls every 20 ms and fails after 10 seconds, printing the screen as it was last
        /// seen.
        /// </summary>
        static void WaitForScreen(ConsoleHost.Phone phone, Func<string, bool> condition) =>
            TestPhone.WaitFor(() => condition(phone.Screen.Text), () => $"The screen never showed it:\n{phone.Screen.Text}");

        [Fact]
        public void DownloadedPostShowsOnTheHomePage()
        {
            TestPhone.Server.Post = Post("Served post", DateTime.UtcNow.Date.AddYears(1));
            var phone = TestPhone.Start();

            // The body is item 2, so the post's title is item 1, ahead of every menu entry.
            WaitForScreen(phone, screen => screen.Contains("] Served post\n[2] Body of Served post\n"));
            phone.Leave();
        }

        [Fact]
        public async Task CachedPostWhoseDatesHavePassedShowsNoBlock()
        {
            TestPhone.Server.Post = null;
            // This writes the properties file directly, with the post under the MarketingPost key,
            // and keepStorage stops Start from deleting it.
            await new PropertiesStore().SerializePropertiesAsync(new Dictionary<string, object>
            {
                ["MarketingPost"] = Post("Old post", DateTime.UtcNow.Date.AddDays(-1)),
            });

            var phone = TestPhone.Start(keepStorage: true);

            // To is yesterday, so the cached post has expired, and Start Troubleshooting is item 1
            // with nothing drawn above it.
            Assert.StartsWith("== Troubleshooting guide ==\n[1] Start Troubleshooting\n", phone.Screen.Text);
            phone.Leave();
        }

        [Fact]
        public void CollapsedPostStaysCollapsedAndCachedAcrossARestart()
        {
            TestPhone.Server.Post = Post("Collapsing post", null);
            var phone = TestPhone.Start();
            WaitForScreen(phone, screen => screen.Contains("Body of Collapsing post"));

            phone.Tap("Collapsing post");
            WaitForScreen(phone, screen => !screen.Contains("Body of Collapsing post"));
            // Leave returns after the app's properties are saved, so both the cached post and its
            // collapsed state reach storage.
            phone.Leave();

            // With no post served, the second run can only show the cached one.
            TestPhone.Server.Post = null;
            phone = TestPhone.Start(keepStorage: true);
            // This is checked without waiting, so the cached post must be shown as soon as Start
            // returns.
            Assert.Contains("] Collapsing post\n", phone.Screen.Text);
            WaitForScreen(phone, screen => !screen.Contains("Body of Collapsing post"));

            phone.Tap("Collapsing post");
            WaitForScreen(phone, screen => screen.Contains("Body of Collapsing post"));
            phone.Leave();
        }

        [Fact]
        public void BodyWithoutAValidUrlOpensNothing()
        {
            foreach (var url in new[] { null, "not a url" })
            {
                // With a null url the title is "Post to " with an empty tail. Each pass starts
                // with empty storage, so only this post can show.
                TestPhone.Server.Post = Post($"Post to {url}", null, url);
                var phone = TestPhone.Start();
                WaitForScreen(phone, screen => screen.Contains($"Body of Post to {url}"));

                phone.Tap($"Body of Post to {url}");

                // The host prints "Opening" for every address it opens, so its absence means that
                // no link was followed.
                Assert.DoesNotContain("Opening", TestPhone.Output.ToString());
                phone.Leave();
            }
        }
    }
}

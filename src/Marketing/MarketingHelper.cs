/*
 * Caches a marketing post as JSON in application properties. LoadPost downloads api/post, stamps
 * LastUpdated, stores and saves the post, then sends "MarketingPostDownloaded". GetPost returns
 * the cached post, or null when it is missing or outside its date window.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace HPLCGuide.Marketing
{
    class MarketingHelper
    {
        /// <summary>
        /// The base address comes from MARKETING_API_URL, with a fixed fallback when it is unset.
        /// </summary>
        static Uri apiUrl = new Uri(Environment.GetEnvironmentVariable("MARKETING_API_URL") ?? "https://marketing-api.example/");
        static string postCacheKey = "MarketingPost";

        public static readonly MarketingHelper Current = new MarketingHelper();

        public static BrimerelPost GetPost()
        {
            // see if we have it cached
            if (Application.Current.Properties.ContainsKey(postCacheKey))
            {
                var post = JsonConvert.DeserializeObject<BrimerelPost>(Application.Current.Properties[postCacheKey] as string);
                // A null From or To leaves that side open. The checks compare against today's UTC
                // date inclusively, so a post whose To is today still counts.
                if ((post.From == null || post.From <= DateTime.UtcNow.Date) &&
                    (post.To == null || post.To >= DateTime.UtcNow.Date))
                {
                    // it's good, so send it out
                    return post;
                }
            }

            // not good, signal we need a download
            return null;
        }

        public static async Task LoadPost()
        {
            // Download or parse failures are swallowed, and no message is sent for them.
            try {

                using (var http = new HttpClient())
                {
                    var response = await http.GetStringAsync(new Uri(apiUrl, "api/post"));
                    var post = JsonConvert.DeserializeObject<BrimerelPost>(response);
                    post.LastUpdated = DateTime.UtcNow;

                    // save it locally
                    Application.Current.Properties[postCacheKey] = JsonConvert.SerializeObject(post);
                    await Application.Current.SavePropertiesAsync();

                    Xamarin.Forms.MessagingCenter.Send(Current, "MarketingPostDownloaded");
                }
            } catch (Exception) {}
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using HPLCGuide.ConsoleHost;
using Xunit;

// Xamarin.Forms state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HPLCGuide.Tests
{
    /// <summary>
    /// Starts the app on the console host with its storage in a folder of its own and its
    /// marketing API on this machine, and taps what the host prints as a user would.
    /// </summary>
    static class TestPhone
    {
        public static readonly PostServer Server = new PostServer();

        public static StringWriter Output { get; private set; }

        static TestPhone()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
            Environment.SetEnvironmentVariable("MARKETING_API_URL", Server.Url);
        }

        /// <summary>
        /// Starts the app, with empty storage unless it keeps what the last run saved.
        /// </summary>
        public static Phone Start(bool keepStorage = false)
        {
            if (!keepStorage && Directory.Exists(AppFolder.Root))
                Directory.Delete(AppFolder.Root, true);
            Output = new StringWriter();
            Console.SetOut(Output);
            return Phone.Start();
        }

        /// <summary>
        /// Types the number that the screen shows before the line that starts with text.
        /// </summary>
        public static void Tap(this Phone phone, string text)
        {
            var item = Regex.Match(phone.Screen.Text, @"^\[(\d+)\] " + Regex.Escape(text), RegexOptions.Multiline);
            Assert.True(item.Success, $"No item '{text}' on the screen:\n{phone.Screen.Text}");
            Assert.True(phone.Input(item.Groups[1].Value));
        }

        public static void WaitFor(Func<bool> condition, Func<string> what)
        {
            var until = DateTime.UtcNow.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < until, what());
                Thread.Sleep(20);
            }
        }
    }

    /// <summary>
    /// The marketing API on 127.0.0.1: serves Post at api/post, or 404 while it is null.
    /// </summary>
    class PostServer
    {
        readonly HttpListener listener = new HttpListener();

        public string Url { get; }

        public volatile string Post;

        public PostServer()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/";
            free.Stop();

            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                string post = context.Request.Url.AbsolutePath == "/api/post" ? Post : null;
                if (post == null)
                    context.Response.StatusCode = 404;
                else
                    await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(post));
                context.Response.Close();
            }
        }
    }
}

// Stand-in for the phone: the mail composer. It prints the message that the phone would open in
// its mail app.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Dependency(typeof(HPLCGuide.ConsoleHost.MailComposer))]

namespace HPLCGuide.ConsoleHost
{
    public class MailComposer : ISendEmail
    {
        public Task SendEmail(string subject, string htmlBody, string plainText)
        {
            Console.WriteLine("-- New email --");
            Console.WriteLine($"Subject: {subject}");
            Console.WriteLine("Plain text:");
            Console.WriteLine(plainText.Trim());
            Console.WriteLine("HTML:");
            Console.WriteLine(htmlBody.Trim());
            Console.WriteLine("-- End of email --");
            return Task.CompletedTask;
        }
    }
}

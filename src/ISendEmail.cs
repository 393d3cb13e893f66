/*
 * Declares an asynchronous email send with a subject plus HTML and plain-text bodies.
 */
using System.Threading.Tasks;

namespace HPLCGuide
{
    public interface ISendEmail
    {
        Task SendEmail(string subject, string htmlBody, string plainText);
    }
}

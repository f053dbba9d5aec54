/*
 * Exception for failed API calls that can carry the URL involved alongside the message and inner
 * exception. Only the two constructors taking a url set Url; the others leave it null, and the
 * serialization constructor does not read it back.
 */
using System.Runtime.Serialization;

namespace Jalvoto.Glam.Mobile.Core.Exceptions
{
    [Serializable]
    internal class ApiException : Exception
    {
        public string Url { get; }

        public ApiException()
        {
        }

        public ApiException(string message, string url) : base(message)
        {
            Url = url;
        }

        public ApiException(string message, Exception innerException,string url) : base(message, innerException)
        {
            Url = url;
        }

        protected ApiException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public ApiException(string? message) : base(message)
        {
        }

        public ApiException(string? message, Exception? innerException) : base(message, innerException)
        {
        }
    }
}

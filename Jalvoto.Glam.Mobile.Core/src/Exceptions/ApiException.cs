/*
 * Exception for API failures that can also carry the requested URL. Only the constructors that
 * take a url argument set Url; the others, including the serialization constructor, leave it null.
 */
using System;
using System.Runtime.Serialization;

namespace Jalvoto.Glam.Mobile.Core.Exceptions
{
    [Serializable]
    internal class ApiException : Exception
    {
        public ApiException()
        {
        }

        public ApiException(string message, string url) : base(message)
        {
            Url = url;
        }

        public ApiException(string message, Exception innerException, string url) : base(message, innerException)
        {
            Url = url;
        }

        protected ApiException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public ApiException(string message) : base(message)
        {
        }

        public ApiException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public string Url { get; }
    }
}

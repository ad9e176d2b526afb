/*
 * Represents a failed wavefront API command as an exception. Besides the message and
 * inner-exception constructors, it has the protected serialization constructor that its
 * Serializable attribute needs.
 */
using System;
using System.Runtime.Serialization;

namespace Velvilia.WaveFrontAPI
{
    /// <summary>
    /// A failed command of the wavefront API.
    /// </summary>
    [Serializable]
    public class WavefrontAPIException : Exception
    {
        public WavefrontAPIException(string message) : base(message)
        {
        }

        public WavefrontAPIException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected WavefrontAPIException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}

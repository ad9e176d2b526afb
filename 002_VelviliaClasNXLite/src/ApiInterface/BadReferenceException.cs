/*
 * Because it derives from WavefrontAPIException, any handler catching that base type also catches
 * this one, and both constructors simply forward to the base.
 */
using System;

namespace Velvilia.ClasNXLite.ApiInterface
{
    [Serializable]
    class BadReferenceException : WaveFrontAPI.WavefrontAPIException
    {        
        public BadReferenceException(string message) : base(message)
        {
        }

        /// <summary>
        /// Pass the caught error here when rethrowing, so it stays available as InnerException.
        /// </summary>
        public BadReferenceException(string message,System.Exception innerException) : base(message, innerException)
        {
        }
    }
}

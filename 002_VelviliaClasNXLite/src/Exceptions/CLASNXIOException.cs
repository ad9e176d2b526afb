using System;

namespace Velvilia.ClasNXLite.Exceptions
{
    /// <summary>
    /// Thrown when a settings file cannot be found or read.
    /// </summary>
    [Serializable]
    public class CLASNXIOException : Exception
    {
        public CLASNXIOException(string message) : base(message)
        {
        }
    }
}

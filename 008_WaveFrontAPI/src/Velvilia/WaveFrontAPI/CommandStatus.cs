namespace Velvilia.WaveFrontAPI
{
    /// <summary>
    /// The result of an API command: the API's status code, the kernel's own error code and its message.
    /// </summary>
    public class CommandStatus
    {
        public CommandStatus(StatusCode status, int backendStatus, string statusString)
        {
            Status = status;
            BackendStatus = backendStatus;
            StatusString = statusString;
        }

        public StatusCode Status { get; private set; }

        public int BackendStatus { get; private set; }

        public string StatusString { get; private set; }
    }
}

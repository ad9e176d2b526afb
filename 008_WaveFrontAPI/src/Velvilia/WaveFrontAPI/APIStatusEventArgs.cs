using System;

namespace Velvilia.WaveFrontAPI
{
    /// <summary>
    /// Completion of an asynchronous API command, with its final status.
    /// </summary>
    public class APIStatusEventArgs : EventArgs
    {
        public APIStatusEventArgs(CommandStatus status)
        {
            Status = status;
        }

        public CommandStatus Status { get; private set; }
    }

    /// <summary>
    /// Completion of GetCurrentMeasurement, with the measurement.
    /// </summary>
    public class MeasurementEventArgs : APIStatusEventArgs
    {
        public MeasurementEventArgs(CommandStatus status, WavefrontData result) : base(status)
        {
            Result = result;
        }

        public WavefrontData Result { get; private set; }
    }

    /// <summary>
    /// Completion of a reference-creation step, with the step's result.
    /// </summary>
    public class ReferenceCreationEventArgs : APIStatusEventArgs
    {
        public ReferenceCreationEventArgs(CommandStatus status, ReferenceCreationStepResult result) : base(status)
        {
            Result = result;
        }

        public ReferenceCreationStepResult Result { get; private set; }
    }
}

/*
 * Event data carrying the code and message of an application status that was just set.
 */
using System;

namespace Qualara.Core.AppStatuses
{
    public class ApplicationStatusSatEventArgs : EventArgs
    {
        public ApplicationStatusSatEventArgs(string code, string message)
        {
            Code = code;
            Message = message;
        }

        public string Code { get; }

        public string Message { get; }
    }
}

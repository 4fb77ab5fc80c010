/*
 * Event data carrying the code of an application status that was removed.
 */
using System;

namespace Qualara.Core.AppStatuses
{
    public class ApplicationStatusClearedEventArgs : EventArgs
    {
        public ApplicationStatusClearedEventArgs(string code)
        {
            Code = code;
        }

        public string Code { get; }
    }
}

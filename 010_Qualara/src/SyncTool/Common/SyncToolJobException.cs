/*
 * Wraps a failed job's exception, keeping it as InnerException and adding the SyncTool version
 * text to its message.
 */
using System;

namespace Qualara.SyncTool.Common
{
    public class SyncToolJobException : Exception
    {
        public SyncToolJobException(Exception inner)
            : base(inner.Message + " (SyncTool " + SyncToolVersion.Text + ")", inner)
        {
        }
    }
}

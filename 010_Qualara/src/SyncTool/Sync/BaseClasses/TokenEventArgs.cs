/*
 * Event arguments carrying a single token string.
 */
using System;

namespace Qualara.SyncTool.Sync.BaseClasses
{
    public class TokenEventArgs : EventArgs
    {
        public string Token;
    }
}

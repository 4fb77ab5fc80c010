using System;

namespace Qualara.Core.Audit
{
    /// <summary>
    /// While open, updates are not tracked; disposing it ends the suppression.
    /// </summary>
    public interface ISuppressUpdatesTrackingScope : IDisposable
    {
    }
}

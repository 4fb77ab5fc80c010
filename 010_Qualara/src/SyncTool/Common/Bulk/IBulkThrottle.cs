using System;
using System.Threading;

namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>Paces bulk calls and records how long they took.</summary>
  public interface IBulkThrottle
  {
    /// <summary>
    /// Blocks until the next call may go out; cancellation ends the wait early.
    /// </summary>
    void Wait(CancellationToken cancellationToken);

    /// <summary>
    /// The kind groups timings so different call types are paced on their own figures.
    /// </summary>
    void Record(string kind, TimeSpan elapsed);
  }
}

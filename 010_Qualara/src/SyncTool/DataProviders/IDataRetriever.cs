using System;
using System.Collections.Generic;

namespace Qualara.SyncTool.DataProviders
{
  /// <summary>Reads source records into new instances, chunk by chunk.</summary>
  public interface IDataRetriever<TResult> : IDisposable where TResult : new()
  {
    /// <summary>
    /// Records read but not yet returned by Process.
    /// </summary>
    IReadOnlyCollection<TResult> NotProcessedEntities { get; }

    /// <summary>
    /// moreRows tells the caller to keep calling until the source is exhausted.
    /// </summary>
    List<TResult> Process(ProcessRecord<TResult> processRecord, out bool moreRows);
  }
}

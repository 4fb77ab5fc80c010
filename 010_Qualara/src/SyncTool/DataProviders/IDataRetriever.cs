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

    /// <summary>
    /// The same call with the record type named, as some imports write it: Process&lt;TResult&gt;(...).
    /// </summary>
    List<TResult> Process<TRecord>(ProcessRecord<TResult> processRecord, out bool moreRows) where TRecord : TResult
      => Process(processRecord, out moreRows);
  }
}

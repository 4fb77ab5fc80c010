using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;

namespace Qualara.SyncTool.DataProviders
{
  /// <summary>A file read as a sequence of rows.</summary>
  public interface IFileDataSource : IDisposable
  {
    /// <summary>
    /// Columns are known before rows are streamed, so mapping can be set up first.
    /// </summary>
    IReadOnlyList<string> GetColumns();

    /// <summary>
    /// Rows are yielded lazily; the source must stay undisposed while enumerating.
    /// </summary>
    IEnumerable<IDataRecord> StreamRows(CancellationToken cancellationToken = default);
  }
}

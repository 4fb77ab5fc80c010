using System.Data;

namespace Qualara.SyncTool.DataProviders
{
  /// <summary>Fills a new instance from one source record.</summary>
  public delegate bool ProcessRecord<in TResult>(IDataRecord @record, TResult newInstance);
}

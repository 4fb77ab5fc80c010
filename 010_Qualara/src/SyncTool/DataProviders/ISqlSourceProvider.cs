/*
 * Declares reads and commands against an SQL import source. Every member takes the ModelController
 * that supplies its context, except ExecuteReader, which takes a connection string directly.
 */
using System.Collections.Generic;
using System.Data;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.DataProviders
{
  /// <summary>Reads import data from an SQL source.</summary>
  public interface ISqlSourceProvider
  {
    /// <summary>
    /// skipNumberOfRows and a nullable chunkSize shape the retriever's reads. TResult needs a
    /// parameterless constructor because the retriever fills new instances.
    /// </summary>
    IDataRetriever<TResult> CreateImportRetriever<TResult>(ModelController modelController, string query, int skipNumberOfRows, int? chunkSize) where TResult : new();

    void EnsureSourceSchemaFile(ModelController modelController);

    bool PopulateRawInput(ModelController modelController, DataTable target, bool fetchData);

    void FillInputSourceTable(ModelController modelController, string query);

    void LoadInputSourceViaReader(ModelController modelController, string query, int? commandTimeoutSeconds);

    void ExecuteNonQuery(ModelController modelController, string query);

    int GetSourceCount(ModelController modelController, string query, IReadOnlyList<string> countQueries);

    IEnumerable<IDataRecord> ExecuteReader(string connectionString, string query);
  }
}

using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.DataProviders
{
    /// <summary>
    /// Creates the import-source retriever matching the step: native file or relational query.
    /// </summary>
    public static class DataRetrieverFactory
    {
        public static IDataRetriever<TResult> Create<TResult>(ModelController modelController, string query, int skipNumberOfRows = 0, int? chunkSize = null) where TResult : new()
        {
            StepSettings settings = modelController.Model.Settings.ActiveStepSettings;
            // Only file-mode steps with a natively readable file get the file retriever;
            // everything else goes through the relational query.
            if (settings.FileMode && settings.IsNativeFile)
            {
                modelController.Model.Logger.Debug(
                    $"[DataRetrieverFactory:{modelController.Model.OpId}] Using native {settings.FileType} provider for '{settings.FileName}'.");
                // The query is not used on this path; only the row skip and chunk size are passed
                // on.
                return new FileDataRetriever<TResult>(modelController, FileDataSourceFactory.Create(settings), skipNumberOfRows, chunkSize);
            }

            // a missing relational source provider fails with a named message
            // instead of a null reference later on
            var sqlSourceProvider = modelController.SqlSourceProvider
                ?? throw new InvalidOperationException(OleDbWorkerLocation.NotAvailableMessage);
            // Query, skip and chunk size are handed to the relational provider unchanged.
            return sqlSourceProvider.CreateImportRetriever<TResult>(modelController, query, skipNumberOfRows, chunkSize);
        }
    }
}

/*
 * Parameter names shared by actions and file steps, and two interfaces for actions. IBaseAction
 * exposes an action's names, its capability flags and a Process entry point that takes a
 * CancellationToken. IImportAction extends it with initialisation and with descriptions of the
 * columns, UI identifiers and parameters an import works with.
 */
#nullable enable
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Qualara.SyncTool.Actions.BaseClasses
{
    public static class BaseActionParameterNames
    {
        public const string DisableStep = "DisableStep";
        public const string IgnoreErrors = "IgnoreErrors";
        public const string EmailErrors = "EmailErrors";
        public const string IsTestMode = "IsTestMode";
        public const string CommandTimeout = "CommandTimeout";
        public const string RunForValueSets = "RunForValueSets";
        public const string IgnoreMissingFile = "IgnoreMissingFile";
    }

    public static class FileStepParameterNames
    {
        public const string InputFolder = "InputFolder";
        public const string InputFileMask = "InputFileMask";
        public const string OutputFolder = "OutputFolder";
        public const string ProcessedFolder = "ProcessedFolder";
        public const string SucceedIfNoFiles = "SucceedIfNoFiles";
    }

    public interface IBaseAction
    {
        string IdentifierName { get; }
        string ActionName { get; }
        string JobResult { get; }
        bool SupportImport { get; }
        bool SupportExport { get; }
        bool SupportExecute { get; }
        bool SupportSqlInput { get; }
        bool SupportCompare { get; }
        bool IsTestMode { get; }
        bool SupportFtp { get; }
        /// <summary>
        /// SupportEmail is the only capability flag with a setter, so it alone can change after the
        /// object is built.
        /// </summary>
        bool SupportEmail { get; set; }
        bool SupportSharePoint { get; }
        bool SupportUiDataTable { get; }
        string GetLocalizedActionName();
        /// <summary>
        /// Cancellation arrives only through the token, and how often it is checked is left to each
        /// implementation.
        /// </summary>
        void Process(CancellationToken cancellationToken);
    }

    public interface IImportAction : IBaseAction
    {
        void Init();
        string GetValidatedIdentifier(string identifier);
        /// <summary>
        /// Takes a System.Data.DataRow, so the formatted identifier is built from one row of a
        /// DataTable.
        /// </summary>
        string GetUiIdentifierFormatted(System.Data.DataRow dataRow);
        List<string> GetColumns();
        List<string> GetUiIdentifierColumns();
        List<string> GetColumnsThatSupportAllowUpdate();
        /// <summary>
        /// The only member here with a nullable return type, so callers must handle null as well as
        /// an empty list.
        /// </summary>
        List<Sync.BaseClasses.ParameterInfo>? GetParameters();
    }
}

/*
 * Wraps the account-group import as a step action. It declares the columns, builds OLE DB options
 * from the active step's query and the chunk size, applies the step parameters, and then runs
 * AccountGroupsImport.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.AccountGroupsImportAction
{
    public class AccountGroupsImportAction : BaseImportAction
    {
        public const string SystemName = "SystemName";
        public const string DisplayName = "DisplayName";

        public override string ActionName { get; } = "Account groups";

        public AccountGroupsImportAction(ModelController modelController) : base(SystemName,modelController)
        {
        }

        public override string GetLocalizedActionName()
            => ActionName;

        /// <summary>
        /// SystemName is listed here as well as being the identifier passed to the base
        /// constructor.
        /// </summary>
        protected override List<string> GetNonIdentifierColumns() => [ SystemName, DisplayName   ];

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            // The base processing runs before the step settings are read.
            base.ProcessInternal(cancellationToken);
            var stepSettings = Model.Settings.ActiveStepSettings;

            var options = new BaseOleDbImportOptions()
            {
                Query = stepSettings.Query,
                ChunkSize = _chunkSize,
            };

            UpdateOptionsFromParameters(stepSettings, options);

            // The using declaration disposes the import when the method ends, including when
            // Process throws.
            using var import = new AccountGroupsImport(_modelController, options);
            import.Process();
        }
    }
}

/*
 * Defines an import action for workflow types. Its columns are a system name, a display name and
 * six per-step fields for each of steps 1 through 7. When processing, it takes the query from the
 * active step settings and wraps it in OleDb import options. It then builds a
 * CommunicationWorkflowTypesImport with those options and runs it. The step parameters are applied
 * to the same options object after the import object is constructed and before Process is called.
 */
using System.Threading;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.CommunicationWorkflowTypeImportAction;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.CommunicationWorkflowTypeImportAction
{
    public class CommunicationWorkflowTypeImportAction : BaseImportAction
    {
        public override string ActionName { get; } = "Workflow Types";

        /// <summary>
        /// The SystemName column name is the value handed to the base constructor, and it is also
        /// the one column left out of the update-capable list.
        /// </summary>
        public CommunicationWorkflowTypeImportAction(ModelController modelController) : base(SystemName, modelController)
        {
        }

        public override string GetLocalizedActionName()
        {
            return Resource.ActionServiceTypes;
        }

        protected override List<string> GetNonIdentifierColumns()
        {
            List<string> columns = new List<string>
            {
                SystemName,
                DisplayName
            };

            // Add step columns
            for (int i = 1; i <= 7; i++)
            {
                // For i = 1 the prefix is "Step1", giving columns such as "Step1Description" and
                // "Step1Span". With two fixed columns plus six per step over seven steps, the list
                // holds 2 + 42 = 44 names.
                string stepPrefix = string.Format(StepPrefix, i);
                columns.Add(stepPrefix + Description);
                columns.Add(stepPrefix + EmailSubject);
                columns.Add(stepPrefix + EmailBody);
                columns.Add(stepPrefix + SmsText);
                columns.Add(stepPrefix + Price);
                columns.Add(stepPrefix + Span);
            }

            return columns;
        }

        public override List<string> GetColumnsThatSupportAllowUpdate()
        {
            // Every column that GetColumns yields, apart from SystemName, is reported as
            // updatable.
            return GetColumns().Where(col => col != SystemName).ToList();
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            StepSettings stepSettings = Model.Settings.ActiveStepSettings;
            string query = stepSettings.Query;

            var options = new Common.BaseOleDbImportOptions
            {
                Query = query
            };

            // The import object holds this options instance, and parameter values are written into
            // it on the next call, so the import must not be processed before that call.
            var import = new CommunicationWorkflowTypesImport(_modelController, options);

            // Update options from parameters
            UpdateOptionsFromParameters(stepSettings, options);

            import.Process();
        }

        // Column name constants
        public static string SystemName = "SystemName";
        public static string DisplayName = "DisplayName";
        public static string StepPrefix = "Step{0}";
        public static string Description = "Description";
        public static string EmailSubject = "EmailSubject";
        public static string EmailBody = "EmailBody";
        public static string SmsText = "SmsText";
        public static string Price = "Price";
        public static string Span = "Span";
    }
}

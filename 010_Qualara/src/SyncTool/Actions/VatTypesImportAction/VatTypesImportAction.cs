/*
 * Configures the VAT types import step. It declares Code as the identifier column, the supported
 * columns, and the AllowCreate, AllowUpdate and DeleteOthers parameters with their defaults. It
 * then reads the active step's query and parameters into VatTypesImportOptions and runs
 * VatTypesImport.
 */
using System.Data;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;

namespace Qualara.SyncTool.Actions.VatTypesImportAction
{
    public class VatTypesImportAction : BaseImportAction
    {
        public override string ActionName => "VAT Types";

        /// <summary>
        /// Code is the identifier column, matching the source key used by VatTypesImport.
        /// </summary>
        public VatTypesImportAction(ModelController modelController) : base("Code", modelController)
        {
        }

        public override string GetLocalizedActionName()
        {
            return Resource.ActionVatTypes;
        }

        protected override List<string> GetNonIdentifierColumns()
        {
            return new[]
            {
                VatTypesImportSupportedColumns.Code,
                VatTypesImportSupportedColumns.DisplayName,
                VatTypesImportSupportedColumns.Rate,
                VatTypesImportSupportedColumns.AccountNumber,
                VatTypesImportSupportedColumns.UsedVatAccountNumber,
                VatTypesImportSupportedColumns.UsedVatRate
            }.ToList();
        }

        /// <summary>
        /// Every supported column except Code may be updated; Code identifies the row.
        /// </summary>
        public override List<string> GetColumnsThatSupportAllowUpdate()
        {
            return GetColumns().Where(col => col != VatTypesImportSupportedColumns.Code).ToList();
        }

        /// <summary>
        /// Defaults turn creating and updating on and DeleteOthers off, so unmatched VAT types stay
        /// unless the step enables deletion.
        /// </summary>
        public override List<ParameterInfo> GetParameters()
        {
            return new[]
            {
                new ParameterInfo() { ParameterName = "AllowCreate", ParameterValue = "true" },
                new ParameterInfo() { ParameterName = "AllowUpdate", ParameterValue = "true" },
                new ParameterInfo() { ParameterName = "DeleteOthers", ParameterValue = "false" }
            }.ToList();
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            var stepSettings = Model.Settings.ActiveStepSettings;
            var queryString = stepSettings.Query;

            var options = new VatTypesImportOptions()
            {
                Query = queryString
            };

            // The importer receives the options object before the loop below sets its flags; the
            // loop assigns fields on that same object.
            var importer = new VatTypesImport(_modelController, options);

            foreach (var par in stepSettings.Parameters)
            {
                // Parameter names other than these three are ignored.
                switch (par.ParameterName)
                {
                    case "AllowCreate":
                        options.AllowCreate = GetBooleanParameterValue(par);
                        break;
                    case "AllowUpdate":
                        options.AllowUpdate = GetBooleanParameterValue(par);
                        break;
                    case "DeleteOthers":
                        options.DeleteOthers = GetBooleanParameterValue(par);
                        break;
                }
            }

            importer.Process();
        }

        /// <summary>
        /// Slashes are stripped to match the Code key built in VatTypesImport.GetSourceList, so
        /// "B/21" shows as "B21".
        /// </summary>
        public override string GetUiIdentifierFormatted(DataRow dataRow)
        {
            return base.GetUiIdentifierFormatted(dataRow).Replace("/", "");
        }
    }


    public class VatTypesImportSupportedColumns
    {
        public const string Code = "Code";
        public const string DisplayName = "DisplayName";
        public const string Rate = "Rate";
        public const string AccountNumber = "AccountNumber";
        public const string UsedVatAccountNumber = "UsedVatAccountNumber";
        public const string UsedVatRate = "UsedVatRate";
    }
}

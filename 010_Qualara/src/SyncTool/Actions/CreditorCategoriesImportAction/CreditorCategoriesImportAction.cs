/*
 * Runs the creditor categories import step. It reads the active step's query and parameters,
 * builds CreditorCategoriesImportOptions, and hands them to CreditorCategoriesImport, whose
 * Process does the synchronization.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.CreditorCategoriesImportAction
{
    public class CreditorCategoriesImportAction : BaseImportAction
    {
        #region Properties

        public override string ActionName { get; } = "Creditor Categories";

        #endregion

        #region Constants

        /// <summary>
        /// Column names expected in the query result; they also serve as field keys when
        /// modifications are recorded.
        /// </summary>
        public const string SystemName = "SystemName";
		public const string DisplayName = "DisplayName";
		public const string AccountNumber = "AccountNumber";
		public const string DiscountAccountNumber = "DiscountAccountNumber";
		public const string PaymentTerms = "PaymentTerms";
		public const string CurrencyCode = "CurrencyCode";
		public const string DefaultVatType = "DefaultVatType";
		public const string ExemptVat = "ExemptVat";

		#endregion
		
		#region Constructors

		public CreditorCategoriesImportAction(ModelController modelController) : base(SystemName, modelController)
        {
        }

        #endregion

        public override string GetLocalizedActionName()
        {
            return Resource.ActionCreditorCategories;
        }

        protected override List<string> GetNonIdentifierColumns()
        {
            return new List<string> { SystemName, DisplayName, AccountNumber, DiscountAccountNumber, PaymentTerms, CurrencyCode, DefaultVatType, ExemptVat }.ToList();
        }

        public override List<ParameterInfo> GetParameters()
        {
            // Both parameters are offered with the value "true".
            return (new List<ParameterInfo>
            {
                new ParameterInfo
                {
                    ParameterName = "AllowCreate",
                    ParameterValue = "true",
                },
                new ParameterInfo
                {
                    ParameterName = "AllowUpdate",
                    ParameterValue = "true",
                }
            }).ToList();
        }

        /// <summary>
        /// Runs the base step processing first, then reads the active step settings.
        /// </summary>
        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            StepSettings stepSettings = Model.Settings.ActiveStepSettings;
            var query = stepSettings.Query;
            // Only the query is set here. AllowCreate and AllowUpdate are filled from the
            // parameters below on the same options object, after the import is constructed but
            // before Process runs.
            var importOptions = new CreditorCategoriesImportOptions
            {
				Query = query
            };
            var import = new CreditorCategoriesImport(_modelController, importOptions);
            foreach (var parameter in stepSettings.Parameters)
            {
                // Parameter names are matched exactly and case-sensitively, and any other
                // parameter is ignored.
                switch (parameter.ParameterName)
                {
                    case "AllowCreate":
                        importOptions.AllowCreate = GetBooleanParameterValue(parameter);
                        break;
                    case "AllowUpdate":
                        importOptions.AllowUpdate = GetBooleanParameterValue(parameter);
                        break;
                }
            }

            import.Process();
        }
    }
}

/*
 * Defines the "Product suppliers" import action: the column names its query supplies, how they
 * divide into identifier and other columns, and one extra boolean parameter. ProcessInternal runs
 * the base step and applies the step validation rule. It then builds OLE DB options from the
 * active step's query and parameters and hands them to ProductSuppliersImport.
 */
using System.Collections.Generic;
using System.Threading;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ProductSuppliersImportAction
{
    public class ProductSuppliersImportAction : BaseImportAction, IImportAction
    {
        public override string ActionName => "Product suppliers";
        public override string GetLocalizedActionName()
        {
            return Resource.ActionProductSuppliers;
        }

        /// <summary>
        /// Column names shared with ProductSuppliersImport, which reads reader columns and
        /// modification fields by these same strings.
        /// </summary>
        public static string CostPrice = "CostPrice";

        public static string ProductIdentifier = "ProductIdentifier";
        public static string ProductSupplierIdentifier = "ProductSupplierIdentifier";
        public static string SupplierIdentifier = "SupplierIdentifier";
        public static string IsPrimary = "IsPrimary";

        public ProductSuppliersImportAction(ModelController modelController) : base(ProductIdentifier,
            modelController)
        {
        }

        /// <summary>
        /// These two columns form the composite key that ProductSuppliersImport joins with '@'.
        /// </summary>
        protected override List<string> GetIdentifierColumns()
        {
            return new List<string> { ProductIdentifier, SupplierIdentifier };
        }

        protected override List<string> GetNonIdentifierColumns()
        {
            return new List<string> { ProductSupplierIdentifier, CostPrice, BaseImportActionParameterNames.IsDelete, IsPrimary};
        }
        
        /// <summary>
        /// Adds one boolean parameter, defaulting to "false", to the base parameter list.
        /// </summary>
        public override List<ParameterInfo> GetParameters()
        {
            var parameters = base.GetParameters();
            parameters.Add(new ParameterInfo
            {
                ParameterName = BaseImportActionParameterNames.UseMisaviaIdentifierValidationRules, 
                ParameterValue = "false",
                ParameterType = ParameterType.Boolean
            });
            return parameters;
        }
        
        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);
            
            var stepSettings = Model.Settings.ActiveStepSettings;
            
            // The validation rule is applied before the options are built and the import runs.
            ProductsUtils.ApplyStepValidationRule(stepSettings);

            var query = stepSettings.Query;
            var productSuppliersImportOptions = new BaseOleDbImportOptions()
            {
                Query = query
            };
            
            
            // The options start with the step's query and are then updated from the step's
            // parameters.
            UpdateOptionsFromParameters(stepSettings, productSuppliersImportOptions);
            
            var productSuppliersImport =
                new ProductSuppliersImport(_modelController, productSuppliersImportOptions);
            productSuppliersImport.Process();
        }
    }
}

/*
 * Configures the import of product relations from an OLE DB query. Every supported column,
 * including price, quantity and flags, is part of a row's identity, so no column can be updated in
 * place. The whole source is processed in one batch. Before processing, the step's identifier
 * validation rule is applied, and the AllowCreate and AllowUpdate parameters are copied into the
 * options passed to ProductRelatedProductsImport.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Qualara.Core.Contract.Extensions;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.RelatedProductsImportAction
{
    public class RelatedProductsImportAction : BaseImportAction
    {
        public override string ActionName { get; } = "Related products";
        
        public RelatedProductsImportAction(ModelController modelController) : base(RelatedProductsSupportedColumnNames.ProductIdentifier, modelController)
        {
            // Every row goes into a single batch instead of chunks, and ProcessInternal passes
            // this flag on in ProcessAllInOneBatch.
            _processAllInOnBatch = true;
        }

        public override string GetLocalizedActionName()
        {
            return Properties.Resource.ActionRelatedProducts;
        }

        /// <summary>
        /// Because all eight columns form the identity, a changed price or quantity produces a
        /// different key rather than an update to an existing relation.
        /// </summary>
        protected override List<string> GetIdentifierColumns()
        {
            return new List<string>()
            {
                RelatedProductsSupportedColumnNames.ProductIdentifier,
                RelatedProductsSupportedColumnNames.RelatedProductIdentifier,
                RelatedProductsSupportedColumnNames.Price,
                RelatedProductsSupportedColumnNames.PricePercent,
                RelatedProductsSupportedColumnNames.AddAutomatically,
                RelatedProductsSupportedColumnNames.ShouldBePrinted,
                RelatedProductsSupportedColumnNames.Quantity,
                RelatedProductsSupportedColumnNames.RelationTypeSystemNane,
            };
        }

        /// <summary>
        /// Empty, since every column is an identity column and none can be flagged for update.
        /// </summary>
        public override List<string> GetColumnsThatSupportAllowUpdate()
        {
            return new List<string>();
        }

        /// <summary>
        /// Default parameters: creation and update on, and identifier validation rules off as a
        /// boolean.
        /// </summary>
        public override List<ParameterInfo> GetParameters()
        {
            return new List<ParameterInfo>()
            {
                new ParameterInfo() { ParameterName = BaseImportActionParameterNames.AllowCreate, ParameterValue = "true" },
                new ParameterInfo() { ParameterName = BaseImportActionParameterNames.AllowUpdate, ParameterValue = "true" },
                new ParameterInfo() { ParameterName = BaseImportActionParameterNames.UseMisaviaIdentifierValidationRules, ParameterValue = "false", ParameterType = ParameterType.Boolean },
            }.ToList();
        }

        /// <summary>
        /// Only the product and related product pair is aggregated, so rows for the same pair can
        /// be grouped even when their other values differ.
        /// </summary>
        protected override List<string> GetAggregatedIdentifierColumns()
        {
            return new List<string> { RelatedProductsSupportedColumnNames.ProductIdentifier, RelatedProductsSupportedColumnNames.RelatedProductIdentifier };
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            StepSettings settings = Model.Settings.ActiveStepSettings;
            // The validation rule is applied to the step settings before the query is read and the
            // import is created.
            ProductsUtils.ApplyStepValidationRule(settings);

            var query = settings.Query;
            var connectionString = settings.ConnectionString;

            var importOptions = new BaseOleDbImportOptions()
            {
                Query = query,
                ChunkSize = _chunkSize,
                ProcessAllInOneBatch = _processAllInOnBatch,
            };

            // Only AllowCreate and AllowUpdate are copied here; any other parameter is ignored by
            // this loop.
            foreach (var parameter in settings.Parameters)
            {
                switch (parameter.ParameterName)
                {
                    case BaseImportActionParameterNames.AllowCreate:
                        importOptions.AllowCreate = GetBooleanParameterValue(parameter);
                        break;

                    case BaseImportActionParameterNames.AllowUpdate:
                        importOptions.AllowUpdate = GetBooleanParameterValue(parameter);
                        break;
                }
            }

            var productImport = new ProductRelatedProductsImport(_modelController, importOptions);

            productImport.Process();
        }

        public override string GetUiIdentifierFormatted(DataRow dataRow)
        {
            var identifierList = base.GetUiIdentifierFormatted(dataRow);

            // The base identifier is joined with '@'. Each part is fixed on its own and then
            // rejoined, so an identifier like 'A@B' keeps its separator while both parts are
            // cleaned.
            return string.Join("@", identifierList.Split('@').ToList().Select(
                x => ProductsUtils.FixNotValidIdentifierChars(x)
            ));
        }
    }
}

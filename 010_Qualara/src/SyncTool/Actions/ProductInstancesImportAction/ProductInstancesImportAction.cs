/*
 * Configures and starts the import of product instances for the active sync step. Column names are
 * public string constants; Identifier is the key column. The other columns are a fixed list plus
 * one "Attribute"-prefixed column per product attribute fetched from the inventory API.
 * ProcessInternal copies the step's parameters and column mappings into a
 * ProductInstanceImportOptions and then runs ProductInstancesImport with it. Attribute columns are
 * matched against _productAttributes, which is only filled when GetNonIdentifierColumns runs, so
 * the columns must be built before processing for attribute updates to take effect.
 */
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ProductInstancesImportAction
{
    public class ProductInstancesImportAction : BaseImportAction
    {
        public const string PurchasePrice = "PurchasePrice";
        public const string StockCount = "StockCount";
        public const string InstanceTemplate = "InstanceTemplate";
        public const string WorkflowCommunicationType = "WorkflowCommunicationType";
        public const string WorkflowCommunicationInitiationDate = "WorkflowCommunicationInitiationDate";
        public const string LastServicedAt = "LastServicedAt";
        public const string StockDate = "StockDate";
        public const string ExternalNumber = "ExternalNumber";
        public const string ConstructionDate = "ConstructionDate";
        public const string ServiceOrganizationalUnit = "ServiceOrganizationalUnit";
        public const string UsedByIdentifier = "UsedByIdentifier";
        public const string Identifier = "Identifier";
        public const string ProductIdentifier = "ProductIdentifier";
        public const string DisplayName = "DisplayName";
        public const string Remark = "Remark";
        public const string SerialNumber = "SerialNumber";
        public const string RegistrationNo = "RegistrationNo";
        public const string SalesPrice = "SalesPrice";
        public const string DiscountPrice = "DiscountPrice";
        public const string State = "State";
        public const string SoldAt = "SoldAt";
        public const string IsUsed = "IsUsed";
        public const string IsSecondHand = "IsSecondHand";
        public const string BarCode = "BarCode";
        public const string CurrentOwnerIdentifier = "CurrentOwnerIdentifier";
        public const string AddressLine1 = "AddressLine1";
        public const string AddressLine2 = "AddressLine2";
        public const string Country = "Country";
        public const string PostalCode = "PostalCode";
        public const string PostalDistrict = "PostalDistrict";
        public const string StockDraft = "StockDraft";
        public const string AllowCreateCatalogValues = "AllowCreateCatalogValues";

        /// <summary>
        /// Prefix that marks a destination column as a product attribute; the rest of the column
        /// name is the attribute's SystemName.
        /// </summary>
        private const string AttributePrefix = "Attribute";
        private readonly ProductInstanceImportOptions _options;
        /// <summary>
        /// Starts empty so that attribute lookups in ProcessInternal find nothing, rather than
        /// failing, if columns were never built.
        /// </summary>
        private IList<ProductAttribute> _productAttributes = new List<ProductAttribute>();

        /// <summary>
        /// Only the query is known at construction; all other options are read from the step
        /// settings in ProcessInternal.
        /// </summary>
        public ProductInstancesImportAction(ModelController modelController)
            : base("Identifier", modelController)
        {
            // The query is captured here and read again in ProcessInternal, so a query changed
            // after construction is still used.
            var query = modelController.Model.Settings.ActiveStepSettings.Query;

            _options = new ProductInstanceImportOptions
            {
                Query = query,
            };
        }

        public override string ActionName => "Product Instances";

        public override string GetLocalizedActionName() => Properties.Resource.ActionProductInstances;

        protected override List<string> GetIdentifierColumns()
        {
            return new[] { Identifier }.ToList();
        }

        private IList<ProductAttribute> GetProductAttributes()
        {
            // The API call runs inside a token scope built from GetToken, and the scope ends once
            // the call returns.
            using (TokenContext.BeginScope(GetToken()))
            {
                return AppContainer
                    .Resolve<IProductAttributeApiServiceClient>()
                    .GetProductAttributes(new GetProductAttributesRequest())
                    .UnwrapValue();
            }
        }

        protected override List<string> GetNonIdentifierColumns()
        {
            // Identifier is listed here as well as in GetIdentifierColumns.
            var columns = new[]
            {
                Identifier,
                ProductIdentifier,
                DisplayName,
                Remark,
                SerialNumber,
                RegistrationNo,
                PurchasePrice,
                SalesPrice,
                DiscountPrice,
                State,
                SoldAt,
                IsUsed,
                IsSecondHand,
                CurrentOwnerIdentifier,
                WorkflowCommunicationType,
                WorkflowCommunicationInitiationDate,
                LastServicedAt,
                StockDate,
                ExternalNumber,
                ConstructionDate,
                ServiceOrganizationalUnit,
                UsedByIdentifier,
                BarCode,
                AddressLine1,
                AddressLine2,
                PostalCode,
                PostalDistrict,
                Country,
            }.ToList();

            // Refreshes the attribute cache that ProcessInternal later uses to resolve mapped
            // attribute columns.
            _productAttributes = GetProductAttributes();

            // One column per attribute; an attribute with SystemName "Color" gives the column
            // "AttributeColor".
            var productAttributesColumns =
                _productAttributes.ToList(pa => AttributePrefix + pa.SystemName);

            columns.AddRange(productAttributesColumns);

            return columns;
        }

        public override List<string> GetColumnsThatSupportAllowUpdate()
        {
            // Every column except the key can be marked for update, including the attribute
            // columns.
            return GetColumns().Except(new List<string> { Identifier }).ToList();
        }

        public override List<ParameterInfo> GetParameters()
        {
            var currentParameters = base.GetParameters();
            // UseMisaviaIdentifierValidationRules defaults to "false" and is typed as Boolean;
            // AllowCreateCatalogValues also defaults to "false".
            var newParameters = new List<ParameterInfo>
            {
                new ParameterInfo { ParameterName = InstanceTemplate },
                new ParameterInfo { ParameterName = AllowCreateCatalogValues, ParameterValue = "false"},
                new ParameterInfo { ParameterName = StockDraft },
                new ParameterInfo
                {
                    ParameterName = BaseImportActionParameterNames.UseMisaviaIdentifierValidationRules,
                    ParameterValue = "false",
                    ParameterType = ParameterType.Boolean
                }
            };
            // The merged parameter list is returned sorted by parameter name.
            return currentParameters.Union(newParameters).OrderBy(p => p.ParameterName).ToList();
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            // The validation rule is applied to the step settings before the options are read from
            // them.
            ProductsUtils.ApplyStepValidationRule(Model.Settings.ActiveStepSettings);

            _options.Query = Model.Settings.ActiveStepSettings.Query;

            // Unrecognised parameter names fall to the default case and are ignored.
            foreach (var parameter in Model.Settings.ActiveStepSettings.Parameters)
            {
                switch (parameter.ParameterName)
                {
                    case BaseImportActionParameterNames.AllowCreate:
                        _options.AllowCreate = GetBooleanParameterValue(parameter);
                        continue;
                    case BaseImportActionParameterNames.AllowUpdate:
                        _options.AllowUpdate = GetBooleanParameterValue(parameter);
                        continue;
                    case InstanceTemplate:
                        _options.InstanceTemplate = parameter.ParameterValue;
                        continue;
                    case BaseImportActionParameterNames.IdentifierPrefix:
                        _options.IdentifierPrefix = parameter.ParameterValue;
                        continue;
                    case AllowCreateCatalogValues:
                        _options.AllowCreateCatalogValues = GetBooleanParameterValue(parameter);
                        continue;
                    case StockDraft:
                        // Surrounding whitespace is trimmed; a null value stays null.
                        _options.StockDraft = parameter.ParameterValue?.Trim();
                        continue;
                    default:
                        continue;
                }
            }

            // A mapped Remark column only produces a warning; the import still goes ahead.
            if (Model.Settings.ActiveStepSettings.DestinationSourceMappings.Any(it =>
                    it.DestinationColumn == Remark && it.IsMappedToSource()))
            {
                Model.AddWarning(Properties.Resource.WarnProductInstanceRemarkNotSupported);
            }

            // Cleared so that attribute entries from an earlier run of this action do not carry
            // over.
            _options.ProductAttributeAllowUpdate.Clear();

            foreach (var entry in Model.Settings.ActiveStepSettings.DestinationSourceMappings)
            {
                // Mappings without AllowUpdate are skipped entirely, so neither the state flag nor
                // any attribute entry is set from them.
                if (!entry.AllowUpdate)
                    continue;
                // AllowUpdateState becomes true only when the State mapping allows updates;
                // otherwise it keeps its previous value.
                _options.AllowUpdateState = entry.DestinationColumn == State ? entry.AllowUpdate: _options.AllowUpdateState;

                if (!entry.DestinationColumn.StartsWith(AttributePrefix) || !entry.IsMappedToSource())
                    continue;

                // Replace strips every occurrence of the prefix, so "AttributeColor" becomes
                // "Color".
                var attributeName = entry.DestinationColumn.Replace(AttributePrefix, "");
                // Mapped attribute columns with no matching cached attribute are skipped; two
                // attributes with the same SystemName would make SingleOrDefault throw.
                var attribute = _productAttributes.SingleOrDefault(pa => pa.SystemName == attributeName);

                if (attribute == null)
                    continue;
                // The resolved attribute id is stored on the mapping entry, and the attribute is
                // registered in the options as updatable.
                entry.AttributeId = attribute.Id;
                _options.ProductAttributeAllowUpdate.Add(attribute, entry.AllowUpdate);
            }

            // The import runs here with the options built above, using the same model controller
            // as this action.
            new ProductInstancesImport(_modelController, _options).Process();
        }

        public override string GetUiIdentifierFormatted(System.Data.DataRow dataRow)
        {
            // The base-formatted identifier is passed through
            // ProductsUtils.FixNotValidIdentifierChars before it is shown.
            return ProductsUtils.FixNotValidIdentifierChars(base.GetUiIdentifierFormatted(dataRow));
        }
    }
}

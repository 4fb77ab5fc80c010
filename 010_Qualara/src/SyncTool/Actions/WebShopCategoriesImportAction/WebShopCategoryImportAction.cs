/*
 * Configures the web shop category import step. Name is the identifier column and cannot be
 * updated, and rows are shown by a lowercase "parent_name" identifier. The base parameters are
 * extended with the web shop name, search tag type and search tag mapping flag. ProcessInternal
 * copies those parameters into WebShopCategoryImportOptions and runs WebCategoriesImport.
 */
using System.Data;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.WebShopCategoriesImportAction
{
    public class WebShopCategoryImportAction : BaseImportAction
    {
        /// <summary>
        /// Column and parameter names; the three built with nameof have values equal to their
        /// identifiers.
        /// </summary>
        public const string Name = "Name";
        public const string Parent = "Parent";
        public const string Description = "Description";
        public const string WebShopName = nameof(WebShopName);
        public const string SearchTagType = nameof(SearchTagType);
        public const string MapToSearchTag = nameof(MapToSearchTag);

        public override string ActionName => "WebShop Categories";

        public WebShopCategoryImportAction(ModelController modelController) : base(Name, modelController)
        {
        }

        protected override List<string> GetNonIdentifierColumns()
        {
            return [Name, Parent, Description];
        }

        public override List<string> GetColumnsThatSupportAllowUpdate()
        {
            return GetColumns().Where(c => c != Name).ToList();
        }

        public override string GetLocalizedActionName()
        {
            return Resource.ActionWebShopCategories;
        }

        protected override bool SupportsDelete => false;

        public override List<ParameterInfo> GetParameters()
        {
            var parameters = base.GetParameters();

            // If these empty defaults are left as they are, the options receive empty strings, not
            // null.
            parameters.Add(new ParameterInfo { ParameterName = WebShopName, ParameterValue = "" });
            parameters.Add(new ParameterInfo { ParameterName = SearchTagType, ParameterValue = "" });
            parameters.Add(new ParameterInfo { ParameterName = MapToSearchTag, ParameterValue = "false" });

            return parameters;
        }

        /// <summary>
        /// Joining parent and name keeps same-named categories under different parents apart, e.g.
        /// Parent " Shoes " and Name "Boots" give "shoes_boots".
        /// </summary>
        public override string GetUiIdentifierFormatted(DataRow dataRow)
        {
            var parentIndex = Model.ColumnNameToIndexDictionary[Parent];
            var nameIndex = Model.ColumnNameToIndexDictionary[Name];

            return GetTrimmedVersion(dataRow, parentIndex) + "_" + GetTrimmedVersion(dataRow, nameIndex);
        }

        /// <summary>
        /// Lowercases, then trims; a DBNull cell gives an empty string.
        /// </summary>
        private static string GetTrimmedVersion(DataRow dataRow, int columnIndex)
        {
            return dataRow[columnIndex].ToString()?.ToLower().Trim() ?? string.Empty;
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            // Built from Model, unlike VatTypesImportOptions, which is built without it.
            var options = new WebShopCategoryImportOptions(Model);

            foreach (var parameter in Model.Settings.ActiveStepSettings.Parameters)
            {
                switch (parameter.ParameterName)
                {
                    case WebShopName:
                        options.WebShopName = parameter.ParameterValue;
                        break;
                    case SearchTagType:
                        // The SearchTagType parameter fills the display-name field, not a type id.
                        options.SearchTagTypeDisplayName = parameter.ParameterValue;
                        break;
                    case MapToSearchTag:
                        options.MapToSearchTag = GetBooleanParameterValue(parameter);
                        break;
                }
            }

            var importer = new WebCategoriesImport(_modelController, options);
            importer.Process();
        }
    }
}

/*
 * Imports web shop categories from a tabular source into one web shop, and can tag new categories
 * with search tags. Init loads the shop's existing category tree and, when a search tag type is
 * configured, its search tags. The base import class gets source rows, existing categories and
 * matching identifiers through the overrides here. Those identifiers are built from parent name
 * plus category name. PersistNew creates categories through WebShopCategoriesHelper, and
 * PersistUpdated changes existing ones through the same helper.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Qualara.SyncTool.Actions.SearchTagsImportAction;
using Qualara.SyncTool.Common;
using Qualara.WebShop.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.WebShopCategoriesImportAction
{
    /// <summary>
    /// Imports web shop categories
    /// </summary>
    public class WebCategoriesImport : BaseEntityImportV2<ExternalWebShopCategory, WebshopCategory, BaseModificationInfo, WebShopCategoryImportOptions>
    {
        private SearchTagHelper _searchTagHelper;
        private WebShopCategoriesHelper _webShopCategoriesHelper;
        
        public WebCategoriesImport(ModelController modelController, WebShopCategoryImportOptions importOptions) : base(modelController, importOptions)
        {
        }

        protected override void Init()
        {
            base.Init();
            // With no web shop name set, the helper takes the only web shop, if there is just one.
            _webShopCategoriesHelper = new WebShopCategoriesHelper(AppContainer, _importOptions.WebShopName, OrganizationalUnitId);
            // Loaded up front so that GetDestinationList and PersistNew work from the in-memory
            // list.
            _webShopCategoriesHelper.LoadWebShopCategories();

            // MapToSearchTag relies on this option being set, since _searchTagHelper is created
            // only here and PersistNew uses it whenever mapping is on.
            if (!string.IsNullOrEmpty(_importOptions.SearchTagTypeDisplayName))
            {
                _searchTagHelper = new SearchTagHelper(AppContainer, _importOptions.SearchTagTypeDisplayName);
                _searchTagHelper.LoadSearchTags();
            }
        }

        protected override Dictionary<string, ExternalWebShopCategory> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
        {
            moreRows = false;
            // Each reader row becomes one ExternalWebShopCategory with name, parent name and
            // description; moreRows is whatever the retriever reports.
            var sourceList = _oleDbDataRetriever.Process<ExternalWebShopCategory>((reader, externalWebshopCategory) =>
            {
                externalWebshopCategory.Name = reader.GetStringOrNull("Name");
                externalWebshopCategory.Parent = reader.GetStringOrNull("Parent");
                externalWebshopCategory.Description = reader.GetStringOrNull("Description");
                return true;
            }, out moreRows);

            sourceList = RemoveDuplicates(sourceList, allIdentifiersInSource);

            // Keys come from GetSourceIdentifier, and ToDictionary throws if two rows still share
            // one after RemoveDuplicates.
            return sourceList.ToDictionary(GetSourceIdentifier, sl => sl);
        }

        protected override IList<WebshopCategory> GetDestinationList(HashSet<string> identifiersToFetch)
        {
            // Filters the list loaded in Init, so no API call is made here.
            return _webShopCategoriesHelper.WebShopCategories.Where(wsc => identifiersToFetch.Contains(GetDestinationIdentifier(wsc))).ToList();
        }

        protected override string GetDestinationIdentifier(WebshopCategory dest)
        {
            // A root category has no Parent, so its key starts with the separator. Name Boots
            // gives "_Boots", and Boots under Shoes gives "Shoes_Boots".
            return dest.Parent?.Name + "_" + dest.Name;
        }

        protected override string GetSourceIdentifier(ExternalWebShopCategory src)
        {
            // Must match GetDestinationIdentifier. A null or empty Parent yields "_Boots" just
            // like a root destination, so root rows pair up.
            return src.Parent + "_" + src.Name;
        }

        protected override void GetModificationInfo(ExternalWebShopCategory source, WebshopCategory destination, BaseModificationInfo modificationModel)
        {
            // destination is null-guarded, and the parent is compared by name only.
            modificationModel.AddModificationInfo("Parent", source.Parent, destination?.Parent?.Name);
            modificationModel.AddModificationInfo("Description", source.Description, destination?.SeoProperties?.Description);
        }

        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalWebShopCategory> source)
        {
            var errors = new Dictionary<string, OperationResult>();
            WebshopCategory parent = null;
            Inventory.Web.ServiceClients.SearchTag parentSearchTag = null;
            // parent and parentSearchTag are reassigned for every row.
            foreach (var src in source)
            {
                // CreateWebShopCategory appends each new category to the helper's list, so a
                // parent created for an earlier row in this loop can be found by name here.
                parent = _webShopCategoriesHelper.GetParent(src.Parent);
                parentSearchTag = _importOptions.MapToSearchTag ? _searchTagHelper.GetParent(src.Parent) : null;
                // Looks first for a child of the parent search tag with the category's name, then
                // falls back to GetCategory by name. SingleOrDefault throws if two children share
                // that name.
                var searchTag = _importOptions.MapToSearchTag ? _searchTagHelper.GetSearchTagChildren(parentSearchTag).SingleOrDefault(st => st.DisplayName == src.Name) ?? _searchTagHelper.GetCategory(src.Name) : null;
                var result = new OperationResult();
                // The result is registered before creation, so a missing parent or a failed create
                // is reported under the row's identifier.
                errors.Add(GetSourceIdentifier(src), result);
                if (_webShopCategoriesHelper.CheckParentHierarchy(parent, src.Parent, result))
                {
                    _webShopCategoriesHelper.CreateWebShopCategory(result, parent?.Id, src, searchTag);
                }
            }
            return errors;
        }

        protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel, ExternalWebShopCategory source, WebshopCategory destination)
        {
            var operationResult = new OperationResult();
            // Any error from the update call lands in operationResult.
            _webShopCategoriesHelper.UpdateWebShopCategory(modificationModel, source, destination, operationResult);
            return operationResult;
        }
    }
}

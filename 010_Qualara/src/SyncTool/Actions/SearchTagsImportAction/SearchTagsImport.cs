/*
 * Imports search tags from an OLE DB source. Source rows are matched to existing tags by a key
 * made of the parent name, an underscore and the tag name, and any tags that are missing are
 * created. Init fills SearchTagHelper's cache, and that cache serves as the destination list, so
 * new tags are created through the helper to keep it current. When AutoMapToWebCategory is on, new
 * tags, and existing tags whose mapping option counts as modified, are added to the web-shop
 * category that has the same parent-and-name key. Deleting is refused.
 */
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.App;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.WebShopCategoriesImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using Qualara.WebShop.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.SearchTagsImportAction
{
  public class SearchTagsImport : BaseEntityImportV2<ExternalSearchTag, SearchTag, SearchTagModificationInfo, SearchTagImportOptions>
  {
    private readonly IWebshopCategoryApiServiceClient _webshopCategoryApiServiceClient;
    private SearchTagHelper? _searchTagHelper;
    private WebShopCategoriesHelper? _webShopCategoryHelper;

    public SearchTagsImport(ModelController modelController, SearchTagImportOptions importOptions) : base(modelController, importOptions)
    {
      _webshopCategoryApiServiceClient = ((IQualaraAppContainer)AppContainer).Resolve<IWebshopCategoryApiServiceClient>();
    }

    protected override void Init()
    {
      base.Init();
      _searchTagHelper = new SearchTagHelper(AppContainer, _importOptions!.SearchTagTypeName);
      // LoadSearchTags has to run before any rows are compared, because GetDestinationList reads
      // only from the helper's cached SearchTags and makes no REST call of its own.
      _searchTagHelper.LoadSearchTags();
      _webShopCategoryHelper = new WebShopCategoriesHelper(AppContainer, _importOptions.WebShopName, OrganizationalUnitId);
      // Web-shop categories are loaded only for auto-mapping; with the option off,
      // MapToWebCategoryCreateIfNeeded returns before it reads the category list.
      if (_importOptions.AutoMapToWebCategory)
        _webShopCategoryHelper.LoadWebShopCategories();
    }

    protected override Dictionary<string, ExternalSearchTag> GetSourceList(out bool moreRows, HashSet<string?> allIdentifiersInSource)
    {
      moreRows = false;
      var externalSearchTags = _oleDbDataRetriever!.Process((reader, externalSearchTag)
        =>
        {
          externalSearchTag.Name = reader.GetStringOrNull("Name");
          externalSearchTag.Parent = reader.GetStringOrNull("Parent");
          return true;
        }, out moreRows);
      // ToDictionary throws on a repeated key, so rows that share a parent-and-name key must be
      // reduced first.
      externalSearchTags = RemoveDuplicates(externalSearchTags, allIdentifiersInSource);
      return externalSearchTags.ToDictionary(GetSourceIdentifier, sl => sl);
    }

    protected override IList<SearchTag> GetDestinationList(HashSet<string?> identifiersToFetch)
    {
      return _searchTagHelper!.SearchTags.Where(wsc => identifiersToFetch.Contains(GetDestinationIdentifier(wsc))).ToList();
    }

    protected override string GetDestinationIdentifier(SearchTag dest)
    {
      // A tag with no parent gives a leading underscore, e.g. "_Shoes", which equals the key of a
      // source row whose Parent is null and whose Name is "Shoes".
      return dest.ParentSearchTag?.DisplayName + "_" + dest.DisplayName;
    }

    protected override string GetSourceIdentifier(ExternalSearchTag src)
    {
      return src.Parent + "_" + src.Name;
    }

    protected override void GetModificationInfo(ExternalSearchTag source, SearchTag destination, SearchTagModificationInfo modificationModel)
    {
      modificationModel.AddModificationInfo("Parent", source.Parent, destination?.ParentSearchTag?.DisplayName, true, null, false);
      // The source side is fixed at false and the destination side is the option, so the two
      // values differ exactly when auto-mapping is on.
      modificationModel.AddModificationInfo(nameof(_importOptions.AutoMapToWebCategory), false, _importOptions.AutoMapToWebCategory, true, null, true);
    }

    protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalSearchTag> source)
    {
      var operationResults = new Dictionary<string, OperationResult>();
      SearchTag? parentSearchTag = null;
      foreach (var src in source)
      {
        // GetParent takes the tag with the highest Id among those with this name, so a parent
        // created earlier in this loop can serve later rows, provided it comes first in the
        // source.
        parentSearchTag = _searchTagHelper!.GetParent(src.Parent);
        var operationResult = new OperationResult();
        operationResults.Add(GetSourceIdentifier(src), operationResult);
        // A named parent that cannot be found records a validation error and skips the row; an
        // empty Parent passes, and the tag is created without a parent.
        if (_searchTagHelper.CheckParentHierarchy(parentSearchTag, src.Parent, operationResult))
        {
          var searchTag = _searchTagHelper.CreateSearchTag(operationResult, parentSearchTag?.Id, src.Name!);
          // should we insert the searchTag into the webshop category
          if (searchTag != null)
            MapToWebCategoryCreateIfNeeded(src, searchTag, operationResult);
        }
      }

      return operationResults;
    }

    private void MapToWebCategoryCreateIfNeeded(ExternalSearchTag src, SearchTag searchTag, OperationResult operationResult)
    {
      if (!_importOptions!.AutoMapToWebCategory)
        return;
      // The same parent-underscore-name key is used here as for tags. SingleOrDefault throws if
      // two categories share that key, and when nothing matches the tag is left unmapped with no
      // warning.
      var webShopCategory = _webShopCategoryHelper!.WebShopCategories.SingleOrDefault(
        wsc => (wsc.Parent?.Name + "_" + wsc.Name) == (src.Parent + "_" + src.Name));
      if (webShopCategory == null)
        return;
      var addSearchTagUpdates = new List<IModelUpdateContract<WebshopCategory>>
        {
          new AddSearchTagUpdate
          {
            SearchTagIds = new List<int> { searchTag.Id },
            OrganizationalUnitId = OrganizationalUnitId
          }
        };
      var updateWebShopCategoryResult = _webshopCategoryApiServiceClient.UpdateWebshopCategory(new UpdateWebshopCategoryCommand
      {
        EntityId = webShopCategory.Id,
        ModelUpdates = addSearchTagUpdates
      });
      // A failed category update adds only a warning, not the update's error, and the new tag
      // remains in place.
      if (updateWebShopCategoryResult.IsFailed)
        operationResult.Warnings.Add("Could not map product to webshop category");
    }

    protected override OperationResult PersistUpdated(SearchTagModificationInfo modificationModel, ExternalSearchTag source, SearchTag destination)
    {
      var operationResult = new OperationResult();
      // Only the mapping option is acted on; a changed Parent shows up in the comparison but is
      // not applied here.
      if (modificationModel.IsFieldModified(nameof(_importOptions.AutoMapToWebCategory)))
      {
        MapToWebCategoryCreateIfNeeded(source, destination, operationResult);
      }
      return operationResult;
    }

    protected override OperationResult Delete(SearchTag webshopCategory)
    {
      throw new System.NotSupportedException("Deleting search tags is not supported");
    }
  }
}

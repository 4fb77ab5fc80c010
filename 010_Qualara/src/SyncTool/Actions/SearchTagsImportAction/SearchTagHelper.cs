using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Api.Response;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.SearchTagsImportAction
{
  /// <summary>
  /// This is like a "super cache", and intended to minimize redundant REST calls.
  ///
  /// This helper caches search tag types and all search tags.
  ///
  /// IMPORTANT: This class must be created once at Init of the action and reused for
  /// entire duration of the action, to maintain a correct cache state throughout the action.
  /// </summary>
  public class SearchTagHelper
  {
    private readonly ISearchTagApiServiceClient _searchTagApiServiceClient;
    private readonly ISearchTagTypeApiServiceClient _searchTagTypeApiServiceClient;

    public IList<SearchTagType> SearchTagTypes { get; private set; } = new List<SearchTagType>();
    public IList<SearchTag> SearchTags { get; private set; } = new List<SearchTag>();

    public SearchTagHelper(IAppContainer appContainer, string? searchTagTypeDisplayName)
    {
      SearchTagTypeDisplayName = searchTagTypeDisplayName;
      _searchTagTypeApiServiceClient = ((IQualaraAppContainer)appContainer).Resolve<ISearchTagTypeApiServiceClient>();
      _searchTagApiServiceClient = ((IQualaraAppContainer)appContainer).Resolve<ISearchTagApiServiceClient>();
    }

    public string? SearchTagTypeDisplayName { get; }
    public int? SearchTagTypeId { get; private set; }

    /// <summary>
    /// Tags are filtered to the configured type whenever a type name is configured. If that type
    /// does not exist yet, SearchTagTypeId stays null and no tag is kept. Without a type name every
    /// tag is kept. SingleOrDefault throws if two types share the display name.
    /// </summary>
    public void LoadSearchTags()
    {
      // Types are fetched only while the list is empty. A second call replaces a filled list with
      // an empty one.
      SearchTagTypes = !SearchTagTypes.Any() ? _searchTagTypeApiServiceClient.GetAllSearchTagTypes(new GetAllSearchTagTypesRequest()).UnwrapValue() : new List<SearchTagType>();
      if (!string.IsNullOrEmpty(SearchTagTypeDisplayName))
        SearchTagTypeId = SearchTagTypes.SingleOrDefault(stt => stt.DisplayName == SearchTagTypeDisplayName)?.Id;
      else
        SearchTagTypeId = default;
      var allSearchTags = _searchTagApiServiceClient.GetAllSearchTags(new GetAllSearchTagsRequest()).UnwrapValue().ToList();
      SearchTags = string.IsNullOrEmpty(SearchTagTypeDisplayName) ? allSearchTags : allSearchTags.Where(st => st.TagTypeId == SearchTagTypeId).ToList();
    }

    /// <summary>
    /// Creates the tag type first if needed. It returns null and logs the error when either create
    /// fails. The new tag is added to the cache so later rows in the same run can find it as a
    /// parent.
    /// </summary>
    internal SearchTag? CreateSearchTag(OperationResult operationResult, int? parentId, string displayName)
    {
      var newSearchTagTypeId = EnsureSearchTagType(operationResult);
      if (newSearchTagTypeId == null)
        return null;
      var sendBodyPostContract = new CreateSearchTagCommand
      {
        SearchTagTypeId = newSearchTagTypeId.Value,
        DisplayName = displayName,
        ParentSearchTagId = parentId.HasValue ? Optional.New(parentId.Value) : null
      };
      var response = _searchTagApiServiceClient.CreateSearchTag(sendBodyPostContract);
      if (response.IsFailed)
      {
        operationResult.Add(response.Error);
        return null;
      }
      var webShopCategoryEntityId = response.UnwrapValue();
      var newSearchTag = _searchTagApiServiceClient.GetSearchTag(new GetSearchTagRequest() { Id = webShopCategoryEntityId }).UnwrapValue().UnwrapValue();
      SearchTags.Add(newSearchTag);
      return newSearchTag!;
    }

    /// <summary>
    /// Creating the type clears the cache. Throws when no type name is configured.
    /// </summary>
    private int? EnsureSearchTagType(OperationResult operationResult)
    {
      if (SearchTagTypeId != null)
        return SearchTagTypeId;
      if (string.IsNullOrWhiteSpace(SearchTagTypeDisplayName))
        throw new System.Exception("SearchTagType is unknown");
      var response = _searchTagTypeApiServiceClient.CreateSearchTagType(new CreateSearchTagTypeCommand { DisplayName = SearchTagTypeDisplayName!.Trim() });
      if (response.IsFailed)
      {
        operationResult.Add(response.Error);
        return null;
      }
      SearchTagTypeId = response.UnwrapValue();
      SearchTags = new List<SearchTag>();
      return SearchTagTypeId;
    }

    /// <summary>
    /// First match by lowest Id.
    /// </summary>
    public SearchTag? GetCategory(string? displayName)
    {
      SearchTag? searchTag = null;
      foreach (var searchTagCategory in SearchTags.OrderBy(wsc => wsc.Id))
      {
        if (searchTagCategory.DisplayName == displayName)
        {
          searchTag = searchTagCategory;
          break;
        }
      }
      return searchTag;
    }

    public List<SearchTag> GetSearchTagChildren(SearchTag? searchTag)
    {
      if (searchTag == null)
        return new List<SearchTag>();
      return SearchTags.Where(cat => cat.ParentSearchTag?.Id == searchTag.Id).ToList();
    }

    /// <summary>
    /// Parent lookup takes the highest Id, so a tag created earlier in this run is preferred over
    /// an older tag with the same name.
    /// </summary>
    public SearchTag? GetParent(string? parentDisplayName)
    {
      SearchTag? searchTag = null;
      foreach (var webShopCategory in SearchTags.OrderByDescending(wsc => wsc.Id))
      {
        if (webShopCategory.DisplayName == parentDisplayName)
        {
          searchTag = webShopCategory;
          break;
        }
      }
      return searchTag;
    }

    /// <summary>
    /// Fails only when a parent name was given but no tag was found. A blank parent name means a
    /// root tag.
    /// </summary>
    public bool CheckParentHierarchy(SearchTag? parentSearchTag, string? parentName, OperationResult operationResult)
    {
      if (parentSearchTag == null && !string.IsNullOrEmpty(parentName))
      {
        operationResult.Add(new Error(
                    ErrorCode.Validation,
                    $"Cannot find parent {parentName}",
                    ""));
        return false;
      }
      return true;
    }
  }
}

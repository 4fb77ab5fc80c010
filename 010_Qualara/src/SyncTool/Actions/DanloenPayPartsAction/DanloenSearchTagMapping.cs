using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Container;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.DanloenPayPartsAction
{
    /// <summary>
    /// Makes the Danløn pay parts available as search tags on Qualara.Inventory products.
    /// Missing tags are added; existing tags are never deleted.
    /// </summary>
    public class DanloenSearchTagMapping
    {
        private readonly ISearchTagTypeApiServiceClient _searchTagTypeApi;
        private readonly ISearchTagApiServiceClient _searchTagApi;
        private readonly IProductApiServiceClient _productApi;

        public DanloenSearchTagMapping(IAppContainer appContainer)
        {
            _searchTagTypeApi = appContainer.Resolve<ISearchTagTypeApiServiceClient>();
            _searchTagApi = appContainer.Resolve<ISearchTagApiServiceClient>();
            _productApi = appContainer.Resolve<IProductApiServiceClient>();
        }

        /// <summary>
        /// Ensures that the named search tag type exists and that a tag exists for every Danløn pay
        /// part that is served with units (<see cref="DanloenPayPartMeta.UnitsAllowed"/>).
        /// Returns the search tag type id and the names of the tags that were added
        /// (empty when there is nothing to do).
        /// </summary>
        public (int searchTagTypeId, IList<string> addedMessages) EnsureSearchTags(
            string searchTagTypeName, IEnumerable<DanloenPayPartMeta> payPartMetas)
        {
            // Type names are matched trimmed and case-insensitively, so " payparts " finds
            // "PayParts"; the first match wins when several qualify.
            var searchTagType = _searchTagTypeApi.GetAllSearchTagTypes(new GetAllSearchTagTypesRequest())
                                        .UnwrapValue()
                                        .FirstOrDefault(it =>
                                            string.Equals(it.DisplayName?.Trim(), searchTagTypeName, StringComparison.OrdinalIgnoreCase));
            // Creating the type only when none matched keeps repeated runs from adding a second
            // type of the same name.
            int searchTagTypeId = searchTagType == null
                ? _searchTagTypeApi.CreateSearchTagType(new CreateSearchTagTypeCommand { DisplayName = searchTagTypeName }).UnwrapValue()
                : searchTagType.Id;

            var existingSearchTags = _searchTagApi.GetAllSearchTags(new GetAllSearchTagsRequest { SearchTagTypeId = searchTagTypeId.ToOptional() })
                                              .UnwrapValue();
            // Existing tags are reduced to their code (first token), so a tag renamed to "100
            // Overtime" still counts as present for code "100".
            var existingCodes = existingSearchTags
                                        .Select(it => CodeOf(it.DisplayName))
                                        .Where(it => it != null)
                                        .ToHashSet(StringComparer.OrdinalIgnoreCase);

            var addedMessages = new List<string>();
            // Ordering by code makes the added tags, and the returned list, come out in the same
            // order on every run.
            foreach (var payPartMeta in payPartMetas.Where(it => it.UnitsAllowed && !existingCodes.Contains(it.Code)).OrderBy(it => it.Code))
            {
                // A blank description gives a tag that is the bare code, e.g. "100"; otherwise
                // code, one space, trimmed description, e.g. "100 Overtime".
                string tagName = string.IsNullOrWhiteSpace(payPartMeta.Description) ? payPartMeta.Code : payPartMeta.Code + " " + payPartMeta.Description.Trim();
                // EnsureSuccess stops the loop on the first failed create, so tags added before it
                // stay and are found as existing on the next run.
                _searchTagApi.CreateSearchTag(new CreateSearchTagCommand { SearchTagTypeId = searchTagTypeId, DisplayName = tagName }).EnsureSuccess();
                addedMessages.Add(tagName);
            }

            return (searchTagTypeId, addedMessages);
        }

        /// <summary>
        /// Reads, per Inventory product, the pay part codes (first token of the display name) of the tags
        /// of the given search tag type. Only products with at least one tag are returned.
        /// </summary>
        public Dictionary<int, IList<string>> GetProductCodes(int searchTagTypeId, IReadOnlyList<int> productIds)
        {
            var result = new Dictionary<int, IList<string>>();
            if (productIds.IsEmpty())
            {
                return result;
            }

            // One call fetches the tags of all requested products; each product carries its own
            // success or failure.
            var allResults = _productApi.GetProductsSearchTags(new GetProductsSearchTagsRequest { ProductIds = productIds }).UnwrapValue();
            foreach (var kv in allResults)
            {
                // A product whose lookup failed is skipped rather than failing the whole read, so
                // it is simply absent from the result.
                if (!kv.IsSuccess())
                {
                    continue;
                }

                // Codes are de-duplicated case-insensitively, so tags "100 A" and "100 b" on one
                // product give one code "100".
                var codes = kv.UnwrapValue()
                              .Where(it => it.TagTypeId == searchTagTypeId)
                              .Select(it => CodeOf(it.DisplayName))
                              .OfType<string>()
                              .Distinct(StringComparer.OrdinalIgnoreCase)
                              .ToList();
                if (codes.Count > 0)
                {
                    result[kv.Key] = codes;
                }
            }

            return result;
        }

        /// <summary>
        /// The pay part code is the first token of the display name.
        /// </summary>
        private static string CodeOf(string displayName)
        {
            if (displayName == null)
            {
                return null;
            }

            // Splitting into at most two parts with empty entries removed yields the first word,
            // e.g. "  100 Overtime pay" gives "100"; a blank name gives null.
            return displayName.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
        }
    }
}

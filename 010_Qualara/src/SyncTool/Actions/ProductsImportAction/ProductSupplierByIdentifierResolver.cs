/*
 * Get trims and de-duplicates the incoming identifiers, queries the product-supplier API in
 * chunks, and passes every keyed result to BuildMap, which reduces each one to at most one match
 * per identifier. BuildMap is static and takes the ambiguity callback as a parameter, so it can be
 * called without an instance. Get supplies ReportAmbiguous as that callback, and it logs each
 * supplier and identifier pair once per resolver instance. Identifiers with several distinct
 * product and variant hits map to null. Identifiers with no hits, with a failed result or with a
 * single hit whose variant has no identifier get no entry, so callers can tell ambiguous from
 * unknown with ContainsKey.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract.Extensions;

namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    /// <summary>
    /// Loads a map of supplier product identifier to our product + variant identifier via
    /// ProductSupplier/ProductSuppliersByIdentifiers (chunked), so individual products can resolve their
    /// Supplier Product Number without N+1 API calls.
    /// </summary>
    public class ProductSupplierByIdentifierResolver
    {
        /// <summary>
        /// Chunk size handed to Split in Get, which bounds how many identifiers one API request
        /// carries.
        /// </summary>
        private const int IdentifierChunkSize = 100;
        private readonly ApiClientResolver _apiResolver;
        private readonly Action<string> _logError;
        /// <summary>
        /// Keys have the form "supplierActorId|identifier" and are compared case-insensitively. An
        /// ambiguity is therefore logged once per supplier and identifier for the life of this
        /// instance, even across several Get calls.
        /// </summary>
        private readonly HashSet<string> _reportedAmbiguousIdentifiers =
            new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public ProductSupplierByIdentifierResolver(ApiClientResolver apiResolver, Action<string> logError)
        {
            _apiResolver = apiResolver;
            _logError = logError;
        }

        public Dictionary<string, SupplierProductMatch> Get(
            int supplierActorId,
            int organizationalUnitId,
            IEnumerable<string> supplierProductIdentifiers)
        {
            // Trimming happens before the case-insensitive Distinct, so " ab1" and "AB1" collapse
            // into one lookup, and blank or whitespace-only entries are dropped. The sequence must
            // not contain null elements, because Trim is called on each one.
            var identifiers = supplierProductIdentifiers
                .Select(it => it.Trim())
                .Where(it => !string.IsNullOrEmpty(it))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();

            // With nothing to look up, no API call is made and an empty case-insensitive map is
            // returned.
            if (identifiers.IsEmpty())
            {
                return new Dictionary<string, SupplierProductMatch>(StringComparer.OrdinalIgnoreCase);
            }

            var results = new List<KeyedResult<string, List<ProductSupplierByIdentifierResultItem>>>();

            // Chunks are requested one after another, and all results are gathered before any map
            // entry is built.
            foreach (var identifierChunk in identifiers.Split(IdentifierChunkSize))
            {
                results.AddRange(FetchProductSuppliersByIdentifiers(supplierActorId, organizationalUnitId, identifierChunk));
            }

            return BuildMap(results, (identifier, items) =>
            {
                ReportAmbiguous(supplierActorId, identifier, items);
            });
        }

        public static Dictionary<string, SupplierProductMatch> BuildMap(
            IEnumerable<KeyedResult<string, List<ProductSupplierByIdentifierResultItem>>> results,
            Action<string, IReadOnlyList<ProductSupplierByIdentifierResultItem>> reportAmbiguous)
        {
            var map = new Dictionary<string, SupplierProductMatch>(StringComparer.OrdinalIgnoreCase);

            foreach (var result in results)
            {
                if (result.IsSuccess())
                {
                    var identifier = result.Key.Trim();
                    // Items are de-duplicated by product id plus variant id, so repeated rows for
                    // the same product and variant count as one hit. For example, two rows of
                    // (ProductId 5, no variant) collapse to one match, while (5, variant 7) and
                    // (5, variant 8) stay as two.
                    var items = result.UnwrapValue().DistinctBy(it => (it.ProductId, it.Variant?.Id)).ToList();

                    if (!items.IsEmpty())
                    {
                        if (items.Count > 1)
                        {
                            // More than one distinct hit stores null instead of picking one, and a
                            // later result with the same trimmed key overwrites whatever an
                            // earlier one stored.
                            map[identifier] = null;
                            reportAmbiguous(identifier, items);
                        }
                        else
                        {
                            var match = CreateMatch(items[0]);

                            // CreateMatch returns null for a variant with a blank identifier, and
                            // such a hit is left out of the map entirely, so it reads as not found
                            // rather than as ambiguous.
                            if (match != null)
                            {
                                map[identifier] = match;
                            }
                        }
                    }
                }
            }

            return map;
        }

        /// <summary>
        /// Used only for the ambiguity message, where it shows "product@variant", or just the
        /// product identifier when the item has no variant.
        /// </summary>
        private static string DescribeMatch(ProductSupplierByIdentifierResultItem item)
        {
            return item.Variant != null
                ? $"{item.Product.ProductIdentifier}@{item.Variant.Identifier}"
                : item.Product.ProductIdentifier;
        }

        /// <summary>
        /// Product-level items match with a null variant identifier. Variant items match only when
        /// the variant identifier is non-blank.
        /// </summary>
        private static SupplierProductMatch CreateMatch(ProductSupplierByIdentifierResultItem item)
        {
            if (item.Variant == null)
            {
                return new SupplierProductMatch(item.Product.ProductIdentifier, null);
            }

            if (!string.IsNullOrWhiteSpace(item.Variant.Identifier))
            {
                return new SupplierProductMatch(item.Product.ProductIdentifier, item.Variant.Identifier);
            }

            return null;
        }

        private void ReportAmbiguous(
            int supplierActorId,
            string identifier,
            IReadOnlyList<ProductSupplierByIdentifierResultItem> items)
        {
            // HashSet.Add returns false for a pair that was already reported, which skips the log.
            // The candidates are sorted case-insensitively so the message text does not depend on
            // the order the API returns them.
            if (_reportedAmbiguousIdentifiers.Add($"{supplierActorId}|{identifier}"))
            {
                var matches = items
                    .Select(DescribeMatch)
                    .OrderBy(it => it, StringComparer.OrdinalIgnoreCase)
                    .AsJoinedString(null, ", ");

                _logError(string.Format(Resource.ErrAmbiguousSupplierProductNumber, identifier, matches));
            }
        }

        private IList<KeyedResult<string, List<ProductSupplierByIdentifierResultItem>>> FetchProductSuppliersByIdentifiers(
            int supplierActorId,
            int organizationalUnitId,
            IList<string> supplierProductIdentifiers)
        {
            var request = new GetProductSuppliersByIdentifiersRequest
            {
                SupplierActorId = supplierActorId,
                SupplierIdentifiers = supplierProductIdentifiers,
                OrganizationalUnitId = Optional.New(organizationalUnitId)
            };

            // Each result is keyed by one supplier identifier and holds that identifier's
            // product-supplier items, which BuildMap then consumes.
            return _apiResolver.ProductSupplierApiServiceClient
                .GetProductSuppliersByIdentifiers(request)
                .UnwrapValue();
        }
    }
}

/*
 * Resolves catalog value ids by catalog system name and value text for the sync, and can create
 * missing values. GetCatalogValue loads a catalog's values once into
 * CatalogValuesByCatalogSystemName and answers later lookups from that cache. A miss creates a new
 * value through SimpleValueClient, but only when creation was allowed at construction and
 * OnlyCompare is false. The catalog needed for creation comes from GetCatalog and is cached in
 * Catalogs, including a null result.
 */
#region

using System.Collections.Concurrent;
using Qualara.Catalogs.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using System.Text.RegularExpressions;

#endregion

namespace Qualara.SyncTool.Sync.BaseClasses;

public class CatalogHelper
{
    private readonly bool _allowToCreateCatalogValues;
    public readonly ICatalogApiServiceClient CatalogClient;
    public readonly ICatalogValueApiServiceClient CatalogValuesClient;
    public readonly Dictionary<string, Catalog> Catalogs = new();

    public readonly ConcurrentDictionary<string, CatalogValuesContainer> CatalogValuesByCatalogSystemName = new();
    public readonly ISimpleCatalogValueApiServiceClient SimpleValueClient;
    public bool OnlyCompare;

    public CatalogHelper(IAppContainer appContainer, bool allowToCreateCatalogValues)
    {
        _allowToCreateCatalogValues = allowToCreateCatalogValues;
        CatalogValuesClient = appContainer.Resolve<ICatalogValueApiServiceClient>();
        CatalogClient = appContainer.Resolve<ICatalogApiServiceClient>();
        SimpleValueClient = appContainer.Resolve<ISimpleCatalogValueApiServiceClient>();
    }

    public Catalog GetCatalog(string catalogName)
    {
        // Returns null instead of throwing when the call fails or the result code is NotExists or
        // ValidationFailed.
        var response = CatalogClient.GetCatalogBySystemName(new GetCatalogBySystemNameRequest { SystemName = catalogName });
        if (response.IsFailed) return null;
        var getCatalogResult = response.UnwrapValue();
        if (getCatalogResult.ResultCode == GetResultCode.NotExists ||
            getCatalogResult.ResultCode == GetResultCode.ValidationFailed)
            return null;

        return getCatalogResult.GetValueOrDefault();
    }

    public Optional<int> GetCatalogValue(string catalogSystemName, string value)
    {
        // A null value never reaches the cache or the create call.
        if (value == null) return null;
        if (!CatalogValuesByCatalogSystemName.TryGetValue(catalogSystemName, out var values))
        {
            // The first lookup for a catalog fetches all of its values, so later lookups in the
            // same catalog make no service call.
            var catalogValues = CatalogValuesClient.GetCatalogValues(new GetCatalogValuesRequest { CatalogSystemName = catalogSystemName }).UnwrapValue();
            values = new CatalogValuesContainer();
            foreach (var cv in catalogValues.ToList(v => v.UnwrapValue())) values.Add(cv);
            // TryAdd leaves an existing entry in place if another caller stored one first, and
            // this call goes on with its own container.
            CatalogValuesByCatalogSystemName.TryAdd(catalogSystemName, values);
        }

        if (values.TryGetValue(value, out var catalogValue))
        {
            // A key that maps to a null entry counts as found, so it returns null without trying
            // to create a value.
            if (catalogValue == null) return null;
            return Optional.New(catalogValue.Id);
        }

        // Past this point the value is unknown; with creation disabled or in compare-only mode,
        // the caller just gets null.
        if (!_allowToCreateCatalogValues || OnlyCompare) return null;

        if (!Catalogs.TryGetValue(catalogSystemName, out var catalog))
        {
            catalog = GetCatalog(catalogSystemName);
            // A null catalog is stored too, so a catalog that does not exist is not fetched again
            // on every miss.
            Catalogs.Add(catalogSystemName, catalog);
        }

        if (catalog != null)
        {
            var code = value;
            // Input such as "Blue (AB)" is split into text "Blue" and code "AB"; without that
            // pattern the whole input is both code and text.
            var m = Regex.Match(value, "^(.*) \\((.*)\\)");
            // The pattern is greedy and not anchored at the end, so "Red (X) (Y)" gives text "Red
            // (X)" and code "Y".
            if (m.Success && m.Groups.Count == 3)
            {
                code = m.Groups[2].Value;
                value = m.Groups[1].Value;
            }
            var catalogValueUpdates = new List<IModelUpdateContract<SimpleCatalogValue>>
            {
                new ChangeCatalogValueModelUpdate
                {
                    // The new value is created enabled, with its code and with the text as its
                    // "da" resource.
                    IsEnabled = Optional.New(true),
                    Code = Optional.New(code)
                },
                new CatalogValueResourceModelUpdate
                {
                    CultureName = "da",
                    Value = Optional.New(value)
                }
            };
            var simpleValueResponse = SimpleValueClient.CreateSimpleCatalogValue(new CreateSimpleCatalogValueCommand
            {
                CatalogId = catalog.Id,
                ModelUpdates = catalogValueUpdates
            });
            // A failed create adds nothing to the cache, so the next lookup of the same value
            // tries again.
            if (simpleValueResponse.IsFailed) return catalogValue != null ? Optional.New(catalogValue.Id) : null;
            var resources = new ResourceCollection<CatalogValueResource>();
            catalogValue = new CatalogValue
            {
                Code = code,
                Id = simpleValueResponse.UnwrapValue(),
                Resources = resources
            };
            resources.Add(new CatalogValueResource
            {
                CultureName = "da",
                Value = value
            });
            // The cache gets a local copy built from the returned id, code and "da" text, so it
            // matches what was sent without reloading the catalog.
            values.Add(catalogValue);
        }

        // Null here means the catalog itself could not be fetched.
        return catalogValue != null ? Optional.New(catalogValue.Id) : null;
    }
}

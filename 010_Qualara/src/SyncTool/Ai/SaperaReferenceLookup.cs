/*
 * Given a reference kind and candidate identifiers, returns the subset that already exists in the
 * catalog, compared case-insensitively. FindExisting opens a session-token scope and picks a
 * strategy by the kind label. Products, customers and suppliers are checked through InBatches,
 * which queries the API once per chunk of candidates and reports progress. The other kinds load
 * their full list and intersect it with the candidates in AllIdentifiers. An unknown kind or any
 * exception yields null.
 */
using Qualara.SyncTool.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.SyncTool.Ai;

// Read-only catalog existence lookups. The API has a batched "which of these exist"
// endpoint for products and the actors find-by-identifiers route; for the rest —
// product categories, chart of accounts, VAT types — we read the whole catalog once
// and intersect. Nothing here writes.
public static class SaperaReferenceLookup
{
  // The batched product lookup takes identifiers in the request path.
  private const int IdentifiersPerRequest = 100;

  public static HashSet<string>? FindExisting(ModelController modelController, string referenceAction, IReadOnlyCollection<string> candidates, System.Action<int, int>? progress = null)
  {
    // An empty candidate set returns an empty set without opening a session scope or calling any
    // client.
    if (candidates.Count == 0)
      return new(StringComparer.OrdinalIgnoreCase);

    try
    {
      // The catalog sequences are lazy, but AllIdentifiers reads them before the return completes,
      // so every call still runs inside this scope.
      using var sessionScope = Qualara.Core.Contract.Tokens.TokenContext.BeginScope(modelController.ActiveSessionInfo.Token);

      // Labels must match exactly, including case, and an unmatched label gives the same null as a
      // failure.
      return referenceAction switch
      {
        "Products" => Products(modelController, candidates, progress),
        "Product categories" => AllIdentifiers(ProductCategoryIdentifiers(modelController), candidates),
        "Chart of accounts" => AllIdentifiers(AccountNumbers(modelController), candidates),
        "VAT Types" => AllIdentifiers(VatTypeCodes(modelController), candidates),
        "Customers" => Actors(modelController, candidates, "Customer", progress),
        "Suppliers" => Actors(modelController, candidates, "Supplier", progress),
        _ => null
      };
    }
    catch
    {
      // Not being able to look up existing references must never fail the caller;
      // null means the existing references are unknown.
      return null;
    }
  }

  private static HashSet<string> AllIdentifiers(IEnumerable<string> existing, IReadOnlyCollection<string> candidates)
  {
    var catalog = new HashSet<string>(existing, StringComparer.OrdinalIgnoreCase);
    // The result keeps the candidates' own spelling, and candidates differing only in case
    // collapse into one entry. For example, catalog {"ABC"} and candidates {"abc","Abc"} give
    // {"abc"}.
    return new(candidates.Where(catalog.Contains), StringComparer.OrdinalIgnoreCase);
  }

  private static HashSet<string> Products(ModelController mc, IReadOnlyCollection<string> candidates, System.Action<int, int>? progress)
  {
    var client = mc.Resolve<Qualara.Inventory.Web.ServiceClients.IProductApiServiceClient>();
    // Only keys of per-identifier results that report success count as existing.
    return InBatches(candidates, progress, batch => client.GetProductInfosByIdentifiers(new()
    {
      Identifiers = batch
    }).UnwrapValue()
    .Where(it => it.IsSuccess())
    .Select(it => it.Key));
  }

  private static HashSet<string> InBatches(IReadOnlyCollection<string> candidates, System.Action<int, int>? progress, System.Func<List<string>, IEnumerable<string>> existingOf)
  {
    var found = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    var done = 0;

    foreach (var batch in candidates.Chunk(IdentifiersPerRequest))
    {
      // Null or empty keys are dropped. The chunk array is copied because the callback takes a
      // List.
      found.UnionWith(existingOf([.. batch]).Where(it => !string.IsNullOrEmpty(it)));
      done += batch.Length;

      // With 250 candidates, progress reports (100,250), (200,250) and then (250,250).
      progress?.Invoke(done, candidates.Count);
    }

    return found;
  }

  private static IEnumerable<string> ProductCategoryIdentifiers(ModelController mc)
    => mc.Resolve<Qualara.Inventory.Web.ServiceClients.IProductCategoryApiServiceClient>()
        .GetProductCategories(new()).UnwrapValue()!
        .Select(c => c.Identifier!)
        .Where(id => !string.IsNullOrEmpty(id));

  /// <summary>
  /// Account numbers are compared as their ToString text, and entries with no value are skipped.
  /// </summary>
  private static IEnumerable<string> AccountNumbers(ModelController mc)
    => mc.Resolve<Qualara.Accounting.Web.ServiceClients.IFinancialAccountApiServiceClient>()
        .GetFinancialAccounts(new()).UnwrapValue()!
        .Select(a => a.GetValueOrDefault())
        .Where(fa => fa is not null)
        .Select(fa => fa!.Number.ToString());

  private static IEnumerable<string> VatTypeCodes(ModelController mc)
    => mc.Resolve<Qualara.Accounting.Web.ServiceClients.IVatTypeApiServiceClient>()
        .GetAllVatTypes(new()).UnwrapValue()!
        .Select(v => v.Code.ToString());

  private static HashSet<string> Actors(ModelController mc, IReadOnlyCollection<string> candidates, string roleSystemName, System.Action<int, int>? progress)
  {
    var client = mc.Resolve<Qualara.Actors.Web.ServiceClients.IActorApiServiceClient>();
    // A null response for a batch contributes nothing instead of throwing. The role system name
    // limits the matches to that actor role.
    return InBatches(candidates, progress, batch => ActorIdentifiers.GetActorsByIdentifiersCompat(client, new()
    {
      Identifiers = batch,
      PropertiesToLoad = Qualara.Actors.Web.ServiceClients.ActorProperties.FieldSet,
      RoleSystemName = roleSystemName
    }).UnwrapValue()
    ?.Where(r => r.IsSuccess())
    .Select(r => r.Key) ?? []);
  }
}

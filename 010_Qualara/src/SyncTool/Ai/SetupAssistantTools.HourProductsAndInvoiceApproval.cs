/*
 * Two setup operations that each read the current state through service clients, collect planned
 * changes and problem messages, and pass both to ApplyFinanceFix together with the dry-run flag.
 * One assigns hour products to users' task assignee options after resolving user names and product
 * identifiers. The other switches purchase invoice approval on or off and sets its price tolerance
 * at a default-values settings level. Each method opens a token scope from the active session for
 * its service calls. The work in each planned change sits in a lambda, so it runs only if
 * ApplyFinanceFix invokes it.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Tokens;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai;

public sealed partial class SetupAssistantTools : ISetupAssistantTools
{
  public FinanceFixResult SetTaskAssigneeHourProducts(IReadOnlyList<TaskAssigneeHourProductChange> changes, bool dryRun)
  {
    using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);

    // Deleted users and the user with Id -1 are left out, so they can never be matched.
    var users = _modelController.Resolve<IUserApiServiceClient>().GetAllUsers(new GetAllUsersRequest())
      .UnwrapValue()
      .Where(it => it is { IsDeleted: false, Id: not -1 })
      .ToList();

    var client = _modelController.Resolve<ITaskAssigneeOptionApiServiceClient>();
    var existing = client.GetTaskAssigneeOptions(new GetTaskAssigneeOptionsRequest()).UnwrapValue().ToList();

    // Identifiers are trimmed, emptied ones dropped, and sent in batches of 200 per request. Only
    // lookups with a Success result are kept. The distinct step is case-sensitive, so " t1" and
    // "T1" are both requested, but grouping without regard to case keeps one entry under a single
    // key.
    var products = changes
      .SelectMany(it => it.HourProducts)
      .Select(it => it.Trim())
      .Where(it => it.Length > 0)
      .Distinct()
      .ToList()
      .Split(200)
      .SelectMany(part => _modelController.Resolve<IProductApiServiceClient>()
        .GetProductInfosByIdentifiers(new GetProductInfosByIdentifiersRequest { Identifiers = part.ToList() }).UnwrapValue()
        .Where(it => it.ResultCode == GetResultCode.Success).Select(it => it.UnwrapValue()))
      .GroupBy(it => it.ProductIdentifier, StringComparer.OrdinalIgnoreCase)
      .ToDictionary(it => it.Key, it => it.First(), StringComparer.OrdinalIgnoreCase);

    var productNames = products.Values.ToDictionary(it => it.Id, it => $"{it.ProductIdentifier} {it.DisplayName}");
    // An id without a known product name is shown as its number.
    string Describe(IEnumerable<int> ids) => string.Join(", ", ids.Select(id => productNames.GetValueOrDefault(id) ?? id.ToString()));

    var problems = new List<string>();
    var planned = new List<PlannedChange>();
    foreach (var change in changes)
    {
      // The change is skipped unless its user name matches exactly one user; both zero and several
      // matches are reported.
      var matches = users.Where(it => Matches(change.User, it.DisplayName, it.Name)).ToList();
      if (matches.Count != 1)
      {
        problems.Add(matches.Count == 0
          ? $"Brugeren '{change.User}' findes ikke."
          : $"Brugeren '{change.User}' er tvetydig ({matches.Count} med det navn).");
        continue;
      }

      var user = matches[0];
      var userLabel = string.IsNullOrWhiteSpace(user.DisplayName) ? user.Name : $"{user.DisplayName} ({user.Name})";

      var ids = new List<int>();
      // Within one change, identifiers are deduplicated without regard to case. An unknown
      // identifier or a non-service product is reported and skipped, and the remaining identifiers
      // still count.
      foreach (var raw in change.HourProducts.Select(it => it.Trim()).Where(it => it.Length > 0).Distinct(StringComparer.OrdinalIgnoreCase))
      {
        if (!products.TryGetValue(raw, out var product))
        {
          problems.Add($"{userLabel}: timeproduktet '{raw}' findes ikke.");
          continue;
        }

        if (product.Type != ProductKind.Service)
        {
          problems.Add($"{userLabel}: '{raw}' er ikke en ydelse (timeprodukt).");
          continue;
        }

        ids.Add(product.Id);
      }

      // If no identifier survived, nothing is planned for this user; the reasons are already in
      // problems.
      if (ids.Count == 0)
        continue;

      var option = existing.FirstOrDefault(it => it.UserId == user.Id);
      var current = option?.HourProducts ?? [];
      var currentIds = current.Select(it => it.ProductId).ToList();

      // SetEquals ignores order and repeats, so an unchanged set is reported instead of being sent
      // again.
      if (currentIds.ToHashSet().SetEquals(ids))
      {
        problems.Add($"{userLabel}: har allerede {string.Join(", ", ids.Select(id => productNames.GetValueOrDefault(id) ?? id.ToString()))}.");
        continue;
      }

      // An existing option gets a change update and a missing one gets a create update; either way
      // it carries the complete new list of ids.
      ITaskAssigneeOptionUpdate update = existing.Any(it => it.UserId == user.Id)
        ? new ChangeTaskAssigneeOptionUpdate { UserId = user.Id, HourProductIds = Optional.New<IReadOnlyList<int>>(ids) }
        : new CreateTaskAssigneeOptionUpdate { UserId = user.Id, HourProductIds = Optional.New<IReadOnlyList<int>>(ids) };

      // The description shows "(ikke sat op)" when the user had no option before.
      planned.Add(new PlannedChange($"Opgavetildeling {userLabel}: {(option is null ? "(ikke sat op)" : Describe(currentIds))} → {Describe(ids)}", () =>
      {
        var result = client.UpdateTaskAssigneeOptions(new UpdateTaskAssigneeOptionsCommand { Updates = Optional.New<IList<ITaskAssigneeOptionUpdate>>([update]) });
        // A null error code means success. Each other code becomes an InvalidOperationException,
        // which stops this planned change.
        switch (result.Error?.ErrorCode)
        {
          case null:
            return;
          case ErrorCode.AccessDenied:
            // A missing permission means the session lacks the right to edit other users'
            // assignments; other denials get a general message.
            throw new InvalidOperationException("Ingen adgang — log på Sapera med en konto der har tilladelsen til at ændre andres opgavetildeling");
          case ErrorCode.FeatureAccessDenied or ErrorCode.AppAccessDenied:
            throw new InvalidOperationException("Du har ikke adgang til at ændre opgavetildelingen");
          default:
            // Codes not handled above fall back to the error's own display text.
            throw new InvalidOperationException(result.Error.GetDisplayValue());
        }
      }));
    }

    var result = ApplyFinanceFix("Timeprodukter i opgavetildelingen", planned, problems, dryRun);
    // A real run returns the result unchanged. A dry run appends every active user and the count
    // of existing options, which helps pick valid names.
    if (!dryRun)
      return result;

    var userNames = string.Join(", ", users.Select(it => string.IsNullOrWhiteSpace(it.DisplayName) ? it.Name : $"{it.DisplayName} ({it.Name})"));
    return result with { Message = $"{result.Message} Brugere i Sapera: {userNames}. {existing.Count} bruger(e) har opgavetildeling i forvejen." };
  }

  public FinanceFixResult SetPurchaseInvoiceApproval(bool? enabled, decimal? priceTolerance, bool dryRun)
  {
    using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);

    var settings = _modelController.Resolve<ISettingsApiServiceClient>();
    // The settings are both read and written at this same level.
    var level = new LevelId { Id = 1, TypeSystemName = "DefaultValues" };

    var current = settings.GetSettingValues(new GetSettingValuesRequest
    {
      CategorySystemName = PurchaseInvoiceSettings,
      SettingSystemNames = [ApprovalFlowEnabled, ApprovalPriceTolerance],
      LevelId = level
    }).UnwrapValue();

    // A missing enabled setting counts as off. A missing tolerance stays null, so any requested
    // tolerance differs from it.
    var currentEnabled = current.FirstOrDefault(it => it.SystemName == ApprovalFlowEnabled)?.BoolValue ?? false;
    var currentTolerance = current.FirstOrDefault(it => it.SystemName == ApprovalPriceTolerance)?.DecimalValue;

    var problems = new List<string>();
    var planned = new List<PlannedChange>();

    // A null enabled leaves the flag as it is, and an equal value plans nothing.
    if (enabled is { } wanted && wanted != currentEnabled)
      planned.Add(new PlannedChange($"Godkendelsesflow for købsfakturaer: {(currentEnabled ? "til" : "fra")} → {(wanted ? "til" : "fra")}", () => settings.SetSettingValue(level, PurchaseInvoiceSettings, ApprovalFlowEnabled, wanted)));

    if (priceTolerance is { } tolerance)
    {
      // A negative tolerance is only reported. Decimal equality ignores trailing zeros, so a
      // request of 2.5 against a stored 2.50 plans nothing.
      if (tolerance < 0)
        problems.Add($"Pristolerance {tolerance}: kan ikke være negativ.");
      else if (tolerance != currentTolerance)
        planned.Add(new PlannedChange($"Pristolerance for godkendelse (pr. enhed): {(currentTolerance is { } c ? c.ToString("N2") : "(ingen)")} → {tolerance:N2}", () => settings.SetSettingValue(level, PurchaseInvoiceSettings, ApprovalPriceTolerance, tolerance)));
    }

    var result = ApplyFinanceFix("Godkendelsesflow for købsfakturaer", planned, problems, dryRun);
    // A dry run adds the current flag and tolerance to the message, plus how the approver is
    // chosen.
    return dryRun ? result with { Message = $"{result.Message} Nu: godkendelsesflow {(currentEnabled ? "til" : "fra")}, pristolerance {currentTolerance?.ToString("N2") ?? "(ingen)"} kr. pr. enhed. Godkenderen vælges blandt købsordrens ansvarlige, så de skal sættes på købsordrerne; brugere der skal godkende for andre, skal have tilladelsen til det." } : result;
  }
}

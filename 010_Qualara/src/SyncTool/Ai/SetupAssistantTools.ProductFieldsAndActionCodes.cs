/*
 * Plans and applies two kinds of setup change for the setup assistant: adding a dynamic product
 * field (product attribute) and linking it to product templates, and creating or editing action
 * codes against the organisation's financial accounts. Both public methods follow the same path:
 * open a token scope for the active session, load the current state from the service clients,
 * validate each requested item, and collect either a refusal message or a PlannedChange that pairs
 * a description with a deferred service call. The two lists and the dryRun flag then go to
 * ApplyFinanceFix. A dry run also appends a summary of the state that was loaded at the start of
 * the call.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using Qualara.SyncTool.Common;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Tokens;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.SyncTool.Ai;

public sealed partial class SetupAssistantTools : ISetupAssistantTools
{
    public FinanceFixResult CreateProductField(ProductFieldChange field, IReadOnlyList<string> templates, bool dryRun)
    {
        // The scope comes from the active session's token and is disposed only when the method
        // returns, so every service call below, including the deferred actions, is made while it
        // is open.
        using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
        var attributeClient = _modelController.Resolve<IProductAttributeApiServiceClient>();
        var templateClient = _modelController.Resolve<IProductTemplateApiServiceClient>();
        var availableTemplates = templateClient.GetProductTemplates(new GetProductTemplatesRequest()).UnwrapValue();
        // The kind is matched case-insensitively after trimming, so " Text " becomes String. An
        // unknown kind throws before any change is planned, although the templates have already
        // been fetched.
        var kind = field.Kind.Trim().ToLowerInvariant() switch
        {
            "string" or "text" or "tekst" => ProductAttributeKind.String,
            "memo" or "multiline" => ProductAttributeKind.Memo,
            "int" or "integer" => ProductAttributeKind.Int,
            "number" or "decimal" => ProductAttributeKind.Decimal,
            "bool" or "boolean" => ProductAttributeKind.Boolean,
            "date" => ProductAttributeKind.Date,
            "url" => ProductAttributeKind.Url,
            _ => throw new ArgumentException($"kind must be String, Memo, Int, Decimal, Boolean, Date or Url, not '{field.Kind}'.")
        };
        var systemName = field.SystemName.Trim();
        var displayName = string.IsNullOrWhiteSpace(field.DisplayName) ? systemName : field.DisplayName.Trim();
        var refusals = new List<string>();
        var planned = new List<PlannedChange>();
        // Any existing attribute with the same system name, ignoring case, is reused rather than
        // created again.
        var existing = attributeClient.GetProductAttributes(new GetProductAttributesRequest())
            .UnwrapValue()
            .FirstOrDefault(it => string.Equals(it.SystemName, systemName, StringComparison.OrdinalIgnoreCase));
        // Closures capture this variable. It holds the existing id, or stays null until the create
        // action below runs and stores the new id.
        int? attributeId = existing?.Id;
        // A name clash with a different kind refuses the whole request, so no template links are
        // planned either.
        if (existing != null && existing.Kind != kind)
        {
            refusals.Add($"Feltet '{existing.SystemName}' findes allerede som {existing.Kind}, ikke {kind}.");
        }
        else
        {
            if (existing == null)
            {
                // MaxLength only applies to String and Memo. For example, kind Int with MaxLength
                // 50 ends up with maxLength null, and no length preference is sent.
                var maxLength = kind is ProductAttributeKind.String or ProductAttributeKind.Memo ? field.MaxLength : null;
                planned.Add(new PlannedChange(
                    $"Opret det dynamiske felt '{displayName}' ({systemName}, {kind}{(maxLength.HasValue ? $", højst {maxLength.Value} tegn" : "")})",
                    () =>
                    {
                        var command = new CreateProductAttributeCommand
                        {
                            SystemName = systemName,
                            DisplayName = displayName,
                            Kind = kind,
                            IsEnabled = true,
                            IsRequired = false
                        };
                        if (maxLength.HasValue)
                        {
                            // The string preferences update is only attached when a length is
                            // given. Otherwise the command has no model updates.
                            command.ModelUpdates =
                            [
                                new ChangeProductAttributeStringPreferencesModelUpdate
                                {
                                    MaxLength = Optional.New(maxLength)
                                }
                            ];
                        }
                        // Writing to the captured attributeId is how template actions planned
                        // later get the id of the newly created attribute.
                        attributeId = attributeClient.CreateProductAttribute(command).UnwrapValue();
                    }));
            }
            // Template names are trimmed, blanks are dropped, and names that differ only by case
            // are handled once.
            var wanted = templates.Select(it => it.Trim())
                .Where(it => it.Length > 0)
                .Distinct(StringComparer.OrdinalIgnoreCase);
            foreach (var name in wanted)
            {
                var matches = availableTemplates.Where(it => Matches(name, it.DisplayName, it.SystemName)).ToList();
                // A name must match exactly one template through Matches. Zero or several matches
                // become refusals rather than guesses.
                if (matches.Count != 1)
                {
                    refusals.Add(matches.Count == 0
                        ? $"Produktskabelonen '{name}' findes ikke."
                        : $"'{name}' passer på {matches.Count} produktskabeloner.");
                    continue;
                }
                var template = matches[0];
                // Only an existing attribute can already be on a template. A new attribute has no
                // id yet, so this check is skipped for it.
                if (existing != null && template.Attributes.Any(it => it.ProductAttributeId == existing.Id))
                {
                    refusals.Add($"Produktskabelonen '{template.DisplayName ?? template.SystemName}' har allerede feltet '{systemName}'.");
                    continue;
                }
                planned.Add(new PlannedChange(
                    $"Sæt feltet '{displayName}' på produktskabelonen '{template.DisplayName ?? template.SystemName}'",
                    () => templateClient.UpdateProductTemplate(new UpdateProductTemplateCommand
                    {
                        EntityId = template.Id,
                        ModelUpdates =
                        [
                            new AddProductTemplateAttributeModelUpdate
                            {
                                // The id is read when the action runs, not when it is planned. If
                                // the create action has not set it by then, the link fails with
                                // this exception.
                                ProductAttributeId = attributeId
                                                     ?? throw new InvalidOperationException($"Feltet '{systemName}' blev ikke oprettet.")
                            }
                        ]
                    }).EnsureSuccess()));
            }
        }
        var result = ApplyFinanceFix("Dynamisk felt på produkter", planned, refusals, dryRun);
        if (!dryRun)
        {
            return result;
        }
        // Lists each template with its system name and attribute count as fetched at the start of
        // the call, before any planned change.
        var fields = string.Join(", ", availableTemplates.Select(it => $"{it.DisplayName ?? it.SystemName} ({it.SystemName}, {it.Attributes.Count} felter)"));
        return result with { Message = $"{result.Message} Produktskabeloner nu: {fields}." };
    }

    public FinanceFixResult SetActionCodes(IReadOnlyList<ActionCodeChange> codes, bool dryRun)
    {
        using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
        // Accounts keyed by number are used both to check newly given accounts and to name
        // accounts in descriptions.
        var accounts = LoadFinancialAccountsByNumber(_modelController.ActiveSessionInfo.OrganizationalUnitId);
        var client = _modelController.Resolve<IActionCodeApiServiceClient>();
        // Action codes are loaded once. The list serves for matching by system name and for the
        // dry-run summary.
        var existing = client.GetAllActionCodes(new GetAllActionCodesRequest()).UnwrapValue().ToList();
        var refusals = new List<string>();
        var planned = new List<PlannedChange>();
        // Duplicates are judged on the trimmed name, ignoring case, and the first occurrence wins:
        // "A1" followed by " a1 " processes only "A1".
        foreach (var item in codes.DistinctBy(it => it.SystemName.Trim(), StringComparer.OrdinalIgnoreCase))
        {
            var systemName = item.SystemName.Trim();
            // A blank system name is skipped without a refusal.
            if (systemName.Length == 0)
            {
                continue;
            }
            var current = existing.FirstOrDefault(it => string.Equals(it.SystemName, systemName, StringComparison.OrdinalIgnoreCase));
            var label = $"Forkode '{item.DisplayName?.Trim() ?? current?.DisplayName ?? systemName}' ({systemName})";
            ActionCodeAccountMode mode;
            // The mode comes from the requested kind when one is given, falls back to the existing
            // code's mode, and is required for a new code.
            if (item.Kind != null)
            {
                if (!ActionCodeKinds.TryGetValue(item.Kind.Trim(), out mode))
                {
                    refusals.Add($"{label}: ukendt type '{item.Kind}'. Brug {string.Join(", ", ActionCodeKinds.Keys)}.");
                    continue;
                }
            }
            else if (current != null)
            {
                mode = current.AccountMode;
            }
            else
            {
                refusals.Add($"{label}: en ny forkode skal have en type (kind).");
                continue;
            }
            var isPartSale = mode == ActionCodeAccountMode.PartSaleSelectedInstance;
            // A part sale takes its account from the machine, so an explicit account or any of the
            // three flags set to true is refused rather than ignored.
            if (isPartSale && (item.Account != null || item.UseCostPrice == true || item.ExemptVat == true || item.IsCostOnly == true))
            {
                refusals.Add($"{label}: et delsalg har ingen konto (maskinens lagerkonto bruges) og kan ikke bruge kostpris, være uden moms eller kun intern omkostning.");
                continue;
            }
            if (item.IsCostOnly == true && mode != ActionCodeAccountMode.CostRelatedInstance)
            {
                refusals.Add($"{label}: kun typen 'Omkostning (relateret serienummervare)' (cost_related_machine) kan være kun intern omkostning.");
                continue;
            }
            // Each setting takes the requested value, then the existing code's value, then a
            // default of false. For example, if an existing code has account 1010 and the request
            // only sets PrintOnInvoice, the code keeps 1010. A part sale forces its account to
            // null and its price and VAT flags to false, and IsCostOnly is kept only for
            // CostRelatedInstance.
            var desired = new ActionCode
            {
                SystemName = systemName,
                DisplayName = item.DisplayName?.Trim() is { Length: > 0 } name ? name : current?.DisplayName ?? systemName,
                AccountMode = mode,
                AccountNumber = isPartSale ? null : item.Account ?? current?.AccountNumber,
                UseCostPrice = isPartSale ? false : item.UseCostPrice ?? current?.UseCostPrice ?? false,
                ExemptVat = isPartSale ? false : item.ExemptVat ?? current?.ExemptVat ?? false,
                IsCostOnly = mode == ActionCodeAccountMode.CostRelatedInstance ? item.IsCostOnly ?? current?.IsCostOnly ?? false : false,
                ShouldBePrintedOnInvoice = item.PrintOnInvoice ?? current?.ShouldBePrintedOnInvoice ?? false,
                ShouldBePrintedOnSalesOrder = item.PrintOnSalesOrder ?? current?.ShouldBePrintedOnSalesOrder ?? false,
                IncludedInRevenue = item.IncludedInRevenue ?? current?.IncludedInRevenue ?? false,
                IncludedInDb = item.IncludedInDb ?? current?.IncludedInDb ?? false
            };
            // The pattern "is A or B" binds before &&, so both UseSelectedAccount and Claim need
            // an account, whether it was requested or inherited.
            if (mode is ActionCodeAccountMode.UseSelectedAccount or ActionCodeAccountMode.Claim && desired.AccountNumber == null)
            {
                refusals.Add($"{label}: {ActionCodeKindLabel(mode)} skal have en konto.");
                continue;
            }
            if (mode == ActionCodeAccountMode.Claim && desired.IsCostOnly)
            {
                refusals.Add($"{label}: en reklamation kan ikke være kun intern omkostning.");
                continue;
            }
            // Only an account supplied in this request is checked. An account carried over from
            // the existing code is not rechecked. The refusals list is passed to UsableAccount,
            // and a null result skips the item.
            if (desired.AccountNumber is int accountNumber && item.Account != null && UsableAccount(accounts, accountNumber, label, refusals) == null)
            {
                continue;
            }
            // The same description text serves as the plan line and as the basis for detecting a
            // request that changes nothing.
            var description = DescribeActionCode(desired, accounts);
            if (current == null)
            {
                // The create command sets the core fields directly and carries the remaining flags
                // in a single model update from ActionCodeFlagsUpdate.
                var command = new CreateActionCodeCommand
                {
                    SystemName = desired.SystemName,
                    DisplayName = desired.DisplayName,
                    AccountMode = desired.AccountMode,
                    AccountNumber = desired.AccountNumber,
                    UseCostPrice = desired.UseCostPrice,
                    ExemptVat = desired.ExemptVat,
                    ModelUpdates = [ActionCodeFlagsUpdate(desired)]
                };
                planned.Add(new PlannedChange($"Opret {label}: {description}", () => client.CreateActionCode(command).EnsureSuccess()));
            }
            else
            {
                var currentDescription = DescribeActionCode(current, accounts);
                // The description covers the mode, account and every flag, so an equal description
                // plus an equal display name means the request would change nothing. That case is
                // reported as a refusal.
                if (currentDescription == description && desired.DisplayName == current.DisplayName)
                {
                    refusals.Add($"{label}: er allerede sat sådan op ({currentDescription}).");
                    continue;
                }
                // Every field is sent with the merged value, so settings that were not requested
                // are rewritten with the values they already had.
                var update = new UpdateActionCodeCommand
                {
                    EntityId = current.Id,
                    ModelUpdates =
                    [
                        new ChangeActionCodeModelUpdate
                        {
                            DisplayName = Optional.New(desired.DisplayName),
                            AccountMode = Optional.New(desired.AccountMode),
                            AccountNumber = Optional.New(desired.AccountNumber),
                            UseCostPrice = Optional.New(desired.UseCostPrice),
                            ExemptVat = Optional.New(desired.ExemptVat),
                            IsCostOnly = Optional.New(desired.IsCostOnly),
                            ShouldBePrintedOnInvoice = Optional.New(desired.ShouldBePrintedOnInvoice),
                            ShouldBePrintedOnSalesOrder = Optional.New(desired.ShouldBePrintedOnSalesOrder),
                            IncludedInRevenue = Optional.New(desired.IncludedInRevenue),
                            IncludedInDb = Optional.New(desired.IncludedInDb)
                        }
                    ]
                };
                planned.Add(new PlannedChange($"Ret {label}: {currentDescription} → {description}",
                    () => client.UpdateActionCode(update).EnsureSuccess()));
            }
        }
        var result = ApplyFinanceFix("Opret og ret forkoder", planned, refusals, dryRun);
        if (!dryRun)
        {
            return result;
        }
        // The summary is built from the list loaded before any change and reads "ingen" when no
        // action codes existed.
        var after = existing.Count == 0
            ? "ingen"
            : string.Join("; ", existing.Select(it => $"{it.DisplayName} ({it.SystemName}): {DescribeActionCode(it, accounts)}"));
        return result with { Message = $"{result.Message} Forkoder nu: {after}." };
    }

    /// <summary>
    /// Gives each known mode a readable label. Any mode not listed falls back to its enum name.
    /// </summary>
    private static string ActionCodeKindLabel(ActionCodeAccountMode mode) => mode switch
    {
        ActionCodeAccountMode.Claim => "Reklamation (valgt konto)",
        ActionCodeAccountMode.PartSaleSelectedInstance => "Delsalg (linje serienummervare)",
        ActionCodeAccountMode.CostRelatedInstance => "Omkostning (relateret serienummervare)",
        ActionCodeAccountMode.CostSelectedInstance => "Omkostning (linje serienummervarer)",
        ActionCodeAccountMode.UseSelectedAccount => "Brug forkode-konto",
        ActionCodeAccountMode.UseItemManufacturerAccount => "Brug varens leverandør forkode-konto",
        ActionCodeAccountMode.UseInstanceManufacturerAccount => "Brug serienummervarens leverandør forkode-konto",
        _ => mode.ToString()
    };

    /// <summary>
    /// Builds a comma-separated summary that always starts with the mode label and always ends with
    /// the revenue and DB state. Other flags appear only when true. For example, UseSelectedAccount
    /// with account 3000, which is not in the dictionary, and ExemptVat gives "Brug forkode-konto,
    /// konto 3000, uden moms, ikke i omsætning, ikke i DB".
    /// </summary>
    private static string DescribeActionCode(ActionCode code, Dictionary<int, FinancialAccount> accounts)
    {
        var parts = new List<string> { ActionCodeKindLabel(code.AccountMode) };
        if (code.AccountNumber is int accountNumber)
        {
            parts.Add(accounts.TryGetValue(accountNumber, out var account)
                ? $"konto {accountNumber} {account.DisplayName}"
                : $"konto {accountNumber}");
        }
        if (code.UseCostPrice)
        {
            parts.Add("brug kostpris");
        }
        if (code.ExemptVat)
        {
            parts.Add("uden moms");
        }
        if (code.IsCostOnly)
        {
            parts.Add("kun intern omkostning");
        }
        if (code.ShouldBePrintedOnSalesOrder)
        {
            parts.Add("udskrives på salgsordre");
        }
        if (code.ShouldBePrintedOnInvoice)
        {
            parts.Add("udskrives på faktura");
        }
        parts.Add(code.IncludedInRevenue ? "medtages i omsætning" : "ikke i omsætning");
        parts.Add(code.IncludedInDb ? "i DB" : "ikke i DB");
        return string.Join(", ", parts);
    }

    /// <summary>
    /// Holds the flags that the create command has no direct properties for, so a new code gets
    /// them in the same call.
    /// </summary>
    private static ChangeActionCodeModelUpdate ActionCodeFlagsUpdate(ActionCode code) => new()
    {
        IsCostOnly = Optional.New(code.IsCostOnly),
        ShouldBePrintedOnInvoice = Optional.New(code.ShouldBePrintedOnInvoice),
        ShouldBePrintedOnSalesOrder = Optional.New(code.ShouldBePrintedOnSalesOrder),
        IncludedInRevenue = Optional.New(code.IncludedInRevenue),
        IncludedInDb = Optional.New(code.IncludedInDb)
    };
}

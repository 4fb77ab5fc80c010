/*
 * Holds two setup-assistant operations: a SQL health check, and a planner that changes the
 * financial account and enabled flag of incoming or outgoing payment options. The health check
 * reuses the connection string kept in _saperaConnection across calls, drops it after a login
 * failure, and asks through AskSaperaConnection for a replacement once. The planner loads the
 * active organizational unit's accounts and options, matches each requested change by name, and
 * records a reason for every change it skips. Accepted changes become PlannedChange closures that
 * send update commands; ApplyFinanceFix receives them together with the dryRun flag.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.SyncTool.Common;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.SyncTool.Ai;

public sealed partial class SetupAssistantTools : ISetupAssistantTools
{
    /// <summary>The on-the-spot Misavia check, with the chat-supplied connection held in reserve.</summary>
    private HealthCheckReport RunSqlHealthCheck()
    {
        // The first run uses whatever _saperaConnection holds, which is null until a connection
        // has been supplied.
        var result = MisaviaHealthCheck.Run(_modelController, _modelController.Model.CancellationToken, _saperaConnection);

        // A stale connection whose login no longer works: let it go, so it is asked for again
        // instead of looping on the dead one. The login failure is exactly "Login failed" — an
        // unreachable server says nothing about logins.
        var loginFailed = !result.Ran && _saperaConnection != null
            && result.Message.Contains("Login failed", StringComparison.OrdinalIgnoreCase);
        if (loginFailed)
        {
            _saperaConnection = null;
        }

        // The prompt comes either after a login failure or when the check reports the
        // MisaviaConnectionString setting as missing. Only one retry happens: the second result is
        // returned as it is, with no further prompt.
        if (loginFailed || result.MissingSetting == "MisaviaConnectionString")
        {
            // The asynchronous prompt is awaited synchronously. A null delegate, a null answer or
            // an empty answer falls through, and the first result is returned.
            var supplied = AskSaperaConnection?.Invoke().GetAwaiter().GetResult();
            if (supplied is { Length: > 0 })
            {
                // The field keeps Item1 of the migrated string, not the raw input, so later health
                // checks reuse it without prompting again.
                _saperaConnection = CredentialManager.MigrateConnectionStringPassword(supplied).Item1;
                return MisaviaHealthCheck.Run(_modelController, _modelController.Model.CancellationToken, _saperaConnection);
            }
        }

        return result;
    }


    // --- Ret udbetalings-/indbetalingsmuligheder ------------------------------------------------

    public FinanceFixResult SetPaymentOptionAccounts(string direction, IReadOnlyList<PaymentOptionAccountChange> changes, bool dryRun)
    {
        // The value is trimmed and lower-cased before matching, so " IND " counts as incoming; any
        // other word throws before anything is loaded.
        var incoming = direction.Trim().ToLowerInvariant() switch
        {
            "in" or "incoming" or "ind" => true,
            "out" or "outgoing" or "ud" => false,
            _ => throw new ArgumentException($"direction must be 'in' or 'out', not '{direction}'."),
        };
        var area = incoming ? "Indbetalingsmulighed" : "Udbetalingsmulighed";

        // Because using var disposes at the end of the method, the scope is still open while
        // ApplyFinanceFix runs at the return.
        using var scope = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);

        var ouId = _modelController.ActiveSessionInfo.OrganizationalUnitId;
        // Accounts are looked up by number here and reused by UsableAccount and AccountLabel for
        // every change.
        var accounts = LoadFinancialAccountsByNumber(ouId);

        // Both directions plan into one common shape (service client types stay out).
        var options = incoming
            ? _modelController.Resolve<IIncomingPaymentOptionApiServiceClient>()
                .GetIncomingPaymentOptionsByOrganizationalUnit(new GetIncomingPaymentOptionsByOrganizationalUnitRequest { OrganizationalUnitId = ouId.ToOptional() })
                .UnwrapGetResultValue().Items.Select(it => (it.Id, it.DisplayName, it.SystemName, it.FinancialAccountId, it.IsEnabled)).ToList()
            : _modelController.Resolve<IOutgoingPaymentOptionApiServiceClient>()
                .GetOutgoingPaymentOptionsByOrganizationalUnit(new GetOutgoingPaymentOptionsByOrganizationalUnitRequest { OrganizationalUnitId = ouId.ToOptional() })
                .UnwrapGetResultValue().Items.Select(it => (it.Id, it.DisplayName, it.SystemName, it.FinancialAccountId, it.IsEnabled)).ToList();

        var skipped = new List<string>();
        var planned = new List<PlannedChange>();

        foreach (var change in changes)
        {
            // A change that names neither an account nor an enabled state is listed as skipped
            // rather than failing the whole request.
            if (change.Account is null && change.Enabled is null)
            {
                skipped.Add($"{area} '{change.Option}': hverken konto eller aktiv/deaktiveret er angivet.");
                continue;
            }

            var matches = options.Where(it => Matches(change.Option, it.DisplayName, it.SystemName)).ToList();
            // Exactly one option must match by display name or system name. With no match the
            // message lists all display names; with two or more it reports the count.
            if (matches.Count != 1)
            {
                skipped.Add(matches.Count == 0
                    ? $"{area} '{change.Option}' findes ikke. Der er: {string.Join(", ", options.Select(it => it.DisplayName))}."
                    : $"{area} '{change.Option}' er tvetydig ({matches.Count} med det navn).");
                continue;
            }
            var option = matches[0];

            var steps = new List<string>();
            int? accountId = null;
            if (change.Account is { } number)
            {
                // When UsableAccount returns null it is expected to have added its own reason; the
                // whole change is then dropped, including any enabled-state part.
                var target = UsableAccount(accounts, number, $"{area} {option.DisplayName}", skipped);
                if (target is null)
                {
                    continue;
                }
                // An account that is already set is only reported; an enabled-state change in the
                // same request can still go ahead.
                if (option.FinancialAccountId == target.Id)
                {
                    skipped.Add($"{area} {option.DisplayName}: står allerede på {target.Number} {target.DisplayName}.");
                }
                else
                {
                    accountId = target.Id;
                    // The step text shows the current account label and then the new number and
                    // name.
                    steps.Add($"{AccountLabel(accounts, option.FinancialAccountId)} → {target.Number} {target.DisplayName}");
                }
            }

            bool? enabled = null;
            if (change.Enabled is { } wanted)
            {
                if (option.IsEnabled == wanted)
                {
                    skipped.Add($"{area} {option.DisplayName}: er allerede {(wanted ? "aktiv" : "deaktiveret")}.");
                }
                else
                {
                    enabled = wanted;
                    steps.Add(wanted ? "aktiveres" : "deaktiveres");
                }
            }
            // If both requested parts were already in place, nothing is planned for this option.
            if (steps.Count == 0)
            {
                continue;
            }

            // accountId, enabled and option are declared inside the loop, so each closure captures
            // its own values. Only the parts that differ are sent as model updates, and
            // EnsureSuccess raises on a failed update.
            planned.Add(new PlannedChange($"{area} {option.DisplayName}: {string.Join(", ", steps)}", () =>
            {
                if (incoming)
                {
                    var model = new List<IModelUpdateContract<IncomingPaymentOption>>();
                    if (accountId is { } a)
                    {
                        model.Add(new ChangeIncomingPaymentOptionModelUpdate { FinancialAccountId = Optional.New(a) });
                    }
                    if (enabled is { } e)
                    {
                        model.Add(new ChangeEnabledIncomingPaymentOptionModelUpdate { IsEnabled = e });
                    }
                    _modelController.Resolve<IIncomingPaymentOptionApiServiceClient>().UpdateIncomingPaymentOption(
                            new UpdateIncomingPaymentOptionCommand { EntityId = option.Id, OrganizationalUnitId = ouId, ModelUpdates = model })
                        .EnsureSuccess();
                }
                else
                {
                    var model = new List<IModelUpdateContract<OutgoingPaymentOption>>();
                    if (accountId is { } a)
                    {
                        model.Add(new ChangeOutgoingPaymentOptionModelUpdate { FinancialAccountId = Optional.New(a) });
                    }
                    if (enabled is { } e)
                    {
                        model.Add(new ChangeEnabledOutgoingPaymentOptionModelUpdate { IsEnabled = e });
                    }
                    _modelController.Resolve<IOutgoingPaymentOptionApiServiceClient>().UpdateOutgoingPaymentOption(
                            new UpdateOutgoingPaymentOptionCommand { EntityId = option.Id, OrganizationalUnitId = ouId, ModelUpdates = model })
                        .EnsureSuccess();
                }
            }));
        }

        // The title depends on the direction, and skipped reasons are passed along even when
        // nothing is planned.
        return ApplyFinanceFix(incoming ? "Ret indbetalingsmuligheder" : "Ret udbetalingsmuligheder", planned, skipped, dryRun);
    }
}

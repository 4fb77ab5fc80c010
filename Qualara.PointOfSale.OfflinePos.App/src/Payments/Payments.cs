/*
 * Supplies payment pieces for builds outside the Android app: a Softpay implementation that
 * reports no support and answers every payment with a technical failure, plain records for
 * terminals, integrations and Softpay settings, and device secrets kept in the outbox settings.
 */
using Qualara.PointOfSale.OfflinePos.Shared.Payments;

namespace Qualara.PointOfSale.OfflinePos.App.Payments;

/// <summary>Uden for Android-appen: intet Softpay.</summary>
public sealed class NoSoftPos : ISoftPos
{
    public bool IsSupported => false;
    /// <summary>
    /// Contacts no terminal and ignores amount and cancellation, returning an already completed
    /// task with a Technical outcome and a localized message.
    /// </summary>
    public Task<TerminalResult> PayAsync(SoftpaySettings settings, decimal amount, CancellationToken cancellation)
        => Task.FromResult(new TerminalResult(TerminalOutcome.Technical, null, null,
            Store.Localization.Texts.L("Softpay findes kun i Android-appen"), null, null));
}

public sealed record FoundTerminal(string TerminalId, string Address, bool IsApiVersion2 = false);

/// <summary>Terminal: navn på integrationen + valgt id.</summary>
public sealed record TerminalIntegration(int Id, string Name);

/// <summary>Enheds-hemmeligheder gemmes lokalt i outboxens indstillinger.</summary>
public sealed class OutboxSecrets : IDeviceSecrets
{
    private readonly Store.Outbox outbox;
    public OutboxSecrets(Store.Outbox outbox) => this.outbox = outbox;
    /// <summary>
    /// Each key is stored under a secret_ prefix, so reading "pin" looks up the setting secret_pin
    /// written by SetAsync.
    /// </summary>
    public Task<string?> GetAsync(string key) => Task.FromResult(outbox.GetSetting("secret_" + key));
    public Task SetAsync(string key, string value) { outbox.SetSetting("secret_" + key, value); return Task.CompletedTask; }
}

public sealed record SoftpaySettings(string IntegratorId, string Merchant, string Secret, bool IsSandbox);

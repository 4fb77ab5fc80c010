using Qualara.Accounting.Web.ServiceClients;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using System.Collections.Concurrent;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// DebtorCategory specific invoicing.
/// specific for rendering new invoice dialog
/// </summary>
/// <param name="access">the user online/offline state</param>
public sealed class CustomerInvoicing (RegisterAccess access)
{
    // DebtorCategory has  Ean and/or Email, but not Print, during the lifetime of the process and is stored in a concurrent dictionary
    private readonly ConcurrentDictionary<int, bool> _eanOnly = new();
    // state from Sapera: is EAN sending enabled this user?
    private bool? _eanSending = null;

    /// <summary>
    /// EAN/Email yes, Print no
    /// </summary>
    /// <returns></returns>
    public async Task<bool?> IsEanOnlyAsync(int customerId)
    {
        // cached
        if (_eanOnly.TryGetValue(customerId, out var cached))
            return cached;

        // Cache misses need the server, so when logged out the answer is unknown (null) rather
        // than false, and nothing is cached.
        if (!access.IsLoggedIn)
            return null;

        try
        {
            // The organisation setting is fetched once per instance; a failed or offline call
            // leaves it null so the next call retries.
            _eanSending ??= await IsEanSendingEnabledAsync();
            // With EAN sending disabled no customer can be e-invoice only, so false is cached
            // without asking for preferences.
            if (_eanSending != true)
                return _eanOnly[customerId] = false;

            var pref = await PreferencesAsync(customerId);
            // Null preferences fail the pattern and give false. Example: EAN yes, print no, email
            // yes with invoice-by-email yes is not EAN only; with invoice-by-email no it is.
            var computed = pref is { SupportEan: true, SupportPrint: false }
                           && (!pref.SupportEmail || !pref.SupportInvoiceByEmail);
            // Only computed online answers are cached; they stay for the instance's lifetime, so
            // later preference changes are not seen.
            return _eanOnly[customerId] = computed;
        }
        catch (OfflineException)
        {
            // Offline during a call yields unknown and leaves no cache entry.
            return null;
        }
    }
    /// <summary>
    /// Ean sending enabled ? This is an organizationsetting
    /// </summary>
    /// <returns></returns>
    public async Task<bool?> IsEanSendingEnabledAsync()
    {
        if (!access.IsLoggedIn)
            return null;

        var settings = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<ISettingsApiServiceAsyncClient>().GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
            {
                CategorySystemName = "EanInvoiceCategory",
                SettingSystemNames = ["IsEanSendingEnabled"],
                LevelId = new LevelId { Id = access.OrganizationalUnitId, TypeSystemName = "OrganizationalUnit" }
            })).UnwrapValue(), nameof(IsEanSendingEnabledAsync));

        // A missing setting value counts as disabled.
        return settings.FirstOrDefault()?.BoolValue ?? false;
    }

    /// <summary>
    /// Is there an EAN address on this actor?
    /// </summary>
    /// <returns>Null when offline</returns>
    public async Task<bool?> SupportsEanAsync(int customerId)
    {
        if (!access.IsLoggedIn)
            return null;
        var pref = await PreferencesAsync(customerId);
        return pref?.SupportEan ?? false;
    }

    /// <summary>
    /// Returns null when the server sends no preferences; callers treat that as no EAN.
    /// </summary>
    private Task<DebtorCategoryPreferences> PreferencesAsync(int customerId) =>
        access.Session.CallAsync(async clients =>
            (await clients.Resolve<IDebtorCategoryApiServiceAsyncClient>().GetActorDebtorPreferencesAsync( new GetActorDebtorPreferencesRequest
                {
                    ActorId = customerId,
                    OrganizationalUnitId = access.OrganizationalUnitId.ToOptional()
                })).UnwrapValue()
                .GetValueOrDefault(), nameof(PreferencesAsync));
}

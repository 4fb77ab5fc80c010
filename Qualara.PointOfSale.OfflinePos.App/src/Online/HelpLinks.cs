using System.Collections.Concurrent;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// The online in-page help-link set. The payload is <b>per tag</b>: <c>UrlAsync(tag)</c> asks
/// the host for the <i>single</i> URL of that tag. <see cref="Title"/> stays the static
/// <c>Texts["Hjælp"]</c>; only the URL gains EN localization
/// (<see cref="Localized"/>'s <c>/da/</c>→<c>/en/</c> seam).
/// </summary>
public sealed class HelpLinks(RegisterAccess access, Texts t) : IHelpLinks {
  private RegisterAccess access = access;
  private Texts t = t;

  // Tags already resolved this session (incl. null = "not resolvable").
  private readonly ConcurrentDictionary<string, string?> _fetched = new();

  public string Title => t["Hjælp"];

  /// <summary>
  /// The card URL for <paramref name="helpTag"/>, lazily fetched once via the service client;
  /// <see cref="_fetched"/> remembers the attempt for this session so later calls skip the
  /// network and read the cached setting.
  /// </summary>
  public async Task<string?> UrlAsync(string helpTag) {
    // The setting key is the tag with a "help-url-" prefix, so "sale" is stored as
    // "help-url-sale".
    var key = "help-url-" + helpTag;

    // Only one fetch per tag per session. When logged out there is no fetch, but a URL cached
    // earlier is still returned.
    if (!_fetched.ContainsKey(helpTag) && access.IsLoggedIn) {
      try {
        var url = await access.Session.CallAsync(async clients => {
          var client = clients.Resolve<IHelpTagApiServiceAsyncClient>();
          var response = await client.GetHelpTagBySystemNameAsync(
            new GetHelpTagBySystemNameRequest { SystemName = helpTag });

          // An unknown tag or an empty value yields null, and null is cached as "not resolvable".
          return response.UnwrapValue().GetValueOrDefault()?.HelpPageUrl;
        }, nameof(UrlAsync));

        // only a reachable/unknown result is cached — a thrown MisaviaCallException leaves the tag
        // unattempted, so the next call retries
        access.Cache.SetSetting(key, string.IsNullOrWhiteSpace(url) ? null : url.Trim());
        _fetched[helpTag] = url;
      } catch (MisaviaCallException) {
        // best-effort: no URL this time — the tag stays unattempted, refetch later
      }
    }

    var stored = access.Cache.GetSetting(key);

    // The cache holds the URL as the host sent it, so a language switch takes effect on the next
    // call without a refetch.
    return stored is null ? null : Localized(stored);
  }

  /// <summary>
  /// Replaces every "/da/" segment, so ".../da/kasse" becomes ".../en/kasse". URLs without that
  /// segment stay unchanged.
  /// </summary>
  private string Localized(string url) =>
    t.IsEnglish
      ? url.Replace("/da/", "/en/")
      : url;
}

using Qualara.PointOfSale.OfflinePos.JalbeZa;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Components;

/// <summary>
/// Visible result of an online screen <c>loader</c> (ADR-0010, rule 5): an empty
/// list has to be able to mean "loaded - nothing here", never "loading hung".
/// Every phone screen that fetches live data wraps its load in <see cref="RunAsync"/>
/// and shows the returned message instead of a blank screen:
/// <code>
/// @if (loadError is not null) { &lt;Banner&gt;@loadError&lt;/Banner&gt; }
///
/// protected override async Task OnInitializedAsync() =>
///     loadError = await Safe.RunAsync(async () => items = (await svc.LoadAsync()).ToList());
/// </code>
/// Cache fallbacks stay inside the load lambda (<c>try { ... } catch (OfflineException) { FromCache(); }</c>),
/// so going offline shows the cached list, while any other failure is reported here.
/// </summary>
public sealed class SafeLoad
{
    /// <summary>Runs <paramref name="load"/>; returns null on success, a short user-facing message otherwise.</summary>
    public async Task<string?> RunAsync(Func<Task> load)
    {
        try
        {
            await load();
            return null;
        }
        catch (OfflineException)
        {
            // Normally handled inside the load lambda (cache fallback); this is the safety net.
            return null;
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            return "Kunne ikke hente fra Sapera: " + e.Message;
        }
    }
}

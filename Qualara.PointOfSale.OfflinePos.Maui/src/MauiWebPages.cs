/*
 * Opens an address in a modal WebPage pushed over the first window's page, with the work run on
 * the main thread.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace Qualara.PointOfSale.OfflinePos.Maui;

public sealed class MauiWebPages : IWebPages
{
    public bool IsAvailable => true;

    public Task OpenAsync(string title, Uri address, string? authorizationToken) =>
        MainThread.InvokeOnMainThreadAsync(async () =>
        {
            var current = Application.Current?.Windows.Count > 0
                ? Application.Current.Windows[0].Page?.Navigation
                : null;

            // With no window or no page, the task completes without opening anything.
            if (current is null)
            {
                return;
            }

            await current.PushModalAsync(new WebPage(title, address, authorizationToken));
        });
}

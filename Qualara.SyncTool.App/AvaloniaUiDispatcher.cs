/*
 * Runs SyncTool callbacks on Avalonia's UI thread. OnUI runs them inline when already there, and
 * otherwise queues them or waits for them. The async forms and Post always go through
 * Dispatcher.UIThread.
 */
using System;
using System.Threading.Tasks;
using Avalonia.Threading;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.UI.Avalonia;

/// <summary>The SyncTool's UI thread (<see cref="UiBridge"/>) in the desktop program: Avalonia's dispatcher.</summary>
public sealed class AvaloniaUiDispatcher : IUiDispatcher
{
    public bool IsOnUiThread => Dispatcher.UIThread.CheckAccess();

    /// <summary>
    /// On the UI thread the action runs at once, whatever fireAndForget says. Off it, true queues
    /// and returns, while false blocks until the action has run.
    /// </summary>
    public void OnUI(Action action, bool fireAndForget = true)
    {
        if (IsOnUiThread)
        {
            action();
        }
        else if (fireAndForget)
        {
            Dispatcher.UIThread.Post(action);
        }
        else
        {
            Dispatcher.UIThread.Invoke(action);
        }
    }

    public Task OnUIAsync(Action action) => Dispatcher.UIThread.InvokeAsync(action).GetTask();

    public Task<T> OnUIAsync<T>(Func<T> func) => Dispatcher.UIThread.InvokeAsync(func).GetTask();

    public void Post(Action action) => Dispatcher.UIThread.Post(action);
}

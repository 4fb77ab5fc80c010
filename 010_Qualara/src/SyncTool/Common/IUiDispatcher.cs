/*
 * Declares ways to hand work to the UI thread: OnUI with a fire-and-forget flag that defaults to
 * true, awaitable OnUIAsync, and Post.
 */
using System;
using System.Threading.Tasks;

namespace Qualara.SyncTool.Common
{
  /// <summary>Runs work on the user-interface thread.</summary>
  public interface IUiDispatcher
  {
    bool IsOnUiThread { get; }

    void OnUI(Action action, bool fireAndForget = true);

    Task OnUIAsync(Action action);

    Task<T> OnUIAsync<T>(Func<T> func);

    void Post(Action action);
  }
}

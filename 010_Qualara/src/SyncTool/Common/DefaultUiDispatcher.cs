namespace Qualara.SyncTool.Common
{
    /// <summary>
    /// The dispatcher without a user interface (console, scheduled jobs): work runs at once on the
    /// calling thread.
    /// </summary>
    public class DefaultUiDispatcher : IUiDispatcher
    {
        public bool IsOnUiThread => true;

        public void OnUI(Action action, bool fireAndForget = true) => action();

        public Task OnUIAsync(Action action)
        {
            action();
            return Task.CompletedTask;
        }

        public Task<T> OnUIAsync<T>(Func<T> func) => Task.FromResult(func());

        public void Post(Action action) => action();
    }
}

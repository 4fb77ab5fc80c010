/*
 * Schedules work as queued actions and functions, optionally delayed or named, as long-running
 * tasks, and as retried runs. The retry forms take an action name and a maxRetries that defaults
 * to 20, and some take funcs whose bool result is named as the success flag. RunWithRetries also
 * has synchronous void forms, one of them driven by RetryOptions.
 */
using System;
using System.Threading.Tasks;

namespace Qualara.Core.Tasks
{
    public interface ITaskQueue
    {
        Task QueueAsync(Action action);

        Task QueueWithDelayAsync(Action action, TimeSpan delay);

        Task<T> QueueAsync<T>(Func<T> func);

        Task<T> QueueAsync<T>(Func<Task<T>> func);

        Task QueueAsync(Func<Task> func);

        Task QueueAsync(string actionName, Func<Task> func);

        Task RunLongRunningAsync(Action action);

        Task RunLongRunningAsync(Func<Task> func);

        Task RunWithDelayAsync(Action action, TimeSpan interval);

        Task RunWithRetriesAsync(
            string actionName,
            Func<Task<bool>> taskThatReturnsSuccessFactory,
            int maxRetries = 20);

        Task RunWithRetriesAsync(string actionName, Func<Task> taskFactory, int maxRetries = 20);

        Task RunWithRetriesAsync(string actionName, Action action, int maxRetries = 20);

        Task RunWithRetriesAsync(string actionName, Func<bool> funcThatReturnsSuccess, int maxRetries = 20);

        void RunWithRetries(string actionName, Action action, int maxRetries = 20);

        void RunWithRetries(RetryOptions options, Func<bool> funcThatReturnsSuccess);
    }
}

/*
 * Shortcuts to ITaskQueue.RunWithRetries(RetryOptions, Func<bool>). One builds default options
 * from an action name; the other adapts an Action that counts as success unless it throws, so it
 * is retried only on exceptions.
 */
using System;

namespace Qualara.Core.Tasks
{
    public static class TaskQueueExtensions
    {
        public static void RunWithRetries(
            this ITaskQueue taskQueue,
            string actionName,
            Func<bool> funcThatReturnsSuccess)
        {
            taskQueue.RunWithRetries(RetryOptions.WithActionName(actionName), funcThatReturnsSuccess);
        }

        public static void RunWithRetries(
            this ITaskQueue taskQueue,
            RetryOptions retryOptions,
            Action action)
        {
            taskQueue
                .RunWithRetries(retryOptions, () =>
                {
                    action.Invoke();
                    return true;
                });
        }
    }
}

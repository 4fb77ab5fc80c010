/*
 * Runs actions and async functions on the thread pool and raises the static TaskStarted event as
 * each queued body begins. Most overloads log any exception and then rethrow it into the returned
 * task. The retry helpers repeat an operation until it reports success, waiting between attempts
 * with a delay that doubles up to the RetryOptions cap. When the attempts run out they throw
 * OperationFailedException. The async retry path awaits Task.Delay, while RunWithRetries blocks
 * its thread with Thread.Sleep; both follow the same counting and backoff rules.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Exceptions;
using Qualara.Core.Logging.Performance;

namespace Qualara.Core.Tasks
{
    public class TaskQueue : ITaskQueue
    {
        /// <summary>
        /// Static, so subscribers hear from every TaskQueue instance. Handlers run on the worker
        /// thread before the body, and an exception from a handler faults the task just as one from
        /// the body does.
        /// </summary>
        public static event EventHandler TaskStarted;
        private readonly ILog _log;

        public TaskQueue(ILog<TaskQueue> log)
        {
            _log = log;
        }

        /// <summary>
        /// Returns a delegate that raises TaskStarted, runs the action, and logs then rethrows any
        /// exception, so the Task built from it still faults.
        /// </summary>
        private Action WrapAction(Action action)
            => () =>
            {
                try
                {
                    RaiseTaskStarted();
                    action();
                }
                catch (Exception ex)
                {
                    _log.Error(ExceptionTranslator.ToString(ex));
                    throw;
                }
            };

        /// <summary>
        /// Exceptions thrown while func creates its task and faults inside the returned task are
        /// both logged and rethrown.
        /// </summary>
        private Func<Task> WrapFunc(Func<Task> func)
            => async () =>
            {
                try
                {
                    RaiseTaskStarted();
#pragma warning disable CA1031 // Do not catch general exception types
                    await func();
                }
#pragma warning restore CA1031 // Do not catch general exception types
                catch (Exception ex)
                {
                    _log.Error(ExceptionTranslator.ToString(ex));
                    throw;
                }
            };

        private void RaiseTaskStarted()
        {
            TaskStarted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// StartNew without a scheduler argument uses TaskScheduler.Current, so a call made from
        /// inside a task with a custom scheduler queues the action there.
        /// </summary>
        public Task QueueAsync(Action action) => Task.Factory.StartNew(WrapAction(action));

        public Task QueueWithDelayAsync(Action action, TimeSpan delay)
        {
            return Task.Delay(delay)
                       .ContinueWith(_ => QueueAsync(action));
        }

        /// <summary>
        /// Unlike the other overloads, this one does not log exceptions from func; they only fault
        /// the returned task.
        /// </summary>
        public Task<T> QueueAsync<T>(Func<T> func)
            => Task.Run(() =>
            {
                RaiseTaskStarted();
                return func();
            });

        public Task QueueAsync(Func<Task> func)
            => QueueAsync(null, func);

        public Task QueueAsync(string actionName, Func<Task> func)
            => Task.Run(async () =>
            {
                RaiseTaskStarted();
                try
                {
#pragma warning disable CA2000 // Dispose objects before losing scope
#pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void
                    // A null resource is allowed in a using statement. When actionName is null, as
                    // from QueueAsync(Func<Task>), no elapsed time is logged.
                    using (actionName != null ? _log.LogElapsedTime(actionName) : null)
                    {
                        await func();
                    }
                }
                catch (Exception ex)
                {
                    _log.Error(ExceptionTranslator.ToString(ex));
                    throw;
                }
            });

        public Task<T> QueueAsync<T>(Func<Task<T>> func)
            => Task.Run(async () =>
            {
                RaiseTaskStarted();
                try
                {
                    return await func();
                }
                catch (Exception ex)
                {
                    _log.Error(ExceptionTranslator.ToString(ex));
                    throw;
                }
            });

        /// <summary>
        /// LongRunning asks the scheduler for a dedicated thread instead of a pool thread for this
        /// action.
        /// </summary>
        public Task RunLongRunningAsync(Action action) => Task.Factory.StartNew(WrapAction(action), TaskCreationOptions.LongRunning);

        /// <summary>
        /// The task from StartNew is unwrapped, so the returned task completes when the task from
        /// func finishes.
        /// </summary>
        public Task RunLongRunningAsync(Func<Task> func) => Task.Factory.StartNew(WrapFunc(func), TaskCreationOptions.LongRunning).Unwrap();

        /// <summary>
        /// The wrapped action runs inside the continuation once the delay ends, so its exception
        /// faults the returned task.
        /// </summary>
        public Task RunWithDelayAsync(Action action, TimeSpan interval) => Task.Delay(interval).ContinueWith(_ => WrapAction(action)());

        /// <summary>
        /// Queues the async retry loop; the returned task completes when the loop ends and faults
        /// with OperationFailedException if every attempt fails.
        /// </summary>
        public Task RunWithRetriesAsync(
            string actionName,
            Func<Task<bool>> taskThatReturnsSuccessFactory,
            int maxRetries)
            => QueueAsync(() => DoRunWithRetriesAsync(
                RetryOptions.WithActionName(actionName).WithMaxRetries(maxRetries),
                taskThatReturnsSuccessFactory));

        /// <summary>
        /// Awaits Task.Delay between attempts, so no thread is held during the waits.
        /// </summary>
        private async Task DoRunWithRetriesAsync(
            RetryOptions options,
            Func<Task<bool>> taskThatReturnsSuccessFactory)
        {
            int? timeout = default;
            bool shouldRepeat = true;
            int retriesLeft = options.MaxRetries;
            Exception lastException = null;

            while (true)
            {
                bool taskResult;
                // Each attempt gets its own elapsed-time scope, disposed before the wait, so the
                // delay is not counted in the attempt's time.
                using (var elapsedLog = _log.LogElapsedTime(options.ActionName))
                {
                    try
                    {
                        taskResult = await taskThatReturnsSuccessFactory();
                        // An exception skips this assignment, so shouldRepeat keeps the true value
                        // it had when the attempt began.
                        shouldRepeat = !taskResult;
                    }
                    catch (RetryableException lastRetryableException)
                    {
                        // A RetryableException is retried and kept as the final inner exception
                        // without being logged; any other exception is logged and then retried
                        // too.
                        lastException = lastRetryableException;
                    }
#pragma warning disable CA1031 // Do not catch general exception types
                    catch (Exception ex)
                    {
                        lastException = ex;
                        _log.Error(ex.ToExceptionTranslatorString());
                    }
#pragma warning restore CA1031 // Do not catch general exception types

                    if (shouldRepeat)
                    {
                        elapsedLog.AppendInfo("with error");
                    }
                }

                if (!shouldRepeat)
                {
                    break;
                }

                // MaxRetries counts all attempts, the first included. With 3, attempts 1 and 2
                // fail and wait, attempt 3 fails and brings retriesLeft to 0, and the loop ends.
                // The value needs to be at least 1, because the countdown stops only at exactly
                // zero.
                if (--retriesLeft == 0)
                {
                    break;
                }

                // The wait doubles from FirstTimeoutInSeconds up to MaxTimeoutInSeconds; with the
                // defaults of 1 and 20, the waits are 1, 2, 4, 8, 16, 20, 20 and so on seconds.
                timeout = Math.Min(
                    options.MaxTimeoutInSeconds,
                    timeout.HasValue ? timeout.Value * 2 : options.FirstTimeoutInSeconds);
                _log.Info($"{options.ActionName} will be retried in {timeout} seconds, {retriesLeft} attempts left.");
                await Task.Delay(TimeSpan.FromSeconds(timeout.Value));
            }

            // Reached with shouldRepeat true only when the last attempt failed; a success breaks
            // out of the loop with it false.
            if (shouldRepeat)
            {
                throw new OperationFailedException($"{options.ActionName} failed after {options.MaxRetries} retries",
                    lastException);
            }
        }

        /// <summary>
        /// Counts a task that completes as a success, so only exceptions cause another attempt.
        /// </summary>
        public Task RunWithRetriesAsync(string actionName, Func<Task> taskFactory, int maxRetries)
        {
            return RunWithRetriesAsync(
                actionName,
                async () =>
                {
                    await taskFactory();
                    return true;
                },
                maxRetries);
        }

        /// <summary>
        /// The lambda returns bool, so this call resolves to the Func&lt;bool&gt; overload and runs
        /// the blocking retry loop on a queued task.
        /// </summary>
        public Task RunWithRetriesAsync(string actionName, Action action, int maxRetries)
        {
            return RunWithRetriesAsync(
                actionName,
                () =>
                {
                    action();
                    return true;
                },
                maxRetries);
        }

        /// <summary>
        /// Runs the synchronous RunWithRetries through QueueAsync(Action), so its Thread.Sleep
        /// waits hold that worker thread.
        /// </summary>
        public Task RunWithRetriesAsync(string actionName, Func<bool> funcThatReturnsSuccess, int maxRetries)
        {
            return QueueAsync(() => RunWithRetries(RetryOptions.WithActionName(actionName).WithMaxRetries(maxRetries),
                funcThatReturnsSuccess)
            );
        }

        /// <summary>
        /// Blocks the caller for the whole loop, waits included, and throws
        /// OperationFailedException directly to the caller.
        /// </summary>
        public void RunWithRetries(string actionName, Action action, int maxRetries)
            => RunWithRetries(
                RetryOptions.WithActionName(actionName).WithMaxRetries(maxRetries),
                () =>
                {
                    action();
                    return true;
                });

        /// <summary>
        /// Uses the same attempt counting, backoff and exception handling as DoRunWithRetriesAsync,
        /// but runs on the calling thread.
        /// </summary>
        public void RunWithRetries(RetryOptions options, Func<bool> funcThatReturnsSuccess)
        {
            int? timeout = default;
            bool shouldRepeat = true;
            int retriesLeft = options.MaxRetries;
            Exception lastException = null;

            while (true)
            {
                using (var elapsedLog = _log.LogElapsedTime(options.ActionName))
                {
                    try
                    {
                        shouldRepeat = !funcThatReturnsSuccess();
                    }
                    catch (RetryableException lastRetryableException)
                    {
                        lastException = lastRetryableException;
                    }
#pragma warning disable CA1031 // Do not catch general exception types
                    catch (Exception ex)
                    {
                        lastException = ex;
                        _log.Error(ex.ToExceptionTranslatorString());
                    }
#pragma warning restore CA1031 // Do not catch general exception types

                    if (shouldRepeat)
                    {
                        elapsedLog.AppendInfo("with error");
                    }
                }

                if (!shouldRepeat)
                {
                    break;
                }

                if (--retriesLeft == 0)
                {
                    break;
                }

                timeout = Math.Min(
                    options.MaxTimeoutInSeconds,
                    timeout.HasValue ? timeout.Value * 2 : options.FirstTimeoutInSeconds);
                _log.Info($"{options.ActionName} will be retried in {timeout} seconds, {retriesLeft} attempts left.");
                Thread.Sleep(TimeSpan.FromSeconds(timeout.Value));
            }

            if (shouldRepeat)
            {
                throw new OperationFailedException($"{options.ActionName} failed after {options.MaxRetries} retries",
                    lastException);
            }
        }
    }
}

/*
 * Immutable settings for TaskQueue's retry loops: the action name used in logs, the total number
 * of attempts, and the first and largest wait between attempts, in seconds.
 */
namespace Qualara.Core.Tasks
{
    public record RetryOptions
    {
        /// <summary>
        /// The private constructor leaves WithActionName as the only entry point; the other methods
        /// return modified copies through with.
        /// </summary>
        private RetryOptions() { }

        /// <summary>
        /// By default a retry loop makes 20 attempts and caps each wait at 20 seconds.
        /// </summary>
        internal const int DefaultMaxRetries = 20;
        internal const int DefaultMaxTimeout = 20;

        public string ActionName { get; init; }

        public int MaxRetries { get; init; } = DefaultMaxRetries;

        public int FirstTimeoutInSeconds { get; init; } = 1;

        public int MaxTimeoutInSeconds { get; init; } = DefaultMaxTimeout;

        public static RetryOptions WithActionName(string actionName) => new RetryOptions { ActionName = actionName };

        public RetryOptions WithMaxRetries(int maxRetries) => this with { MaxRetries = maxRetries };

        public RetryOptions FirstTimeout(int firstTimeoutInSeconds) => this with { FirstTimeoutInSeconds = firstTimeoutInSeconds };

        public RetryOptions MaxTimeout(int maxTimeoutInSeconds) => this with { MaxTimeoutInSeconds = maxTimeoutInSeconds };
    }
}

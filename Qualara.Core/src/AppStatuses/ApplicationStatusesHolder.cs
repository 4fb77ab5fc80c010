/*
 * Stores application statuses as code-to-message pairs in a concurrent dictionary. Setting or
 * clearing a single code changes the store first and then raises the matching event on the calling
 * thread. The bulk Clear and Init methods replace the contents without raising any events. Init
 * takes the same key/value list shape that GetAllStatuses returns.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.Core.AppStatuses
{
    public class ApplicationStatusesHolder
    {
        private readonly ConcurrentDictionary<string, string> _statuses = new ConcurrentDictionary<string, string>();

        public event EventHandler<ApplicationStatusClearedEventArgs> ApplicationStatusCleared;
        public event EventHandler<ApplicationStatusSatEventArgs> ApplicationStatusSat;

        public void SetStatus(string code, string message)
        {
            // The message is checked before the code, so when both are blank the exception names
            // message. Whitespace-only values count as missing, the same as null.
            if (string.IsNullOrWhiteSpace(message))
            {
                throw new ArgumentNullException(nameof(message));
            }

            if (string.IsNullOrWhiteSpace(code))
            {
                throw new ArgumentNullException(nameof(code));
            }

            // Overwrites any existing message for the code. The event is raised even when the
            // message has not changed.
            _statuses[code] = message;
            ApplicationStatusSat?.Invoke(this, new ApplicationStatusSatEventArgs(code, message));
        }

        /// <summary>
        ///     Clear status for matching code
        /// </summary>
        /// <param name="code"></param>
        /// <returns> Returns <c>true</c> if deleted known code</returns>
        public bool ClearStatus(string code)
        {
            if (string.IsNullOrWhiteSpace(code))
            {
                throw new ArgumentNullException(nameof(code));
            }

            if (!_statuses.ContainsKey(code))
            {
                return false;
            }

            // TryRemove can still fail if another thread removes the code after the check above.
            // In that case no event is raised and false is returned.
            var result = _statuses.TryRemove(code, out var _);
            if (result)
            {
                ApplicationStatusCleared?.Invoke(this, new ApplicationStatusClearedEventArgs(code));
            }

            return result;
        }

        public string GetStatus(string code)
        {
            // Returns null for a code that is not stored.
            if (!_statuses.ContainsKey(code))
            {
                return null;
            }

            return _statuses[code];
        }

        /// <summary>
        /// Empties the store without raising ApplicationStatusCleared for the removed codes.
        /// </summary>
        public void Clear()
        {
            _statuses.Clear();
        }

        public List<KeyValuePair<string, string>> GetAllStatuses()
        {
            // ToList returns a new list, so changing it does not affect the store.
            return _statuses.ToList();
        }

        public void Init(List<KeyValuePair<string, string>> initialStates)
        {
            // Existing statuses are dropped first, so a null list leaves the store empty. If the
            // input repeats a key, the last value wins.
            _statuses.Clear();
            if (initialStates != null)
            {
                foreach (var status in initialStates)
                {
                    _statuses[status.Key] = status.Value;
                }
            }
        }
    }
}

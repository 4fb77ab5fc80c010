/*
 * A thread-safe list of messages in which every member takes the same lock. Enumeration walks a
 * copy taken under that lock, so Add or Clear on another thread during a foreach neither throws
 * nor shows up in it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.SyncTool.Common
{
    public sealed class SyncMessageList : IEnumerable<string>
    {
        private readonly object _gate = new object();
        private readonly List<string> _items = new List<string>();

        public int Count
        {
            get
            {
                lock (_gate)
                {
                    return _items.Count;
                }
            }
        }

        /// <summary>
        /// Count and this[] each lock separately, so a loop over both can see a Clear in between;
        /// enumerate or call ToList for a consistent view.
        /// </summary>
        public string this[int index]
        {
            get
            {
                lock (_gate)
                {
                    return _items[index];
                }
            }
        }

        public void Add(string message)
        {
            lock (_gate)
            {
                _items.Add(message);
            }
        }

        public void Clear()
        {
            lock (_gate)
            {
                _items.Clear();
            }
        }

        public List<string> ToList()
        {
            lock (_gate)
            {
                return _items.ToList();
            }
        }

        public IEnumerator<string> GetEnumerator()
        {
            return ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

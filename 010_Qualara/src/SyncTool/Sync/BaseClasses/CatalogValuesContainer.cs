/*
 * Indexes catalog values three ways, by "name (code)", by name and by code. Concurrent
 * dictionaries let several threads add values and look them up at the same time.
 */
using System.Collections.Concurrent;
using Qualara.Catalogs.Web.ServiceClients;

namespace Qualara.SyncTool.Sync.BaseClasses
{
    public class CatalogValuesContainer
    {
        public ConcurrentDictionary<string, CatalogValue> ValuesByCode = new ConcurrentDictionary<string, CatalogValue>();
        public ConcurrentDictionary<string, CatalogValue> ValuesByCodeAndName = new ConcurrentDictionary<string, CatalogValue>();
        public ConcurrentDictionary<string, CatalogValue> ValuesByName = new ConcurrentDictionary<string, CatalogValue>();

        public bool TryGetValue(string valueCodeOrName, out CatalogValue catalogValue)
        {
            // The combined key is tried first, then the name, then the code, so a string that is
            // one value's name and another value's code resolves to the name.
            return  ValuesByCodeAndName.TryGetValue(valueCodeOrName, out catalogValue)
                || ValuesByName.TryGetValue(valueCodeOrName, out catalogValue)
                || ValuesByCode.TryGetValue(valueCodeOrName, out catalogValue);
        }

        public void Add(CatalogValue val)
        {
            // TryAdd keeps the first value for each key, so a later value with the same name is
            // reachable only by its combined key or its code. A null code gives a combined key
            // ending in " ()" and no code entry.
            ValuesByCodeAndName.TryAdd(val.Value + " (" + val.Code + ")", val);
            ValuesByName.TryAdd(val.Value, val);
            if (val.Code != null)
            {
                ValuesByCode.TryAdd(val.Code, val);
            }
        }
    }
}

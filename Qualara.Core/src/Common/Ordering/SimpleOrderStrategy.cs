/*
 * Assigns consecutive Order values starting at 0. Items whose keys appear in orderedKeys come
 * first, in that sequence. All other items follow, sorted case-insensitively by their additional
 * order key and then by Id. Every listed key must match an item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract;

namespace Qualara.Core.Common.Ordering
{
    public class SimpleOrderStrategy : IOrderStrategy
    {
        public void Order(IEnumerable<IOrderable> items, IReadOnlyList<int> orderedKeys)
        {
            Order<int>(items, orderedKeys);
        }

        public void Order<TOrderKey>(IEnumerable<IOrderable<TOrderKey>> items, IReadOnlyList<TOrderKey> orderedKeys)
            where TOrderKey : IComparable<TOrderKey>
        {
            List<IOrderable<TOrderKey>> itemsList = items.ToList();
            if (itemsList == null)
                throw new ArgumentNullException(nameof(itemsList));

            // An empty item set returns before orderedKeys is checked, so null or empty keys are
            // accepted only in that case.
            if (!itemsList.Any())
                return;

            if (orderedKeys == null || !orderedKeys.Any())
                throw new ArgumentNullException(nameof(orderedKeys));

            var notFoundKeys = new List<TOrderKey>();
            var orderedItems = new List<IOrderable<TOrderKey>>();

            foreach (TOrderKey key in orderedKeys)
            {
                IOrderable<TOrderKey> item = itemsList.FirstOrDefault(x => x.GetOrderKey().CompareTo(key) == 0);
                if (item != null)
                    orderedItems.Add(item);
                else
                    notFoundKeys.Add(key);
            }

            // Missing keys are collected first, so the exception lists all of them at once.
            if (notFoundKeys.Any())
                throw new InvalidOperationException("Entities with following ids don't exist: " + string.Join(", ", notFoundKeys));

            // The Id tie-break casts each unlisted item to IDomainEntity, so those items must
            // implement it.
            var remainingEntitiesOrdered =
                itemsList.Where(x => !orderedKeys.Contains(x.GetOrderKey()))
                    .OrderBy(x => x.GetAdditionalOrderKey(), StringComparer.InvariantCultureIgnoreCase)
                    .ThenBy(it => ((IDomainEntity)it).Id);
            
            orderedItems.AddRange(remainingEntitiesOrdered);

            var index = 0;
            // Example: ids 1, 2 and 3 with additional keys "b", "a" and "c", and orderedKeys [3],
            // give 3 → 0, 2 → 1 and 1 → 2.
            foreach (var orderedItem in orderedItems)
            {
                orderedItem.Order = index++;
            }
        }
    }
}

/*
 * Arranges items by a list of ordered keys. One form handles int-keyed IOrderable items, and a
 * generic form accepts any key type that implements IComparable.
 */
using System;
using System.Collections.Generic;

namespace Qualara.Core.Common.Ordering
{
	public interface IOrderStrategy
	{
		void Order(IEnumerable<IOrderable> items, IReadOnlyList<int> orderedKeys);

		void Order<TOrderKey>(IEnumerable<IOrderable<TOrderKey>> items, IReadOnlyList<TOrderKey> orderedKeys)
			where TOrderKey : IComparable<TOrderKey>;
	}
}

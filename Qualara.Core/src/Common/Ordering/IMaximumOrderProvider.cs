/*
 * Works like the maximum-id lookup, but for entities that are also IOrderable, and also returns a
 * nullable int.
 */
using Qualara.Core.Contract;

namespace Qualara.Core.Common.Ordering
{
	public interface IMaximumOrderProvider
	{
		int? GetMaximumOrderNumeber<T>() where T : class, IDomainEntity, IOrderable;
	}
}

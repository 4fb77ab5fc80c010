using System;
using Qualara.Core.Contract;

namespace Qualara.Core.Common.Ordering
{
	/// <summary>
	/// An orderable entity whose order key is an int.
	/// </summary>
	public interface IOrderable : IOrderable<int>
	{
	}

	public interface IOrderable<TOrderKey> : IDomainEntity where TOrderKey : IComparable<TOrderKey>
	{
		int Order { get; set; }

		/// <summary>
		/// This is the key that is matched against orderedKeys when the strategy assigns Order.
		/// </summary>
		TOrderKey GetOrderKey();

		/// <summary>
		/// A secondary string key that sits alongside the main order key.
		/// </summary>
		string GetAdditionalOrderKey();
	}
}

using System;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.Contract
{
	/// <summary>
	/// Тому классу, который наследуется от данного интерфейса, через IOC контейнер будет передана возможность вернуть результат команды.
	/// </summary>
	public interface IReturnResult<T> : IReturnResultContract<T>
	{
		/// <summary>
		/// Вернуть результат
		/// </summary>
		event EventHandler<ResultAvailableEventArgs<T>> ResultAvailable;
	}
}

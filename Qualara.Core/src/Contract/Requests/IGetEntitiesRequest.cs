using System.Collections.Generic;
using Qualara.Core.Contract.Api;

namespace Qualara.Core.Contract.Requests
{
	/// <summary>
	/// Запрос на получение сущностей
	/// </summary>
	public interface IGetEntitiesRequest
	{
		/// <summary>
		/// Фильтрация по набору Id
		/// </summary>
		Optional<IList<int>> Ids { get; }

		/// <summary>
		/// Исключить по набору Id
		/// </summary>
		Optional<IList<int>> IdsToExclude { get; }
	}
}

using System;

namespace Qualara.Core.Data.Session
{
	/// <summary>
	/// Представляет транзакцию в базе данных.
	/// </summary>
	public interface IDbTransaction : IDisposable
	{
		/// <summary>
		/// Сообщает о том, что транзакция завершена успешно.
		/// </summary>
		void Success();
	}
}

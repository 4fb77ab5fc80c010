/*
 * Classifies a database exception as a concurrency conflict, a timeout or a deadlock, each
 * answered by a bool.
 */
using System;

namespace Qualara.Core.Exceptions
{
	public interface IDbExceptionHandler
	{
		bool IsConcurrencyException(Exception exception);

		bool IsDbTimeout(Exception e);

		bool IsDeadlock(Exception e);
	}
}

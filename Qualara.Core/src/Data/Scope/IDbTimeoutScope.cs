/*
 * Disposable scope that sets a timeout, in seconds, on the session it is given.
 */
using System;
using Qualara.Core.Contract.Requests;
using Qualara.Core.Data.Session;
using Qualara.Core.Exceptions;

namespace Qualara.Core.Data.Scope
{
	public interface IDbTimeoutScope : IDisposable
	{
		void SetTimeout(IDbSession session, int timeoutInSeconds);
	}
}

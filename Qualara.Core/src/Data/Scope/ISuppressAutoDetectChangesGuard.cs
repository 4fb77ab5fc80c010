/*
 * Disposable guard that suppresses automatic change detection on the session passed to SuppressOn.
 */
using System;
using Qualara.Core.Data.Session;

namespace Qualara.Core.Data.Scope
{
	public interface ISuppressAutoDetectChangesGuard : IDisposable
	{
		void SuppressOn(IDbSession session);
	}
}

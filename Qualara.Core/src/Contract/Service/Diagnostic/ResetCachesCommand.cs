/*
 * Resets every injected resettable cache, but only after the current user passes the DBO admin
 * check.
 */
#nullable enable
using Qualara.Core.Authentication;
using Qualara.Core.Caching;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Commands.AsyncCommands;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Extensions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Core.Contract.Service.Diagnostic
    ;

public class ResetCachesCommand : ApiCommand<Unit>
{
    private readonly IEnumerable<IResettableCache> resettableCaches;
    private readonly ICurrentUserContext currentUserContext;

    public ResetCachesCommand(
        IEnumerable<IResettableCache> resettableCaches,
        ICurrentUserContext currentUserContext)
    {
        this.resettableCaches = resettableCaches;
        this.currentUserContext = currentUserContext;
    }

    public override void Validate()
    {
    }

    public override Task<Unit> ExecuteAsync()
    {
        // The admin check comes first, so a failing check that throws stops the command before any
        // cache is touched.
        currentUserContext.EnsureDboAdmin();

        // Caches are reset in the order the collection enumerates them; an empty collection makes
        // this a no-op.
        resettableCaches.Each(it => it.ResetCache());

        // All the work is synchronous, so an already completed task is returned.
        return Unit.Value.AsTask();
    }
}

/*
 * Command carrying per-tenant initialisation requests. Validate requires the list to be neither
 * null nor empty. ApplyImpl passes the whole command to ISystemApiService.RunModelInitializers and
 * returns that service's Unit response unchanged.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Batching;
using Qualara.Core.Contract.Service.System;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Validation.Guards;
using Qualara.Core.Validation.Guards.Validators;

namespace Qualara.Core.Contract.Requests
{
    public class RunModelInitializersCommand : Command<ISystemApiService, Unit>
    {
        public required IList<TenantInitRequest> TenantInitRequests { get; init; }

        public override void Validate()
        {
            Verify.Ensure(this, it => it.TenantInitRequests)
                .IsNotNullOrEmpty();
        }

        protected override Response<Unit> ApplyImpl(ISystemApiService service)
        {
            return service.RunModelInitializers(this);
        }
    }
}

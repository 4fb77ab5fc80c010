/*
 * Carries the version string of an available update; the version may be null.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class UpdateAvailable
    {
        public string? Version { get; set; }
    }
}

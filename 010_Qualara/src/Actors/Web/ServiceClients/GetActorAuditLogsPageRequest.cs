/*
 * Carries the inputs of a paged audit-log query for one host entity: Count, HostEntityId and
 * Offset are required, so the compiler rejects an object initializer that omits any of them.
 */
using System;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorAuditLogsPageRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Requests.IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public required int HostEntityId { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public required int Offset { get; set; }
        /// <summary>
        /// The time range is wrapped in Optional, and its type argument is nullable DateTimeOffset,
        /// so range values may be null.
        /// </summary>
        public required Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<DateTimeOffset?>> At { get; set; }
    }
}

/*
 * Request whose only member is an Optional DateTimeOffset Date, which the caller need not set.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class CheckActiveLoyaltyProgramsExistRequest : IRequest
    {
        public Optional<DateTimeOffset> Date { get; set; }
    }
}

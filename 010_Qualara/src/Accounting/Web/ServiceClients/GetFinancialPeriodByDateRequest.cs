/*
 * Request with a required date and a required organizational unit id; the date is written out in
 * full as System.DateTimeOffset.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetFinancialPeriodByDateRequest : IRequest
    {
        public required System.DateTimeOffset Date { get; set; }

        public required int OrganizationalUnitId { get; set; }
    }
}

/*
 * Result of a card issuer deletion: a result code plus the kinds of usage found, with the usage
 * list starting empty rather than null.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeleteCardIssuerResult
{
    public DeleteResultCode DeleteResultCode { get; set; }

    public IList<CardIssuerUsageKind> UsageKinds { get; set; }

    public DeleteCardIssuerResult()
    {
        UsageKinds = new List<CardIssuerUsageKind>();
    }
}

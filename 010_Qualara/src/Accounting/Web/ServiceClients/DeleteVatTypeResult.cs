/*
 * Outcome of a VAT type deletion: a result code and the type's usage.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeleteVatTypeResult
{
    public DeleteResultCode Code { get; set; }

    public VatTypeUsage Usage { get; set; }
}

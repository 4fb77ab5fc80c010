/*
 * Outcome of a cancel request. The private setter is filled by Create, and IsSuccess is true only
 * for the Success code.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.BulkOperations.Models;

[PublicModel]
public class CancelBulkOperationResult
{
    public CancelBulkOperationResultCode ResultCode { get; private set; }

    public static CancelBulkOperationResult Create(CancelBulkOperationResultCode resultCode) =>
        new()
        {
            ResultCode = resultCode
        };

    public bool IsSuccess => ResultCode == CancelBulkOperationResultCode.Success;
}

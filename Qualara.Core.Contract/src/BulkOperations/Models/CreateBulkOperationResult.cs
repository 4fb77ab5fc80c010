/*
 * Outcome of creating a bulk operation, built by two factories. CreateSuccess carries the new
 * operation id; CreateFailed carries a non-success code and leaves OperationId null.
 */
using Qualara.Core.Contract.Api.Attributes;
using System;

namespace Qualara.Core.Contract.BulkOperations.Models;

[PublicModel]
public class CreateBulkOperationResult
{
    public CreateBulkOperationResultCode ResultCode { get; private init; }

    public int? OperationId { get; private init; }

    /// <summary>
    /// Can be non-zero on failure when the caller passes a count to CreateFailed.
    /// </summary>
    public int EntitiesToProcessCount { get; private init; }

    public static CreateBulkOperationResult CreateFailed(CreateBulkOperationResultCode resultCode, int entitiesToProcessCount = 0)
    {
        // Rejects Success so that a failed result never reports success without an id. The
        // exception message is only the parameter name.
        if (resultCode == CreateBulkOperationResultCode.Success)
        {
            throw new ArgumentException(nameof(resultCode));
        }

        return new CreateBulkOperationResult
        {
            ResultCode = resultCode,
            EntitiesToProcessCount = entitiesToProcessCount
        };
    }

    public bool IsSuccess => ResultCode == CreateBulkOperationResultCode.Success;

    public static CreateBulkOperationResult CreateSuccess(int operationId, int entitiesToProcessCount)
    {
        return new CreateBulkOperationResult
        {
            ResultCode = CreateBulkOperationResultCode.Success,
            OperationId = operationId,
            EntitiesToProcessCount = entitiesToProcessCount
        };
    }
}

/*
 * Declares the synchronous client calls for VAT types: validity checks, create, delete, list,
 * single read, audit log pages, usage lookup, code uniqueness and update. Each call takes one
 * request or command object and returns its outcome wrapped in Response. Every member carries
 * MustUseReturnValue, so callers are expected to inspect the returned Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IVatTypeApiServiceClient
{
    /// <summary>
    /// Results are keyed by int, with one VatTypeValidationResult per key.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<KeyedResult<int, VatTypeValidationResult>>> CheckVatTypesValid(CheckVatTypesValidRequest request);

    [MustUseReturnValue]
    Response<int> CreateVatType(CreateVatTypeCommand command);

    [MustUseReturnValue]
    Response<DeleteVatTypeResult> DeleteVatType(DeleteVatTypeCommand command);

    [MustUseReturnValue]
    Response<IList<VatType>> GetAllVatTypes(GetAllVatTypesRequest request);

    [MustUseReturnValue]
    Response<GetResult<VatType>> GetVatType(GetVatTypeRequest request);

    [MustUseReturnValue]
    Response<GetAuditLogPageResult> GetVatTypeAuditLogs(GetVatTypeAuditLogsRequest request);

    [MustUseReturnValue]
    Response<GetResult<VatTypeUsage>> GetVatTypeUsage(GetVatTypeUsageRequest request);

    [MustUseReturnValue]
    Response<bool> IsVatTypeCodeUnique(IsVatTypeCodeUniqueRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateVatType(UpdateVatTypeCommand command);
}

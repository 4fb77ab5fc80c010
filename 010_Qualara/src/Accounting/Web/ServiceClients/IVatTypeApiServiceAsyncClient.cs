/*
 * Declares the awaitable VAT type client, which inherits IVatTypeApiServiceClient. Each of its
 * nine Task members mirrors a blocking member with the same argument. They cover validity checks,
 * create, delete, listing, single lookup, audit log paging, usage lookup, code uniqueness and
 * update.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IVatTypeApiServiceAsyncClient : IVatTypeApiServiceClient
    {
        /// <summary>
        /// Validation results come back as an IList of int-keyed VatTypeValidationResult entries.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IList<KeyedResult<int, VatTypeValidationResult>>>> CheckVatTypesValidAsync(CheckVatTypesValidRequest request);

        [MustUseReturnValue]
        Task<Response<int>> CreateVatTypeAsync(CreateVatTypeCommand command);

        /// <summary>
        /// Delete returns a DeleteVatTypeResult, unlike the payment term and recurring appendix
        /// deletes, which return DeleteResultCode.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<DeleteVatTypeResult>> DeleteVatTypeAsync(DeleteVatTypeCommand command);

        [MustUseReturnValue]
        Task<Response<IList<VatType>>> GetAllVatTypesAsync(GetAllVatTypesRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<VatType>>> GetVatTypeAsync(GetVatTypeRequest request);

        [MustUseReturnValue]
        Task<Response<GetAuditLogPageResult>> GetVatTypeAuditLogsAsync(GetVatTypeAuditLogsRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<VatTypeUsage>>> GetVatTypeUsageAsync(GetVatTypeUsageRequest request);

        [MustUseReturnValue]
        Task<Response<bool>> IsVatTypeCodeUniqueAsync(IsVatTypeCodeUniqueRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateVatTypeAsync(UpdateVatTypeCommand command);
    }
}

/*
 * Blocking VAT type contract: three commands (create, delete, update) and six request-based reads,
 * each returning a Response marked with MustUseReturnValue.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IVatTypeApiServiceClient
    {
        [MustUseReturnValue]
        Response<IList<KeyedResult<int, VatTypeValidationResult>>> CheckVatTypesValid(CheckVatTypesValidRequest request);

        /// <summary>
        /// Create yields a bare int, as the payment term create does, while update yields
        /// Response&lt;Unit&gt;.
        /// </summary>
        [MustUseReturnValue]
        Response<int> CreateVatType(CreateVatTypeCommand command);

        [MustUseReturnValue]
        Response<DeleteVatTypeResult> DeleteVatType(DeleteVatTypeCommand command);

        [MustUseReturnValue]
        Response<IList<VatType>> GetAllVatTypes(GetAllVatTypesRequest request);

        [MustUseReturnValue]
        Response<GetResult<VatType>> GetVatType(GetVatTypeRequest request);

        /// <summary>
        /// Audit logs share the GetAuditLogPageResult type with the recurring appendix template
        /// audit member.
        /// </summary>
        [MustUseReturnValue]
        Response<GetAuditLogPageResult> GetVatTypeAuditLogs(GetVatTypeAuditLogsRequest request);

        [MustUseReturnValue]
        Response<GetResult<VatTypeUsage>> GetVatTypeUsage(GetVatTypeUsageRequest request);

        /// <summary>
        /// Code uniqueness is answered by a bool payload, as it is for payment term identifiers.
        /// </summary>
        [MustUseReturnValue]
        Response<bool> IsVatTypeCodeUnique(IsVatTypeCodeUniqueRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdateVatType(UpdateVatTypeCommand command);
    }
}

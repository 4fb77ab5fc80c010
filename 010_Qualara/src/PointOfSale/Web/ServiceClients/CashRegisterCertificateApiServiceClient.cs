/*
 * Declares the client contract for cash register certificates. The synchronous interface reads,
 * updates, deletes and lists certificates and checks whether a system name is unique. The
 * asynchronous interface inherits it. Creating a certificate and updating its file are declared
 * only on the async interface, so code holding just ICashRegisterCertificateApiServiceClient
 * cannot do either. Results come back in Response<T>, and every member is marked
 * MustUseReturnValue.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public interface ICashRegisterCertificateApiServiceClient
    {
        [MustUseReturnValue]
        Response<GetResult<CashRegisterCertificate>> GetCashRegisterCertificate(GetCashRegisterCertificateRequest request);
        [MustUseReturnValue]
        Response<Unit> UpdateCashRegisterCertificate(UpdateCashRegisterCertificateCommand command);
        /// <summary>
        /// Deletion reports a DeleteResultCode instead of Unit, so the caller learns from the
        /// payload which delete outcome occurred.
        /// </summary>
        [MustUseReturnValue]
        Response<DeleteResultCode> DeleteCashRegisterCertificate(DeleteCashRegisterCertificateCommand command);
        [MustUseReturnValue]
        Response<GetListResult<CashRegisterCertificate>> GetCashRegisterCertificates(GetCashRegisterCertificatesRequest request);
        [MustUseReturnValue]
        Response<bool> CheckCashRegisterCertificateSystemNameUnique(CheckCashRegisterCertificateSystemNameUniqueRequest request);
    }

    public interface ICashRegisterCertificateApiServiceAsyncClient : ICashRegisterCertificateApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<GetResult<CashRegisterCertificate>>> GetCashRegisterCertificateAsync(GetCashRegisterCertificateRequest request);
        [MustUseReturnValue]
        Task<Response<Unit>> UpdateCashRegisterCertificateAsync(UpdateCashRegisterCertificateCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateCashRegisterCertificateFileAsync(UpdateCashRegisterCertificateFileCommand command);
        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteCashRegisterCertificateAsync(DeleteCashRegisterCertificateCommand command);
        [MustUseReturnValue]
        Task<Response<GetListResult<CashRegisterCertificate>>> GetCashRegisterCertificatesAsync(GetCashRegisterCertificatesRequest request);
        /// <summary>
        /// Creation returns a CreateResult payload and has no synchronous counterpart, unlike most
        /// members here.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateCashRegisterCertificateAsync(CreateCashRegisterCertificateCommand command);
        [MustUseReturnValue]
        Task<Response<bool>> CheckCashRegisterCertificateSystemNameUniqueAsync(CheckCashRegisterCertificateSystemNameUniqueRequest request);
    }
}

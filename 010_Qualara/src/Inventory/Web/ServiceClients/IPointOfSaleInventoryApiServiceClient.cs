/*
 * Declares the client contract for reading cash register product projections one page at a time,
 * as a blocking call and as an async call on a derived interface.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

// ReSharper disable ArrangeTypeMemberModifiers
namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IPointOfSaleInventoryApiServiceClient
    {
        [MustUseReturnValue]
        Response<CashRegisterProductProjectionPageResult> GetCashRegisterProductProjectionPage(GetCashRegisterProductProjectionPageRequest request);
    }

    /// <summary>
    /// Inherits the blocking method, so implementers must supply both forms.
    /// </summary>
    public interface IPointOfSaleInventoryApiServiceAsyncClient : IPointOfSaleInventoryApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CashRegisterProductProjectionPageResult>> GetCashRegisterProductProjectionPageAsync(GetCashRegisterProductProjectionPageRequest request);
    }
}

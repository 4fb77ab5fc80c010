using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Asynchronous counterpart of IProductInstanceRentalApiServiceClient. It inherits the
    /// synchronous interface, so both forms of every member must be implemented and kept in step
    /// with each other. Both single and multiple forms exist for renting and for cancelling, each
    /// with its own result type. A multi-instance result may therefore report outcomes per instance
    /// instead of a single pass or fail. CheckInstanceCanBeRentedAsync only reports whether a
    /// period is available for an instance. It does not reserve anything, so the instance can still
    /// be taken between the check and a later rent call.
    /// </summary>
    public interface IProductInstanceRentalApiServiceAsyncClient : IProductInstanceRentalApiServiceClient
    {
        /// <summary>
        /// Checks whether a product instance can be rented in the specified time period.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<InstanceCanBeRentedCheckResult>> CheckInstanceCanBeRentedAsync(CheckInstanceCanBeRentedRequest request);

        /// <summary>
        /// Retrieves rentals for a product instance within a specified period.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetListResult<ProductInstanceRental>>> GetInstanceRentalsForPeriodAsync(GetInstanceRentalsForPeriodRequest request);

        /// <summary>
        /// Gets product instance rental information by reservation source ID (ReservationRentalId, OutgoingInvoiceLineId, or ContractItemId).
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<ProductInstanceRental>>> GetProductInstanceRentalBySourceAsync(GetProductInstanceRentalBySourceRequest request);

        /// <summary>
        /// Gets product instance rentals with pagination, filtering, and grouping.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<ProductInstanceRentalPageResult>> GetProductInstanceRentalPageAsync(GetProductInstanceRentalPageRequest request);

        /// <summary>
        /// Rents multiple product instances in a single operation.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<ProductInstancesRentalResult>> RentProductInstancesAsync(RentProductInstancesCommand command);

        /// <summary>
        /// Creates a new rental reservation for a product instance.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<ProductInstanceRentalResult>> RentProductInstanceAsync(RentProductInstanceCommand command);

        /// <summary>
        /// Cancels rentals for multiple product instances in a single operation.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CancelProductInstancesRentalResult>> CancelProductInstancesRentalAsync(CancelProductInstancesRentalCommand command);

        /// <summary>
        /// Cancels a product instance rental.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CancelProductInstanceRentalResult>> CancelProductInstanceRentalAsync(CancelProductInstanceRentalCommand command);
    }


    /// <summary>
    /// Synchronous contract for product instance rentals. GetProductInstanceRentalBySource accepts
    /// any of the three documented source kinds: a reservation rental, an outgoing invoice line or
    /// a contract item. The request has to state which kind of source ID it carries, because the
    /// same number could refer to different records. GetInstanceRentalsForPeriod returns a
    /// GetListResult, while GetProductInstanceRentalPage returns a paged result that also supports
    /// filtering and grouping.
    /// </summary>
    public interface IProductInstanceRentalApiServiceClient
    {
        /// <summary>
        /// Checks whether a product instance can be rented in the specified time period.
        /// </summary>
        [MustUseReturnValue]
        Response<InstanceCanBeRentedCheckResult> CheckInstanceCanBeRented(CheckInstanceCanBeRentedRequest request);

        /// <summary>
        /// Retrieves rentals for a product instance within a specified period.
        /// </summary>
        [MustUseReturnValue]
        Response<GetListResult<ProductInstanceRental>> GetInstanceRentalsForPeriod(GetInstanceRentalsForPeriodRequest request);

        /// <summary>
        /// Gets product instance rental information by reservation source ID (ReservationRentalId, OutgoingInvoiceLineId, or ContractItemId).
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<ProductInstanceRental>> GetProductInstanceRentalBySource(GetProductInstanceRentalBySourceRequest request);

        /// <summary>
        /// Gets product instance rentals with pagination, filtering, and grouping.
        /// </summary>
        [MustUseReturnValue]
        Response<ProductInstanceRentalPageResult> GetProductInstanceRentalPage(GetProductInstanceRentalPageRequest request);

        /// <summary>
        /// Rents multiple product instances in a single operation.
        /// </summary>
        [MustUseReturnValue]
        Response<ProductInstancesRentalResult> RentProductInstances(RentProductInstancesCommand command);

        /// <summary>
        /// Creates a new rental reservation for a product instance.
        /// </summary>
        [MustUseReturnValue]
        Response<ProductInstanceRentalResult> RentProductInstance(RentProductInstanceCommand command);

        /// <summary>
        /// Cancels rentals for multiple product instances in a single operation.
        /// </summary>
        [MustUseReturnValue]
        Response<CancelProductInstancesRentalResult> CancelProductInstancesRental(CancelProductInstancesRentalCommand command);

        /// <summary>
        /// Cancels a product instance rental.
        /// </summary>
        [MustUseReturnValue]
        Response<CancelProductInstanceRentalResult> CancelProductInstanceRental(CancelProductInstanceRentalCommand command);
    }
}

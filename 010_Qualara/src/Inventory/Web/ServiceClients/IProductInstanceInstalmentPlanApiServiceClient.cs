using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Asynchronous counterpart of IProductInstanceInstalmentPlanApiServiceClient. It inherits the
    /// synchronous interface, so implementers must supply both forms of every member, with matching
    /// request and command types. Per the summaries, setting a plan as default applies per tenant.
    /// Clearing the default is a separate command, so making one plan the default and clearing
    /// another are two distinct calls. The summary does not say whether setting a default also
    /// clears the previous one. DeleteProductInstanceInstalmentPlanAsync is documented as a soft
    /// delete that applies only when no instances are assigned to the plan. A caller must therefore
    /// read the returned DeleteResultCode, since a plan still in use stays in place.
    /// CreateProductInstanceInstalmentPlanAsync returns a CreateResult rather than the plan, so a
    /// caller that needs the plan's details must fetch it afterwards. Uniqueness of system names is
    /// checked across all plans, not per tenant.
    /// </summary>
    public interface IProductInstanceInstalmentPlanApiServiceAsyncClient
        : IProductInstanceInstalmentPlanApiServiceClient
    {
        /// <summary>
        /// Retrieves detailed information about a specific product instance instalment plan including 
        /// its configuration parameters.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<ProductInstanceInstalmentPlan>>> GetProductInstanceInstalmentPlanAsync(
            GetProductInstanceInstalmentPlanRequest request);

        /// <summary>
        /// Retrieves a paginated list of product instance instalment plans with optional filtering and sorting.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<ProductInstanceInstalmentPlanPagedResult>> GetProductInstanceInstalmentPlanPageAsync(
            GetProductInstanceInstalmentPlanPageRequest request);

        /// <summary>
        /// Checks whether the specified system name is unique among all product instance instalment plans.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<bool>> IsProductInstanceInstalmentPlanSystemNameUniqueAsync(
            IsProductInstanceInstalmentPlanSystemNameUniqueRequest request);

        /// <summary>
        /// Marks a product instance instalment plan as not default by setting 
        /// the IsDefault flag to false and saving the change through the repository layer.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> MarkProductInstanceInstalmentPlanAsNotDefaultAsync(
            MarkProductInstanceInstalmentPlanAsNotDefaultCommand command);

        /// <summary>
        /// Sets a product instance instalment plan as the default plan for the tenant.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> SetDefaultProductInstanceInstalmentPlanAsync(
            SetDefaultProductInstanceInstalmentPlanCommand command);

        /// <summary>
        /// Updates the core properties of an existing product instance instalment plan.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> UpdateProductInstanceInstalmentPlanAsync(
            UpdateProductInstanceInstalmentPlanCommand command);

        /// <summary>
        /// Creates a new product instance instalment plan.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateProductInstanceInstalmentPlanAsync(
            CreateProductInstanceInstalmentPlanCommand command);

        /// <summary>
        /// Soft deletes a product instance instalment plan if no instances are assigned to it.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteProductInstanceInstalmentPlanAsync(
            DeleteProductInstanceInstalmentPlanCommand command);
    }

    /// <summary>
    /// Synchronous contract for instalment plans: reading a plan, paging, a system name uniqueness
    /// check, the two default-flag commands, update, create and soft delete. Update,
    /// mark-as-not-default and set-default return Unit, so a failure shows only through the
    /// Response wrapper itself. Deletion reports its outcome through DeleteResultCode and is
    /// refused while instances are still assigned to the plan.
    /// </summary>
    public interface IProductInstanceInstalmentPlanApiServiceClient
    {
        /// <summary>
        /// Retrieves detailed information about a specific product instance instalment plan including 
        /// its configuration parameters.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<ProductInstanceInstalmentPlan>> GetProductInstanceInstalmentPlan(
            GetProductInstanceInstalmentPlanRequest request);

        /// <summary>
        /// Retrieves a paginated list of product instance instalment plans with optional filtering and sorting.
        /// </summary>
        [MustUseReturnValue]
        Response<ProductInstanceInstalmentPlanPagedResult> GetProductInstanceInstalmentPlanPage(
            GetProductInstanceInstalmentPlanPageRequest request);

        /// <summary>
        /// Checks whether the specified system name is unique among all product instance instalment plans.
        /// </summary>
        [MustUseReturnValue]
        Response<bool> IsProductInstanceInstalmentPlanSystemNameUnique(
            IsProductInstanceInstalmentPlanSystemNameUniqueRequest request);

        /// <summary>
        /// Marks a product instance instalment plan as not default by setting 
        /// the IsDefault flag to false and saving the change through the repository layer.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> MarkProductInstanceInstalmentPlanAsNotDefault(
            MarkProductInstanceInstalmentPlanAsNotDefaultCommand command);

        /// <summary>
        /// Sets a product instance instalment plan as the default plan for the tenant.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> SetDefaultProductInstanceInstalmentPlan(
            SetDefaultProductInstanceInstalmentPlanCommand command);

        /// <summary>
        /// Updates the core properties of an existing product instance instalment plan.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> UpdateProductInstanceInstalmentPlan(
            UpdateProductInstanceInstalmentPlanCommand command);

        /// <summary>
        /// Creates a new product instance instalment plan.
        /// </summary>
        [MustUseReturnValue]
        Response<CreateResult> CreateProductInstanceInstalmentPlan(
            CreateProductInstanceInstalmentPlanCommand command);

        /// <summary>
        /// Soft deletes a product instance instalment plan if no instances are assigned to it.
        /// </summary>
        [MustUseReturnValue]
        Response<DeleteResultCode> DeleteProductInstanceInstalmentPlan(
            DeleteProductInstanceInstalmentPlanCommand command);
    }
}

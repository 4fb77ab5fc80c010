/*
 * Declares the client calls for product templates: create, read by id or by system name, list,
 * look up, check usage and name uniqueness, update and delete. Every call takes one request or
 * command object and returns its result wrapped in Response. The async interface extends the sync
 * one, so implementing it means providing both forms. Each async method repeats a sync method with
 * Task and an Async suffix, taking the same argument.
 */
#nullable disable
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Calls split into reads that take a ...Request and changes that take a ...Command (create,
/// delete, update).
/// </summary>
public interface IProductTemplateApiServiceClient
{
    [MustUseReturnValue]
    Response<int> CreateProductTemplate(CreateProductTemplateCommand command);

    /// <summary>
    /// Delete answers with a DeleteResultCode instead of Unit, so callers read an outcome code from
    /// the payload as well as from the Response.
    /// </summary>
    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteProductTemplate(DeleteProductTemplateCommand command);

    [MustUseReturnValue]
    Response<GetResult<ProductTemplate>> GetProductTemplate(GetProductTemplateRequest request);

    /// <summary>
    /// Finds a template by system name instead of id; like the id lookup, the template comes
    /// wrapped in GetResult.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<ProductTemplate>> GetProductTemplateBySystemName(GetProductTemplateBySystemNameRequest request);

    [MustUseReturnValue]
    Response<IList<ProductTemplate>> GetProductTemplates(GetProductTemplatesRequest request);

    [MustUseReturnValue]
    Response<EntityUsage<ProductTemplateUsageKind>> GetProductTemplateUsage(GetProductTemplateUsageRequest request);

    [MustUseReturnValue]
    Response<bool> IsProductTemplateDisplayNameUnique(IsProductTemplateDisplayNameUniqueRequest request);

    [MustUseReturnValue]
    Response<bool> IsProductTemplateSystemNameUnique(IsProductTemplateSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Response<List<EntityDescriptor>> LookupProductTemplates(LookupProductTemplatesRequest request);

    /// <summary>
    /// Update yields Unit, so nothing comes back beyond the Response wrapper.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> UpdateProductTemplate(UpdateProductTemplateCommand command);
}

public interface IProductTemplateApiServiceAsyncClient : IProductTemplateApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<int>> CreateProductTemplateAsync(CreateProductTemplateCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteProductTemplateAsync(DeleteProductTemplateCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<ProductTemplate>>> GetProductTemplateAsync(GetProductTemplateRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<ProductTemplate>>> GetProductTemplateBySystemNameAsync(GetProductTemplateBySystemNameRequest request);

    [MustUseReturnValue]
    Task<Response<IList<ProductTemplate>>> GetProductTemplatesAsync(GetProductTemplatesRequest request);

    [MustUseReturnValue]
    Task<Response<EntityUsage<ProductTemplateUsageKind>>> GetProductTemplateUsageAsync(GetProductTemplateUsageRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsProductTemplateDisplayNameUniqueAsync(IsProductTemplateDisplayNameUniqueRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsProductTemplateSystemNameUniqueAsync(IsProductTemplateSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Task<Response<List<EntityDescriptor>>> LookupProductTemplatesAsync(LookupProductTemplatesRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateProductTemplateAsync(UpdateProductTemplateCommand command);
}

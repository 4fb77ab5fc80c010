/*
 * Declares the template API client contracts: a synchronous interface and an asynchronous one that
 * extends it, so any async implementation must also supply every blocking method. Each call takes
 * one command or request object and returns its result wrapped in Response, and MustUseReturnValue
 * on every member flags callers that discard the returned value.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;




namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public interface ITemplateApiServiceClient
{
    [MustUseReturnValue]
    Response<int> CreateTemplate(CreateTemplateCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateTemplate(UpdateTemplateCommand command);

    /// <summary>
    /// The uniqueness answer is a bool inside the Response, so a caller has to read both the
    /// Response and the bool it carries.
    /// </summary>
    [MustUseReturnValue]
    Response<bool> IsTemplateNameUnique(IsTemplateNameUniqueRequest request);

    [MustUseReturnValue]
    Response<Unit> DeleteTemplate(DeleteTemplateCommand command);

    /// <summary>
    /// Wraps the template in GetResult, while GetTemplate below returns Template directly inside
    /// Response.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<Template>> GetTemplateByName(GetTemplateByNameRequest request);

    [MustUseReturnValue]
    Response<Template> GetTemplate(GetTemplateRequest request);

    [MustUseReturnValue]
    Response<List<Template>> GetTemplates(GetTemplatesRequest request);

    [MustUseReturnValue]
    Response<bool> CheckFeatureSelectedForTemplate(CheckFeatureSelectedForTemplateRequest request);
}

/// <summary>
/// Each async method mirrors one synchronous method with the same parameter type and the same
/// Response payload, wrapped in Task.
/// </summary>
public interface ITemplateApiServiceAsyncClient : ITemplateApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<int>> CreateTemplateAsync(CreateTemplateCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateTemplateAsync(UpdateTemplateCommand command);

    [MustUseReturnValue]
    Task<Response<bool>> IsTemplateNameUniqueAsync(IsTemplateNameUniqueRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> DeleteTemplateAsync(DeleteTemplateCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<Template>>> GetTemplateByNameAsync(GetTemplateByNameRequest request);

    [MustUseReturnValue]
    Task<Response<Template>> GetTemplateAsync(GetTemplateRequest request);

    [MustUseReturnValue]
    Task<Response<List<Template>>> GetTemplatesAsync(GetTemplatesRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> CheckFeatureSelectedForTemplateAsync(CheckFeatureSelectedForTemplateRequest request);
}

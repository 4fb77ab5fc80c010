/*
 * Declares sync and async client contracts for exchange labels: reading one label model, paging
 * labels, generating and printing labels, filling a label and looking labels up. The async
 * interface inherits the sync one, so an implementation supplies both forms. Every result comes
 * back in Response<T>.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IExchangeLabelApiServiceClient
{
    [MustUseReturnValue]
    Response<GetResult<ExchangeLabelModel>> GetExchangeLabelModel(GetExchangeLabelModelRequest request);

    [MustUseReturnValue]
    Response<ExchangeLabelPageResult> GetExchangeLabelPage(GetExchangeLabelPageRequest request);

    /// <summary>
    /// Generating and printing return their own result payloads. Filling a label returns
    /// Response&lt;Unit&gt; and carries no payload.
    /// </summary>
    [MustUseReturnValue]
    Response<GenerateExchangeLabelsResult> GenerateExchangeLabels(GenerateExchangeLabelsCommand command);

    [MustUseReturnValue]
    Response<PrintExchangeLabelsResult> PrintExchangeLabels(PrintExchangeLabelsCommand command);

    [MustUseReturnValue]
    Response<Unit> FillExchangeLabel(FillExchangeLabelCommand command);

    /// <summary>
    /// Lookup returns an unpaged List of label models, unlike GetExchangeLabelPage.
    /// </summary>
    [MustUseReturnValue]
    Response<List<ExchangeLabelModel>> LookupExchangeLabels(LookupExchangeLabelsRequest request);
}

public interface IExchangeLabelApiServiceAsyncClient : IExchangeLabelApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<GetResult<ExchangeLabelModel>>> GetExchangeLabelModelAsync(GetExchangeLabelModelRequest request);

    [MustUseReturnValue]
    Task<Response<ExchangeLabelPageResult>> GetExchangeLabelPageAsync(GetExchangeLabelPageRequest request);

    [MustUseReturnValue]
    Task<Response<GenerateExchangeLabelsResult>> GenerateExchangeLabelsAsync(GenerateExchangeLabelsCommand command);

    [MustUseReturnValue]
    Task<Response<PrintExchangeLabelsResult>> PrintExchangeLabelsAsync(PrintExchangeLabelsCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> FillExchangeLabelAsync(FillExchangeLabelCommand command);

    [MustUseReturnValue]
    Task<Response<List<ExchangeLabelModel>>> LookupExchangeLabelsAsync(LookupExchangeLabelsRequest request);
}

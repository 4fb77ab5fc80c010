/*
 * Synchronous localizable-caption contract that the asynchronous client extends. Commands create,
 * update and delete captions, and requests fetch one caption as a
 * LocalizableCaptionWithResourceEditModel, a keyed list of captions, or whether a caption is
 * unique.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface ILocalizableCaptionApiServiceClient
    {
        [MustUseReturnValue]
        Response<int> CreateLocalizableCaption(CreateLocalizableCaptionCommand command);

        [MustUseReturnValue]
        Response<Unit> DeleteLocalizableCaption(DeleteLocalizableCaptionCommand command);

        [MustUseReturnValue]
        Response<GetResult<LocalizableCaptionWithResourceEditModel>> GetLocalizableCaption(
            GetLocalizableCaptionRequest request);
        
        [MustUseReturnValue]
        Response<List<KeyedResult<int, LocalizableCaption>>> GetLocalizableCaptions(
            GetLocalizableCaptionsRequest request);

        /// <summary>
        /// IsLocalizableCaptionUnique returns its answer as a bool in the Response.
        /// </summary>
        [MustUseReturnValue]
        Response<bool> IsLocalizableCaptionUnique(IsLocalizableCaptionUniqueRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdateLocalizableCaption(UpdateLocalizableCaptionCommand command);
    }
}

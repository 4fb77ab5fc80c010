/*
 * Asynchronous localizable-caption client extending the synchronous one, so implementers provide
 * both forms with matching Response types. Create returns an int in the Response, and delete and
 * update return Unit. Reads return either one caption with its resource edit model or a list of
 * captions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface ILocalizableCaptionApiServiceAsyncClient : ILocalizableCaptionApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<int>> CreateLocalizableCaptionAsync(CreateLocalizableCaptionCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> DeleteLocalizableCaptionAsync(DeleteLocalizableCaptionCommand command);

        [MustUseReturnValue]
        Task<Response<GetResult<LocalizableCaptionWithResourceEditModel>>> GetLocalizableCaptionAsync(
            GetLocalizableCaptionRequest request);

        /// <summary>
        /// Captions come as a concrete List of KeyedResult pairs, each with an int key and a
        /// LocalizableCaption.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<List<KeyedResult<int, LocalizableCaption>>>> GetLocalizableCaptionsAsync(
            GetLocalizableCaptionsRequest request);

        /// <summary>
        /// The uniqueness check returns a bool in the Response.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<bool>> IsLocalizableCaptionUniqueAsync(IsLocalizableCaptionUniqueRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateLocalizableCaptionAsync(UpdateLocalizableCaptionCommand command);
    }
}

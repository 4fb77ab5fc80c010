/*
 * Defines the client contract for incoming EAN requisitions: processing one, fetching one, paging
 * through them and fetching one as XML. The async interface derives from the synchronous one and
 * repeats all four operations as Task-returning methods with the same argument and Response types.
 * A class implementing the async interface must therefore supply both forms.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Qualara.Financial.Web.ServiceClients
{
	public interface IIncomingEanRequisitionApiServiceClient
	{
		[MustUseReturnValue] Response<ProcessIncomingEanRequisitionResult> ProcessIncomingEanRequisition(ProcessIncomingEanRequisitionCommand command);
		[MustUseReturnValue] Response<Core.Contract.Api.Response.Result.GetResult<IncomingEanRequisition>> GetIncomingEanRequisition(GetIncomingEanRequisitionRequest request);
		[MustUseReturnValue] Response<GetIncomingEanRequisitionsPageResult> GetIncomingEanRequisitionsPage(GetIncomingEanRequisitionsPageRequest request);
		/// <summary>
		/// The XML is returned as an IStreamWithMetadata inside the Response, not as a parsed
		/// object or a string, so the caller reads the content from the stream.
		/// </summary>
		[MustUseReturnValue] Response<IStreamWithMetadata> GetIncomingEanRequisitionXml(GetIncomingEanRequisitionXmlRequest request);
	}

	public interface IIncomingEanRequisitionApiServiceAsyncClient : IIncomingEanRequisitionApiServiceClient
    {
        [MustUseReturnValue] Task<Response<ProcessIncomingEanRequisitionResult>> ProcessIncomingEanRequisitionAsync(ProcessIncomingEanRequisitionCommand command);
        [MustUseReturnValue] Task<Response<Core.Contract.Api.Response.Result.GetResult<IncomingEanRequisition>>> GetIncomingEanRequisitionAsync(GetIncomingEanRequisitionRequest request);
        [MustUseReturnValue] Task<Response<GetIncomingEanRequisitionsPageResult>> GetIncomingEanRequisitionsPageAsync(GetIncomingEanRequisitionsPageRequest request);
		[MustUseReturnValue] Task<Response<IStreamWithMetadata>> GetIncomingEanRequisitionXmlAsync(GetIncomingEanRequisitionXmlRequest request);
	}
}

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Asynchronous counterpart of IProductInstanceCommunicationApiServiceClient. It extends the
    /// synchronous interface, so an implementer must provide both forms of each of the three
    /// operations. Each Async member mirrors the synchronous member of the same name and takes the
    /// same request or command type. Any change to one form should be made to the other as well, or
    /// the two forms will diverge. The Response wrapper is returned inside a Task. Awaiting the
    /// task alone therefore does not show success; the awaited Response must still be inspected.
    /// </summary>
    public interface IProductInstanceCommunicationApiServiceAsyncClient
        : IProductInstanceCommunicationApiServiceClient
    {
        /// <summary>
        /// Checks whether it is necessary to send a message for the requisitions.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CheckSendProductInstanceMessageRequisitionsResult>>
            CheckSendProductInstanceMessageRequisitionsAsync(CheckSendProductInstanceMessageRequisitionsRequest request);

        /// <summary>
        /// Gets a list of product instance message requisitions for the specified product instances.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetListResult<SendProductInstanceMessageRequisition>>>
            GetSendProductInstanceMessageRequisitionsAsync(GetSendProductInstanceMessageRequisitionsRequest request);

        /// <summary>
        /// Sends the communication message for the specified product instances. 
        /// If the format and methods are not specified, the product-specific communication settings are used if they exist; otherwise, the global settings
        /// </summary>
        [MustUseReturnValue]
        Task<Response<SendProductInstancesMessageResult>>
            SendProductInstancesMessageAsync(SendProductInstancesMessageCommand command);
    }

    /// <summary>
    /// Synchronous contract for product instance customer messages. The three members are a check
    /// step, a list step and a send step. A caller can check whether sending is needed and read the
    /// pending requisitions before calling SendProductInstancesMessage. When the command leaves the
    /// format and methods unset, the summary states that the send falls back first to the product's
    /// own communication settings and then to the global ones.
    /// </summary>
    public interface IProductInstanceCommunicationApiServiceClient
    {
        /// <summary>
        /// Checks whether it is necessary to send a message for the requisitions.
        /// </summary>
        [MustUseReturnValue]
        Response<CheckSendProductInstanceMessageRequisitionsResult>
            CheckSendProductInstanceMessageRequisitions(CheckSendProductInstanceMessageRequisitionsRequest request);

        /// <summary>
        /// Gets a list of product instance message requisitions for the specified product instances.
        /// </summary>
        [MustUseReturnValue]
        Response<GetListResult<SendProductInstanceMessageRequisition>>
            GetSendProductInstanceMessageRequisitions(GetSendProductInstanceMessageRequisitionsRequest request);

        /// <summary>
        /// Sends the communication message for the specified product instances. 
        /// If the format and methods are not specified, the product-specific communication settings are used if they exist; otherwise, the global settings
        /// </summary>
        [MustUseReturnValue]
        Response<SendProductInstancesMessageResult>
            SendProductInstancesMessage(SendProductInstancesMessageCommand command);
    }
}

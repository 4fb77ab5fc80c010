using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Communication.Web.ServiceClients
{
    /// <summary>
    /// Sends one text to actors chosen by their ids; the result gives an operation id to follow the
    /// send.
    /// </summary>
    public class SendSmsMessageToActorsCommand : ICommandWithResult<SendSmsOperationResult>
    {
        public required int[] ActorIds { get; set; }
        public Optional<SmsEntityRelation> EntityRelation { get; set; }
        public Optional<int> OuId { get; set; }
        /// <summary>
        /// The directive contained at the beginning of the <see cref="Text"/> parameter is either <see cref="SmsDirective.ComCrmSendSmsMessageToActor"/> or <see cref="SmsDirective.ComCrmSendSmsMessageToActorCentral"/> depending on messageOptions:useCentralOffice
        /// </summary>
        public required string Text { get; set; }
    }
    /// <summary>
    /// OperationId identifies the started send operation.
    /// </summary>
    public class SendSmsOperationResult
    {
        public SendSmsOperationResultKind Kind { get; set; }
        public int OperationId { get; set; }
    }
}

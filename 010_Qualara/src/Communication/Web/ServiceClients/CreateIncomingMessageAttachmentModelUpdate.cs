/*
 * Model update that adds an attachment to an incoming email message, given its required file name,
 * media item id and MIME type.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class CreateIncomingMessageAttachmentModelUpdate : IModelUpdateContract<IncomingEmailMessage>
{
	public required string FileName { get; set; }

	public required int MediaItemId { get; set; }

	public required string MimeType { get; set; }
}

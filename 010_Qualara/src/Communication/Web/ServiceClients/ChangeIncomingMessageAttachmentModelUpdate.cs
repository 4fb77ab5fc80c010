/*
 * Model update for an existing attachment of an incoming email message; the attachment id, file
 * name, media item id and MIME type are all required.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class ChangeIncomingMessageAttachmentModelUpdate : IModelUpdateContract<IncomingEmailMessage>
{
	public required int AttachmentId { get; set; }

	public required string FileName { get; set; }

	public required int MediaItemId { get; set; }

	public required string MimeType { get; set; }
}

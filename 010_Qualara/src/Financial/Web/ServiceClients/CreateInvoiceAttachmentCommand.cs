/*
 * Command to attach a media item to an owner as an invoice attachment, returning a CreateResult.
 * The file name, media item id, owner id and title are required.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api.Commands;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CreateInvoiceAttachmentCommand :  ICommandWithResult<CreateResult>
    {
        public required string FileName { get; set; }

        public required int MediaItemId { get; set; }

        /// <summary>
        /// The MIME type may be left out.
        /// </summary>
        public Optional<string> MimeType { get; set; }

        /// <summary>
        /// Starts as an empty list of updates.
        /// </summary>
        public List<IModelUpdateContract<InvoiceAttachment>> ModelUpdates { get; set; } = new List<IModelUpdateContract<InvoiceAttachment>>();

        public required int OwnerId { get; set; }

        public required string Title { get; set; }
    }
}

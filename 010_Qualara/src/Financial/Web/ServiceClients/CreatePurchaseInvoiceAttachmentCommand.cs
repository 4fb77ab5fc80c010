/*
 * Command creating a purchase invoice attachment from a media item for an owner id, answered with
 * the shared CreateResult type. FileName, MediaItemId, OwnerId and Title must be set in an
 * initializer, while MimeType is Optional.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using System.Collections.Generic;
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Batching;
    using Qualara.Core.Contract.Api.Commands;
    using Qualara.Core.Contract.Api.Response.Result;

    #region source file itself
    public class CreatePurchaseInvoiceAttachmentCommand : ICommandWithResult<CreateResult>
    {
        public required string FileName
        {
            get;
            set;
        }

        public required int MediaItemId
        {
            get;
            set;
        }

        public Optional<string> MimeType
        {
            get;
            set;
        }

        public List<IModelUpdateContract<PurchaseInvoiceAttachment>> ModelUpdates
        {
            get;
            set;
        }

        public required int OwnerId
        {
            get;
            set;
        }

        public required string Title
        {
            get;
            set;
        }

        /// <summary>
        /// ModelUpdates for PurchaseInvoiceAttachment starts as an empty list so updates can be
        /// added right away; the public setter can still replace it.
        /// </summary>
        public CreatePurchaseInvoiceAttachmentCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<PurchaseInvoiceAttachment>>();
        }
    }
    #endregion
}

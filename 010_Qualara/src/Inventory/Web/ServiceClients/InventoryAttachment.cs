using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Xml.XPath;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Describes an inventory attachment. HINT: DA = Doc Archive
    /// </summary>
    [DebuggerDisplay("InventoryAttachment Id={Id}")]
    public class InventoryAttachment
    {
        /// <summary>
        /// Modification info for the creation.
        /// </summary>
        public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; }

        /// <summary>
        /// The type of document this attachment refers to in DA.
        /// </summary>
        public InventoryDocumentType DocumentType { get; set; }

        /// <summary>
        /// The ID of the attachment's document type in DA.
        /// </summary>
        public int DocumentTypeId { get; set; }

        /// <summary>
        /// The name of the attachment.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The ID of the inventory attachment.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The instance to which the attachment applies.
        /// </summary>
        public InventoryAttachmentTarget InventoryAttachmentTarget { get; set; }

        /// <summary>
        /// The ID of the DA corresponding to this attachment.
        /// </summary>
        public int MediaItemId { get; set; }

        /// <summary>
        /// The content type of the attachment.
        /// </summary>
        public string MimeType { get; set; }

        /// <summary>
        /// The ID of the product to which the attachment applies.
        /// </summary>
        public int? ProductId { get; set; }

        /// <summary>
        /// The ID of the instance to which the attachment applies.
        /// </summary>
        public int? ProductInstanceId { get; set; }

        /// <summary>
        /// The user selected title of the attachment.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Modification info for the last update.
        /// </summary>
        public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; }
    }
}

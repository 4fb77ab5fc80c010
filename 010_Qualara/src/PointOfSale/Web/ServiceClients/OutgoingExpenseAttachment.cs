/*
 * Describes a file attached to an outgoing expense: it points at a media item and carries a file
 * name, MIME type and title, plus created and updated modification info.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay ("OutgoingExpenseAttachment Id={Id}")]
public class OutgoingExpenseAttachment
{
    public ModificationInfo CreatedInfo { get; set; }

    public string FileName { get; set; }

    public int Id { get; set; }

    public int MediaItemId { get; set; }

    public string MimeType { get; set; }

    public int OutgoingExpenseId { get; set; }

    public string Title { get; set; }

    public ModificationInfo UpdatedInfo { get; set; }
}

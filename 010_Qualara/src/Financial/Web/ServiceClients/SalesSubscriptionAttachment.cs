/*
 * Describes one file attached to a sales subscription: its file name, title and MIME type, the
 * media item that holds the content, and the owning subscription's id, plus creation and update
 * audit info. FileName and Title are required, so an object initializer must set both, while
 * CreatedInfo and UpdatedInfo start as null despite their non-nullable types.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("An attachment of a sales subscription.")]
[DebuggerDisplay("SalesSubscriptionAttachment Id={Id}")]
public class SalesSubscriptionAttachment
{
    [Description("""
    Defines the creation info.
    """)]
    public ModificationInfo CreatedInfo
    {
        get;
        set;
    } = null!;
    [Description("""
    The name of the attached file.
    """)]
    public required string FileName
    {
        get;
        set;
    }
    [Description("""
    The unique id of the attachment.
    """)]
    public int Id
    {
        get;
        set;
    }
    [Description("""
    The id of MediaItem for the attached file.
    """)]
    public int MediaItemId
    {
        get;
        set;
    }
    /// <summary>
    /// Nullable, so an attachment may have no recorded type.
    /// </summary>
    [Description("""
    The attached file MIME type.
    """)]
    public string? MimeType
    {
        get;
        set;
    }
    [Description("""
    The id of the sales subscription which includes the attachment.
    """)]
    public int SalesSubscriptionId
    {
        get;
        set;
    }
    [Description("""
    The title of the attached file.
    """)]
    public required string Title
    {
        get;
        set;
    }
    [Description("""
    Defines the last update info.
    """)]
    public ModificationInfo UpdatedInfo
    {
        get;
        set;
    } = null!;
}

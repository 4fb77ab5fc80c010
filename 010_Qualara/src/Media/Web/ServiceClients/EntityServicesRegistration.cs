/*
 * Enums and one constant describing media items, entity notes, their attachments, folders and
 * change kinds.
 */
namespace Qualara.Media.Web.ServiceClients;

public enum ChildKind
{
    /// <summary>
    /// Item is zero, so a default or unset ChildKind reads as Item.
    /// </summary>
    Item = 0,
    Folder = 1
};

public enum CopyMediaItemResultCode
{
    /// <summary>
    /// Codes start at 1, so a default zero value matches no named result.
    /// </summary>
    Success = 1,
    MediaItemNotExists = 2,
    MediaItemFileNotExists = 3
}

public enum CreatePdfMediaItemFromImageAndUploadResultCode
{
    Success = 1,
    FileExtensionNotSupported = 2,
}

public enum EntityNoteAttachmentSortProperty
{
    FileName = 1,
    CreatedAt = 2
};

public static class EntityNoteConstants
{
    public const int MaxNoteLength = 10000;
};

public enum EntityNoteFolderUsageKind
{
    /// <summary>
    /// Numbering starts at 1, leaving zero unnamed.
    /// </summary>
    ChildFolder = 1,
    EntityNote = 2,
    FolderIsRoot = 3
}

public enum EntityNoteSortProperty
{
    Date = 1,
    Subject = 2,
    Note = 3,
    CreatedAt = 4,
    UpdatedAt = 5
};

public enum EntityNotesChangeKind
{
    Added = 1,
    Changed = 2,
    Deleted = 3,
    AttachmentsChanged = 4,
};

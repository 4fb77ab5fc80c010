/*
 * Permission type names for deleting and editing entity notes.
 */
namespace Qualara.Media.Web.ServiceClients;

public static class MediaPermissionTypeSystemNames
{
    public const string EntityNoteDelete = "EntityNoteDelete";
    public const string EntityNoteEdit = "EntityNoteEdit";
}

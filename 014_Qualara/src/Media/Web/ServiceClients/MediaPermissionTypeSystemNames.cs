/*
 * Permission type names for editing and deleting entity notes, each string equal to its field
 * name.
 */
namespace Qualara.Media.Web.ServiceClients;

public static class MediaPermissionTypeSystemNames
{
    public const string EntityNoteEdit = "EntityNoteEdit";

    public const string EntityNoteDelete = "EntityNoteDelete";
}

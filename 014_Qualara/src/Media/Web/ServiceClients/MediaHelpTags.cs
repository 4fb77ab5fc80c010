/*
 * Help tags for the entity note list and edit screens; each value equals its field name.
 */
namespace Qualara.Media.Web.ServiceClients;

public static class MediaHelpTags
{
    public const string ScreenEntityNoteList = "ScreenEntityNoteList";

    public const string ScreenEntityNoteEdit = "ScreenEntityNoteEdit";
}

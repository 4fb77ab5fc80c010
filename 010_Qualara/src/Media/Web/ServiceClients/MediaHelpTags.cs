/*
 * Help tag strings for the entity note edit and list screens.
 */
namespace Qualara.Media.Web.ServiceClients;

public static class MediaHelpTags
{
    public const string ScreenEntityNoteEdit = "ScreenEntityNoteEdit";
    public const string ScreenEntityNoteList = "ScreenEntityNoteList";
}

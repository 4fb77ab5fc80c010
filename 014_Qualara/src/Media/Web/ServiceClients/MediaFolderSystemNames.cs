/*
 * Two string constants naming system media folders, each value equal to its field name.
 */
namespace Qualara.Media.Web.ServiceClients;

public static class MediaFolderSystemNames
{
    public const string Preloaded = "Preloaded";

    public const string Root = "Root";
}

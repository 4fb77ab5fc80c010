/*
 * System names for the Root and Preloaded media folders, matched as strings.
 */
namespace Qualara.Media.Web.ServiceClients;

public static class MediaFolderSystemNames
{
    public const string Preloaded = "Preloaded";
    public const string Root = "Root";
}

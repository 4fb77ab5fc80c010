/*
 * Picks whether a media folder is looked up by Id or by Name.
 */
namespace Qualara.Media.Web.ServiceClients;

public enum QueryMediaFolderBy
{
    Id = 1,
    Name = 2,
}

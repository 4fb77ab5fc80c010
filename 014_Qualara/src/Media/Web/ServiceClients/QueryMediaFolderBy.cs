namespace Qualara.Media.Web.ServiceClients;

public enum QueryMediaFolderBy
{
    Id = 1,
    Name = 2,
}

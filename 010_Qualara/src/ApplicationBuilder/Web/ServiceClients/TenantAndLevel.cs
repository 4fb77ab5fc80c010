namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Contains a combination of a tenant domain name and one of its LevelId.
///</summary>
public class TenantAndLevel
{
    public LevelId LevelId
    {
        get;
        set;
    }
    public string TenantDomainName
    {
        get;
        set;
    }
}

namespace Qualara.ApplicationBuilder.Web.ServiceClients;


public class TimeZoneInfoModel
{
    ///<summary>
    /// Gets a read-only System.TimeZoneInfo.DisplayName.
    ///</summary>
    public string DisplayName
    {
        get;
        set;
    }
    ///<summary>
    /// Gets the unique system-defined identifier for a time zone.
    ///</summary>
    public string Id
    {
        get;
        set;
    }
}

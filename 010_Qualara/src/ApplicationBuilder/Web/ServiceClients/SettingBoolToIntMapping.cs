/*
 * Pair of integers that a true and a false setting value map to.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients;


public class SettingBoolToIntMapping
{
    public int FalseValue
    {
        get;
        set;
    }
    public int TrueValue
    {
        get;
        set;
    }
}

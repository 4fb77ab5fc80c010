/*
 * Flags with None 0 and Guidance 1.
 */
namespace Qualara.Accounting.Web.ServiceClients;

[Flags]
public enum StandardAccountProperties
{
    None = 0,
    Guidance,
}

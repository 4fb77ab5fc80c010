/*
 * Flags with None 0 and Group 1.
 */
namespace Qualara.Accounting.Web.ServiceClients;

[Flags]
public enum StandardVatTypeProperties
{
    None = 0,
    Group = 1,
}

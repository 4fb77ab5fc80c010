/*
 * Says whether an appendix reference holds an id or a number.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum AppendixIdOrNumberKind
    {
        AppendixId = 1,
        AppendixNumber = 2
    }
}

/*
 * Standard account kinds: Financial 1, Sum 2, Heading 3, Group 4.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum StandardAccountKind
{
    Financial = 1,
    Sum,
    Heading,
    Group,
}

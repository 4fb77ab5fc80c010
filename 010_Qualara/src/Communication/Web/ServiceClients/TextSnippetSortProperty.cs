/*
 * Sort keys for text snippets, where Headline is 1 and Order is 2.
 */
namespace Qualara.Communication.Web.ServiceClients
{
    public enum TextSnippetSortProperty
    {
        Headline = 1,
        Order
    }
}

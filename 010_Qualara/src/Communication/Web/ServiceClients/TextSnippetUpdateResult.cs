
/*
 * Result of updating a text snippet, giving back its id.
 */
namespace Qualara.Communication.Web.ServiceClients
{
    public class TextSnippetUpdateResult
    {
        public int Id { get; set; }
    }
}

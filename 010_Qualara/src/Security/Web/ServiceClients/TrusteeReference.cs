/*
 * Refers to a trustee by its integer Id alone, with no other data.
 */
using System.Diagnostics.CodeAnalysis;

namespace Qualara.Security.Web.ServiceClients
{
    public class TrusteeReference
    {
        public int Id { get; set; }
    }
}

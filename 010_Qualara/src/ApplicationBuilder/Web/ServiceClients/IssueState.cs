/*
 * Lists two issue states; numbering starts at 1, so default(IssueState) matches no member.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public enum IssueState
{
    Draft = 1,
    Published = 2,
}

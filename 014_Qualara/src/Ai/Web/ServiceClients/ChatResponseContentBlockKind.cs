/*
 * The Kind values of IChatResponseContentBlock; numbering starts at 1, so an unset 0 matches no
 * block.
 */
namespace Qualara.Ai.Web.ServiceClients;

public enum ChatResponseContentBlockKind
{
    Text = 1,
    ToolUseRequest = 2,
}

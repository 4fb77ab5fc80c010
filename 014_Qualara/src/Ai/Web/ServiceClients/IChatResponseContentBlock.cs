using Qualara.Core.Contract.Api;

namespace Qualara.Ai.Web.ServiceClients;

/// <summary>
/// One block of a chat reply (ChatResponseTextBlock, ChatResponseToolUseRequestBlock); Kind names the block.
/// </summary>
public interface IChatResponseContentBlock : IPolymorphicModel
{
    ChatResponseContentBlockKind Kind { get; set; }
}

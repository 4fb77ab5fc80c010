// Stand-in for the Qualara server's assistant (insights/assistant) and text improvement (ai/improveText), which hold a
// language model (not in this repo, and none here): like the SyncTool's chat stand-in (stubs/CloudServices ChatRoutes)
// it holds no model. A chat is kept; a message sent is answered at once by a processed step that repeats it; no
// proposal is ever made. A text improved has its spacing tidied and each sentence begun with a capital (a plain one
// also ended with a full stop).
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Qualara.Stubs.Gateway;

public static class Assistant
{
    private const int Processed = 2, PlainText = 2, NoPendingProposal = 2; // AssistantChatStepState, TextImproveKind, RejectAssistantProposalResultCode

    public static bool Answers(string service, string operation) =>
        service == "assistant" && operation is "createAssistantChat" or "sendAssistantChatMessage" or "getAssistantChatStep" or "rejectAssistantProposal" || service == "improveText";

    public static JsonNode? Answer(Store store, Shapes shapes, string service, string operation, JsonObject sent)
    {
        JsonObject? answer = null;
        switch (operation)
        {
            case "createAssistantChat":
                answer = store.Keep("insights/assistantChat", new JsonObject());
                break;
            case "sendAssistantChatMessage":
                var step = store.Keep("insights/assistantChatStep", new JsonObject { ["chatId"] = Shapes.Unwrap(Shapes.Get(sent, "chatId"))?.DeepClone(),
                    ["state"] = Processed, ["replyText"] = $"Du skrev: {(string?)Shapes.Unwrap(Shapes.Get(sent, "message"))}" });
                answer = new JsonObject { ["assistantStepId"] = Store.IdOf(step) };
                break;
            case "getAssistantChatStep":
                answer = store.Find("insights/assistantChatStep", Shapes.Number(Shapes.Get(sent, "stepId")) ?? 0) is { } kept ? new JsonObject { ["step"] = kept.DeepClone() } : null;
                break;
            // No proposal is made, so none is pending to reject.
            case "rejectAssistantProposal":
                answer = new JsonObject { ["resultCode"] = NoPendingProposal };
                break;
            case "improveText":
                var text = Regex.Replace((string?)Shapes.Unwrap(Shapes.Get(sent, "text")) ?? "", @"[ \t]+", " ").Trim();
                text = Regex.Replace(text, @"(^|[.!?]\s+|>)(\p{Ll})", m => m.Groups[1].Value + m.Groups[2].Value.ToUpperInvariant());
                if (Shapes.Number(Shapes.Get(sent, "kind")) == PlainText && Regex.IsMatch(text, @"\w$")) text += ".";
                answer = new JsonObject { ["improvedText"] = text };
                break;
        }
        return shapes.Answer(shapes.Of(service, operation), answer, null);
    }
}

using System.Collections.Generic;

namespace Qualara.SyncTool.Ai
{
    /// <summary>
    /// Only user and assistant turns exist; the system prompt is passed separately to the model
    /// client.
    /// </summary>
    public enum ChatRole
    {
        /// <summary>
        /// The numeric values may be persisted or mapped elsewhere, so keep them stable.
        /// </summary>
        User = 0,
        Assistant = 1,
    }

    /// <summary>
    /// A pluggable fragment of the setup assistant's tool surface. While a pack is
    /// activated, its <see cref="InstructionFragment"/> and <see cref="Tools"/> are
    /// added to every request.
    /// </summary>
    public interface IToolPack
    {
        /// <summary>Stable identifier, e.g. "idle_programming".</summary>
        string Id { get; }

        /// <summary>Display name, e.g. "Idle Programming".</summary>
        string DisplayName { get; }

        /// <summary>One-line hint describing when the pack should be activated.</summary>
        string ActivationHint { get; }

        /// <summary>True when activation requires an administrator.</summary>
        bool RequiresAdmin { get; }

        /// <summary>Text appended to the system prompt while the pack is activated.</summary>
        string InstructionFragment { get; }

        /// <summary>Tool definitions advertised while the pack is activated.</summary>
        IReadOnlyList<ChatToolDefinition> Tools { get; }

        /// <summary>Executes one model-requested pack tool.</summary>
        ChatContentBlock Dispatch(ChatContentBlock toolUse);
    }
}

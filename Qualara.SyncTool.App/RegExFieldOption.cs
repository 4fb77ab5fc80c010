namespace Qualara.SyncTool.UI.Avalonia;

/// <summary>A field the regex rule editor offers: the group name stored in the rule and the label shown for it.</summary>
public sealed record RegExFieldOption(string Value, string Label);

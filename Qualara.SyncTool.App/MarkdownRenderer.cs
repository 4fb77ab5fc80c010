/*
 * Render turns text into a StackPanel of wrapping SelectableTextBlocks, one per line, for the
 * caller to place in its own layout.
 */
using Avalonia.Controls;
using Avalonia.Media;

namespace Qualara.SyncTool.UI.Avalonia;

/// <summary>An AI reply as selectable text, one block per line: "#" headings bold, "**" marks dropped.</summary>
public static class MarkdownRenderer
{
    public static Control Render(string markdown)
    {
        var panel = new StackPanel();
        // Null gives one empty block. Dropping "\r" first makes CRLF text split like LF. Blank
        // lines stay as empty blocks.
        foreach (var line in (markdown ?? string.Empty).Replace("\r", "").Split('\n'))
        {
            // Only a leading "#" counts, so "## Title" becomes a bold "Title".
            var heading = line.StartsWith('#');
            panel.Children.Add(new SelectableTextBlock
            {
                Text = (heading ? line.TrimStart('#').Trim() : line).Replace("**", ""),
                FontWeight = heading ? FontWeight.Bold : FontWeight.Normal,
                TextWrapping = TextWrapping.Wrap,
            });
        }

        return panel;
    }
}

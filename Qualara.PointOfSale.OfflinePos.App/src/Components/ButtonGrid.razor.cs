/*
 * Renders a CSS grid of the configured command buttons, optionally with a numeric keypad whose
 * typed value travels with the next pressed command. OnParametersSet sizes the grid from the
 * button positions before rendering. Press edits the keypad text held in _keypad. Run parses that
 * text as a Danish-format decimal, clears it and raises OnCommand with the button and the amount.
 * Buttons whose command is not usable are rendered disabled with a hint.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class ButtonGrid : ComponentBase
{
    [Parameter, EditorRequired] public ScreenConfiguration Configuration { get; set; } = default!;
    [Parameter]         public bool IsOnline    { get; set; }
    [Parameter, EditorRequired] public EventCallback<(ScreenButton Button, decimal? Amount)> OnCommand { get; set; }

    [Inject] private Shared.Components.UiErrors Errors { get; set; } = default!;
    [Inject] private Texts                      T       { get; set; } = default!;

    /// <summary>
    /// The keypad's display row plus four key rows, and its three key columns, end at grid row and
    /// column 5. The grid is therefore at least this size whenever the keypad is shown.
    /// </summary>
    private const int KeypadSize = 5;

    private string _keypad = "";
    private int    _columns;
    private int    _rows;

    /// <summary>Taster: 1 2 3 / 4 5 6 / 7 8 9 / , 0 ←</summary>
    private static readonly (string Key, int Row, int Column)[] Keys =
    [
        ("1", 1, 2), ("2", 1, 3), ("3", 1, 4),
        ("4", 2, 2), ("5", 2, 3), ("6", 2, 4),
        ("7", 3, 2), ("8", 3, 3), ("9", 3, 4),
        (",", 4, 2), ("0", 4, 3), ("←", 4, 4),
    ];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pos-grid");
        builder.AddAttribute(2, "lang", "da");
        // The track counts come from OnParametersSet, which runs before each render that follows a
        // parameter change.
        builder.AddAttribute(3, "style", $"grid-template-columns: repeat({_columns}, minmax(0, 1fr)); grid-template-rows: repeat({_rows}, minmax(0, 1fr));");

        if (Configuration.ShowNumericKeyboard)
        {
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "pos-grid-input");
            builder.AddAttribute(6, "style", "grid-row: 1; grid-column: 3 / span 3;");
            builder.AddContent(7, _keypad);
            builder.CloseElement();

            foreach (var (key, row, column) in Keys)
            {
                builder.OpenElement(8, "button");
                builder.AddAttribute(9, "class", "pos-grid-key");
                // Adding one places the keys in grid rows 2–5 and columns 3–5, directly below the
                // display cell in row 1.
                builder.AddAttribute(10, "style", $"grid-row: {row + 1}; grid-column: {column + 1};");
                builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Press(key)));
                builder.AddContent(12, key);
                builder.CloseElement();
            }
        }

        foreach (var button in Configuration.Buttons)
        {
            var availability = button.Command.Availability(IsOnline);
            // WhenOnline counts as usable too. Every other availability value disables the button
            // and shows its hint.
            var available = availability is CommandAvailability.Available or CommandAvailability.WhenOnline;

            builder.OpenElement(13, "button");
            builder.AddAttribute(14, "class", "pos-grid-button " + (button.Category is { } category ? "pos-cat-" + category : "") + " " + (available ? "" : "pos-grid-off"));
            // Configured Row and Column are zero-based, hence the +1 for CSS grid lines.
            builder.AddAttribute(15, "style", $"grid-row: {button.Row + 1} / span {button.RowSpan}; grid-column: {button.Column + 1} / span {button.ColumnSpan}; {Colors(button)}");
            builder.AddAttribute(16, "title", Hint(availability, IsOnline));
            builder.AddAttribute(17, "disabled", !available);
            builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Run(button)));

            builder.OpenElement(19, "span");
            builder.AddAttribute(20, "class", "pos-grid-caption");
            builder.AddContent(21, button.Caption);
            builder.CloseElement();

            if (!available)
            {
                builder.OpenElement(22, "small");
                builder.AddContent(23, Hint(availability, IsOnline));
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.CloseElement();
    }

    protected override void OnParametersSet()
    {
        var keypad = Configuration.ShowNumericKeyboard ? KeypadSize : 0;
        // The width is the right edge of the furthest button: Column 6 with ColumnSpan 2 gives 8.
        // DefaultIfEmpty stops Max from throwing when there are no buttons.
        _columns = Math.Max(keypad, Configuration.Buttons.Select(b => b.Column + b.ColumnSpan).DefaultIfEmpty(0).Max());
        // Without the keypad, at least one row is kept even when there are no buttons.
        _rows    = Math.Max(Configuration.ShowNumericKeyboard ? KeypadSize : 1,
                            Configuration.Buttons.Select(b => b.Row + b.RowSpan).DefaultIfEmpty(0).Max());
    }

    private void Press(string key)
    {
        // Backspace drops the last character and does nothing on empty text. A second comma is
        // ignored, so at most one decimal separator is entered. Digits are appended with no length
        // limit.
        _keypad = key switch
        {
            "←" => _keypad.Length > 0 ? _keypad[..^1] : "",
            "," => _keypad.Contains(',') ? _keypad : _keypad + key,
            _   => _keypad + key,
        };
    }

    private async Task Run(ScreenButton button)
    {
        // Danish formatting reads the comma as the decimal separator, so "12,5" becomes 12.5.
        // Empty text or a lone comma fails to parse, and the amount is null.
        decimal? amount = decimal.TryParse(_keypad, NumberStyles.Number, CultureInfo.GetCultureInfo("da-DK"), out var entered)
            ? entered : null;
        // The entry is cleared before the callback whether or not it parsed, so each typed amount
        // goes with exactly one command.
        _keypad = "";
        await OnCommand.InvokeAsync((button, amount));
    }

    private string Hint(CommandAvailability availability, bool isOnline) => availability switch
    {
        CommandAvailability.OnlineOnly => isOnline ? T["Online · kommer"] : T["Kræver forbindelse"],
        CommandAvailability.WhenOnline => "",
        CommandAvailability.NotYet     => T["Kommer"],
        _                              => "",
    };

    private static string Colors(ScreenButton button)
    {
        // Without a background color the button keeps its stylesheet colors.
        if (button.BackgroundColor is not { } background) return "";
        // Colors are packed with red in the top byte, then green and blue, and the lowest byte
        // unused here. For 0xFF800000 this gives rgb(255, 128, 0).
        var (r, g, b) = ((background >> 24) & 0xFF, (background >> 16) & 0xFF, (background >> 8) & 0xFF);

        if (button.TextColor is { } text) return $"background: rgb({r}, {g}, {b}); color: rgb({(text >> 24) & 0xFF}, {(text >> 16) & 0xFF}, {(text >> 8) & 0xFF});";

        // Weighted brightness from 0 to 1 picks the text color. A white background scores 1.0 and
        // gets dark grey text; pure blue scores 0.114 and gets white text.
        var luminance = (0.299 * r + 0.587 * g + 0.114 * b) / 255.0;
        return $"background: rgb({r}, {g}, {b}); color: {(luminance > 0.6 ? "#333333" : "#ffffff")};";
    }
}

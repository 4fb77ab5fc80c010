/*
 * Draws fixed-width text lines in a monospaced font under a two-row tens/ones column ruler, and
 * lets the user mark a column range by pressing and dragging. SetContent supplies the lines and
 * field definitions. Render paints field coverage, the selected field and the mark as full-height
 * column bands, then only the visible lines, then the ruler at the current scroll offset. The
 * pointer handlers share _anchor and _dragging: a press records the anchor, and moving to another
 * column turns the gesture into a drag that updates Mark. A release without a drag either reports
 * a clicked field or marks one column. Positions are 1-based columns throughout.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.VisualTree;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.UI.Avalonia
{
    // Monospaced preview with a position ruler and click-drag column marking. The text is drawn
    // directly; the rulers stay fixed while the body scrolls.
    public sealed class FixedWidthPreview : Control
    {
        static readonly IBrush TakenBrush = new SolidColorBrush(Color.FromArgb(96, 46, 160, 67));
        static readonly IBrush SelectedFieldBrush = new SolidColorBrush(Color.FromArgb(176, 46, 160, 67));
        /// <summary>
        /// Used for columns whose coverage count is above one.
        /// </summary>
        static readonly IBrush OverlapBrush = new SolidColorBrush(Color.FromArgb(144, 240, 140, 0));
        static readonly IBrush MarkBrush = new SolidColorBrush(Color.FromArgb(112, 30, 111, 217));
        static readonly IBrush RulerBackground = new SolidColorBrush(Color.FromArgb(24, 128, 128, 128));

        const double Padding = 4;
        const int RulerRows = 2;
        const double FontSize = 13;

        readonly Typeface _typeface = new(
            new FontFamily("Cascadia Mono, Consolas, Menlo, DejaVu Sans Mono, Courier New, monospace"));

        IReadOnlyList<string> _lines = Array.Empty<string>();
        IReadOnlyList<FixedWidthField> _fields = Array.Empty<FixedWidthField>();
        /// <summary>
        /// Longest line length, recomputed only by SetContent.
        /// </summary>
        int _lineWidth;
        /// <summary>
        /// Set only while attached under an ancestor ScrollViewer; when null, Render treats the
        /// whole bounds as visible.
        /// </summary>
        ScrollViewer _scrollViewer;
        double _charWidth;
        double _lineHeight;
        /// <summary>
        /// The 1-based column where the left button went down, or null when no press is in
        /// progress; _dragging turns true once the pointer reaches another column.
        /// </summary>
        int? _anchor;
        bool _dragging;

        public FixedWidthPreview()
        {
            Cursor = new Cursor(StandardCursorType.Ibeam);
            ClipToBounds = true;
            // One glyph is measured once, because in a monospaced font every column has its width;
            // for example, a height of 17.3 gives a line height of 18 + 2 = 20.
            FormattedText metrics = Format("0", Brushes.Black);
            _charWidth = metrics.WidthIncludingTrailingWhitespace;
            _lineHeight = Math.Ceiling(metrics.Height) + 2;
        }

        /// <summary>
        /// An inclusive 1-based range; SetMark keeps Start &lt;= End.
        /// </summary>
        public (int Start, int End)? Mark { get; private set; }
        public FixedWidthField SelectedField { get; private set; }
        public bool SkipFirstLine { get; private set; }

        public int LineWidth => _lineWidth;

        // Reports the 1-based position under the pointer.
        public event Action<int> PositionHovered;

        // Raised whenever the mark changes, including when a click clears it.
        public event Action MarkChanged;

        // A field was single-clicked; any mark is cleared.
        public event Action<FixedWidthField> FieldClicked;

        public void SetContent(IReadOnlyList<string> lines, IReadOnlyList<FixedWidthField> fields, bool skipFirstLine)
        {
            _lines = lines;
            // An empty list yields 0, because Max would throw on an empty sequence.
            _lineWidth = lines.Count == 0 ? 0 : lines.Max(it => it.Length);
            _fields = fields;
            SkipFirstLine = skipFirstLine;
            // Size depends on the line count and width, so measure is invalidated along with the
            // drawing.
            InvalidateMeasure();
            InvalidateVisual();
        }

        protected override void OnAttachedToVisualTree(VisualTreeAttachmentEventArgs e)
        {
            base.OnAttachedToVisualTree(e);
            _scrollViewer = this.FindAncestorOfType<ScrollViewer>();
            if (_scrollViewer != null)
            {
                // Render places the ruler at the scroll offset, so each scroll needs a redraw.
                _scrollViewer.ScrollChanged += ScrollViewer_OnScrollChanged;
            }
        }

        protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e)
        {
            base.OnDetachedFromVisualTree(e);
            if (_scrollViewer != null)
            {
                _scrollViewer.ScrollChanged -= ScrollViewer_OnScrollChanged;
            }
            _scrollViewer = null;
        }

        private void ScrollViewer_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            InvalidateVisual();
        }

        public void SetSelectedField(FixedWidthField field)
        {
            SelectedField = field;
            InvalidateVisual();
        }

        public void ClearMark()
        {
            Mark = null;
            MarkChanged?.Invoke();
            InvalidateVisual();
        }

        public void Refresh()
        {
            InvalidateVisual();
        }

        /// <summary>
        /// The width allows at least 80 columns plus 2 spare: with LineWidth 50 and a char width of
        /// 8, it is 4 * 2 + 8 * 82 = 664.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Height covers both rulers plus every line; the scroll viewer clips what's shown.
            return new Size(Padding * 2 + _charWidth * (Math.Max(LineWidth, 80) + 2), Padding * 2 + _lineHeight * (RulerRows + _lines.Count));
        }

        public override void Render(DrawingContext context)
        {
            IBrush foreground = GetValue(TextElement.ForegroundProperty) ?? Brushes.Black;

            Rect bounds = new Rect(Bounds.Size);
            // Columns come from the control's actual width, rounded up, so the ruler and coverage
            // span the whole surface and not just the longest line.
            int columns = (int)Math.Ceiling((bounds.Width - Padding * 2) / _charWidth);

            // The viewport is this control's bounds offset by the scroll; drawing at those
            // offsets makes the rulers stay fixed while the body scrolls.
            double top = _scrollViewer == null ? 0 : _scrollViewer.Offset.Y;
            double bottom = _scrollViewer == null ? bounds.Height : top + _scrollViewer.Viewport.Height;
            double headerHeight = Padding + _lineHeight * RulerRows;

            // A fill over the whole surface lets pointer hits register outside the glyphs.
            context.FillRectangle(Brushes.Transparent, bounds);
            context.FillRectangle(RulerBackground, new Rect(0, top, bounds.Width, headerHeight));

            // Index 0 of coverage is column 1; a count above one is painted as overlap.
            int[] coverage = FixedWidthLayout.Coverage(_fields, columns);
            for (int column = 0; column < coverage.Length; column++)
            {
                if (coverage[column] > 0)
                {
                    FillColumns(context, column + 1, column + 1, coverage[column] > 1 ? OverlapBrush : TakenBrush);
                }
            }

            // The selected field and then the mark are drawn after coverage, so they sit on top of
            // it.
            if (SelectedField is { HasValidRange: true } selected)
            {
                FillColumns(context, selected.Start, selected.End, SelectedFieldBrush);
            }

            if (Mark is { } mark)
            {
                FillColumns(context, mark.Start, mark.End, MarkBrush);
            }

            IBrush marker = new SolidColorBrush(Colors.Gray, 1);
            // Viewport edges become row indices minus the ruler rows; with line height 20 and top
            // 404, floor(400 / 20) - 2 = 18, and row 18 is drawn at 4 + 20 * 20 = 404.
            int firstRow = Math.Max(0, (int)Math.Floor((top - Padding) / _lineHeight) - RulerRows);
            // With no lines, lastRow is -1 and the loop below does not run.
            int lastRow = Math.Min(_lines.Count - 1, (int)Math.Ceiling((bottom - Padding) / _lineHeight) - RulerRows);
            // The clip starts below the header, so scrolled lines never draw over the ruler.
            using (context.PushClip(new Rect(0, top + headerHeight, bounds.Width, Math.Max(0, bottom - top - headerHeight))))
            {
                for (int row = firstRow; row <= lastRow; row++)
                {
                    // When SkipFirstLine is set, the first line is grayed out.
                    IBrush brush = row == 0 && SkipFirstLine ? marker : foreground;
                    context.DrawText(Format(_lines[row], brush), new Point(Padding, Padding + _lineHeight * (RulerRows + row)));
                }
            }

            (string tens, string ones) = RulerText(columns);
            context.DrawText(Format(tens, foreground), new Point(Padding, top + Padding));
            context.DrawText(Format(ones, foreground), new Point(Padding, top + Padding + _lineHeight));
        }

        protected override void OnPointerPressed(PointerPressedEventArgs e)
        {
            base.OnPointerPressed(e);
            if (!e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
            {
                return;
            }

            _anchor = PositionAt(e.GetPosition(this));
            _dragging = false;
            // Capture keeps move and release events coming here even when the pointer leaves the
            // control.
            e.Pointer.Capture(this);
            e.Handled = true;
        }

        protected override void OnPointerMoved(PointerEventArgs e)
        {
            base.OnPointerMoved(e);
            int position = PositionAt(e.GetPosition(this));
            // The hover position is reported on every move, whether or not a drag is in progress.
            PositionHovered?.Invoke(position);

            if (_anchor is not { } anchor || !e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
            {
                return;
            }

            if (position != anchor)
            {
                _dragging = true;
            }

            // Once dragging, moving back onto the anchor still updates the mark, to a single
            // column.
            if (_dragging)
            {
                SetMark(anchor, position);
            }
        }

        protected override void OnPointerReleased(PointerReleasedEventArgs e)
        {
            base.OnPointerReleased(e);
            if (_anchor is not { } anchor)
            {
                return;
            }

            int position = PositionAt(e.GetPosition(this));
            _anchor = null;
            e.Pointer.Capture(null);

            if (_dragging)
            {
                SetMark(anchor, position);
                return;
            }

            // A click without a drag picks the first field whose inclusive range holds the column;
            // clicking column 7 with a field spanning 5–10 clears the mark and raises
            // FieldClicked, and clicking outside any field marks that one column.
            FixedWidthField hit = _fields.FirstOrDefault(it => it.HasValidRange && it.Start <= position && position <= it.End);
            if (hit != null)
            {
                ClearMark();
                FieldClicked?.Invoke(hit);
            }
            else
            {
                SetMark(position, position);
            }
        }

        private void SetMark(int position1, int position2)
        {
            // Drag direction doesn't matter: anchor 12 released at 4 gives (4, 12).
            Mark = (Math.Min(position1, position2), Math.Max(position1, position2));
            MarkChanged?.Invoke();
            InvalidateVisual();
        }

        private int PositionAt(Point point)
        {
            // Presses in the left padding clamp to column 1, and there is no upper clamp; with a
            // char width of 8, x = 24 gives floor(20 / 8) + 1 = 3.
            return Math.Max(1, (int)Math.Floor((point.X - Padding) / _charWidth) + 1);
        }

        // Fills a whole-column span, for the full height so it reads as a guide.
        private void FillColumns(DrawingContext context, int start, int end, IBrush brush)
        {
            // The band spans y 0 to the full height, so it covers the ruler and every line.
            context.FillRectangle(brush, new Rect(Padding + (start - 1) * _charWidth, 0, (end - start + 1) * _charWidth, Bounds.Height));
        }

        // Tens and ones rows over 1-based columns, the tens digit shown every ten.
        private static (string Tens, string Ones) RulerText(int columns)
        {
            StringBuilder tens = new StringBuilder(columns);
            StringBuilder ones = new StringBuilder(columns);
            for (int column = 1; column <= columns; column++)
            {
                // Only multiples of ten get a tens digit: column 120 gives 120 / 10 % 10 = 2 on
                // the tens row and 0 on the ones row.
                tens.Append(column % 10 == 0 ? (char)('0' + column / 10 % 10) : ' ');
                ones.Append((char)('0' + column % 10));
            }
            return (tens.ToString(), ones.ToString());
        }

        private FormattedText Format(string text, IBrush brush)
        {
            return new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, _typeface, FontSize, brush);
        }
    }
}

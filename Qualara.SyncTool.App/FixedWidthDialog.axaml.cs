/*
 * Runs a window for editing a list of fixed-width fields against a preview of sample text lines,
 * and returns the edited list when the user saves. The constructor copies the incoming fields into
 * the observable Fields collection. It then wires grid, preview and per-field change events so
 * that any edit funnels through FieldsChanged, which refreshes the preview and the warning, error
 * and add-button states. Saving validates via FixedWidthLayout.FirstProblem, stores Normalize's
 * output in Result and closes with true. Closing any other way compares Fields against the
 * _original snapshot and may cancel the close to ask whether to save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Threading;
using Qualara.SyncTool.Sync.BaseClasses;
using AppResources = Qualara.SyncTool.UI.Avalonia.Resources;

namespace Qualara.SyncTool.UI.Avalonia
{
    public partial class FixedWidthDialog : Window
    {
        /// <summary>
        /// Snapshot taken at construction; Window_OnClosing compares Fields against it with AreSame
        /// to decide whether to prompt.
        /// </summary>
        private readonly List<FixedWidthField> _original;
        /// <summary>
        /// Optional loader behind the Load All button; when null, the lines passed in are shown as
        /// the full set.
        /// </summary>
        private readonly Func<IReadOnlyList<string>> _loadAllLines;
        private readonly bool _skipFirstLine;
        /// <summary>
        /// Set just before a deliberate close so Window_OnClosing lets that close through without
        /// prompting again.
        /// </summary>
        private bool _closeConfirmed;

        /// <summary>
        /// Starts with no lines, no fields and no loader, so ShowLines treats the empty set as all
        /// lines.
        /// </summary>
        public FixedWidthDialog()
            : this(new List<string>(), new List<FixedWidthField>(), false)
        {
        }

        public FixedWidthDialog(
            IReadOnlyList<string> lines,
            IEnumerable<FixedWidthField> fields,
            bool skipFirstLine,
            Func<IReadOnlyList<string>> loadAllLines = null)
        {
            InitializeComponent();

            _original = FixedWidthLayout.CloneAll(fields);
            _loadAllLines = loadAllLines;
            _skipFirstLine = skipFirstLine;

            // The rows come from a second CloneAll call rather than from _original itself, and
            // each one is subscribed to as it is added.
            foreach(FixedWidthField item in FixedWidthLayout.CloneAll(_original))
            {
                Track(item);
            }

            Fields.CollectionChanged += (_, _) => FieldsChanged();
            Preview.PositionHovered += position =>
            {
                PositionText.Text = string.Format(AppResources.FixedWidthPositionFormat, position);
            };
            Preview.MarkChanged += MarkChanged;
            Preview.FieldClicked += field =>
            {
                FieldsGrid.SelectedItem = field;
                FieldsGrid.ScrollIntoView(field, null);
            };

            // The text reports "first" lines and Load All is shown only when a loader exists and
            // at least 100 lines were passed: 40 lines gives the all-lines text, 100 lines with a
            // loader gives the first-lines text.
            ShowLines(lines, loadAllLines == null || lines.Count < 100);
            // Tunnel routing lets this handler see the key before the grid acts on it.
            FieldsGrid.AddHandler(KeyDownEvent, FieldsGrid_OnKeyDown, RoutingStrategies.Tunnel);

            // Initial calls fill the mark text and the add, warning and error states before any
            // event has fired.
            MarkChanged();
            FieldsChanged();
            // Bindings in the markup resolve against this window, including Fields.
            DataContext = this;
        }

        public ObservableCollection<FixedWidthField> Fields { get; } = new();

        /// <summary>
        /// Positions after a successful save.
        /// </summary>
        public List<FixedWidthField> Result { get; private set; } = new();

        /// <summary>
        /// The preview is given the live Fields collection, so later Refresh calls reflect edits
        /// without passing fields again.
        /// </summary>
        private void ShowLines(IReadOnlyList<string> lines, bool all)
        {
            Preview.SetContent(lines, Fields, _skipFirstLine);
            LinesText.Text = string.Format(
                all ? AppResources.FixedWidthLinesAllFormat : AppResources.FixedWidthLinesFirstFormat,
                lines.Count);
            LoadAllButton.IsVisible = !all;
        }

        private void Track(FixedWidthField field, int? index = null)
        {
            field.PropertyChanged += Field_OnPropertyChanged;
            Fields.Insert(index ?? Fields.Count, field);
        }

        private void Field_OnPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            FieldsChanged();
        }

        private void FieldsChanged()
        {
            Preview.Refresh();
            AddButton.IsEnabled = FixedWidthLayout.CanAdd(Fields);
            WarningText.IsVisible = FixedWidthLayout.HasOverlap(Fields);
            // Any edit hides a previous save or load error, so a stale message never outlives the
            // change that may have fixed it.
            ErrorText.IsVisible = false;
        }

        private void MarkChanged()
        {
            (int Start, int End)? mark = Preview.Mark;
            // The displayed length counts both ends: a mark from 5 to 9 shows length 9 - 5 + 1 =
            // 5.
            MarkText.Text = mark is { } selected
                ? string.Format(AppResources.FixedWidthMarkFormat, selected.Start, selected.End, selected.End - selected.Start + 1)
                : AppResources.FixedWidthNoMark;
        }

        private void Add_OnClick(object? sender, RoutedEventArgs e)
        {
            if(!FixedWidthLayout.CanAdd(Fields))
            {
                return;
            }

            // A marked range in the preview becomes the new field's range; without a mark a blank
            // field is created instead.
            FixedWidthField next = Preview.Mark is { } selected
                ? FixedWidthLayout.FromSelection(Fields, selected.Start, selected.End, AppResources.FixedWidthFieldNamePrefix)
                : FixedWidthLayout.Blank(Fields, AppResources.FixedWidthFieldNamePrefix);

            AddField(next);
        }

        private void FieldsGrid_OnKeyDown(object? sender, KeyEventArgs e)
        {
            // Only a plain Down arrow on the last row adds a row; every other key passes to the
            // grid untouched.
            if(e.Key != Key.Down || e.KeyModifiers != KeyModifiers.None ||
                FieldsGrid.SelectedItem is not FixedWidthField selected ||
                Fields.IndexOf(selected) != Fields.Count - 1)
            {
                return;
            }

            // The pending cell edit is committed first so CanAdd sees the last row's current
            // values.
            FieldsGrid.CommitEdit();
            if(!FixedWidthLayout.CanAdd(Fields))
            {
                return;
            }

            // Handled is set only when a row is actually added, so otherwise the grid still
            // processes the key.
            e.Handled = true;
            AddField(FixedWidthLayout.Blank(Fields, AppResources.FixedWidthFieldNamePrefix));
        }

        private void AddField(FixedWidthField field)
        {
            // Inserts at the ordered position rather than appending, then clears the mark so the
            // same range is not added twice.
            Track(field, FixedWidthLayout.OrderedIndex(Fields, field));
            Preview.ClearMark();
            FieldsGrid.SelectedItem = field;

            // Scrolling and entering edit mode on the first column are queued at background
            // priority so they run after the grid has taken in the new row.
            Dispatcher.UIThread.Post(() =>
            {
                FieldsGrid.ScrollIntoView(field, FieldsGrid.Columns[0]);
                FieldsGrid.CurrentColumn = FieldsGrid.Columns[0];
                FieldsGrid.BeginEdit();
            }, DispatcherPriority.Background);
        }

        private void Remove_OnClick(object? sender, RoutedEventArgs e)
        {
            if(FieldsGrid.SelectedItem is not FixedWidthField field)
            {
                return;
            }

            // Unsubscribing keeps the removed field from triggering FieldsChanged later; the
            // removal itself raises CollectionChanged, which refreshes the view.
            field.PropertyChanged -= Field_OnPropertyChanged;
            Fields.Remove(field);
        }

        private void FieldsGrid_OnSelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            FixedWidthField field = FieldsGrid.SelectedItem as FixedWidthField;
            RemoveButton.IsEnabled = field != null;
            Preview.SetSelectedField(field);
        }

        private void FieldsGrid_OnRowEditEnded(object? sender, DataGridRowEditEndedEventArgs e)
        {
            // Sorting is queued so rows are moved after the grid finishes ending the edit.
            Dispatcher.UIThread.Post(SortFields, DispatcherPriority.Background);
        }

        private void SortFields()
        {
            object selected = FieldsGrid.SelectedItem;
            // Iterates a copy because Move changes Fields, and reads each field's current index
            // afresh since earlier moves shift positions.
            foreach(FixedWidthField field in Fields.ToList())
            {
                int current = Fields.IndexOf(field);
                int ordered = FixedWidthLayout.OrderedIndex(Fields, field);
                if(current != ordered)
                {
                    Fields.Move(current, ordered);
                }
            }

            // Restores the selection, which may have been disturbed by the moves.
            FieldsGrid.SelectedItem = selected;
        }

        private void LoadAll_OnClick(object? sender, RoutedEventArgs e)
        {
            if(_loadAllLines == null)
            {
                return;
            }

            // If the loader throws, the message is shown and the lines already on screen stay as
            // they were.
            try
            {
                ShowLines(_loadAllLines(), true);
            }
            catch(Exception exc)
            {
                ErrorText.Text = exc.Message;
                ErrorText.IsVisible = true;
            }
        }

        private void Save_OnClick(object? sender, RoutedEventArgs e)
        {
            TrySave();
        }

        private bool TrySave()
        {
            // Commits any open cell edit so validation sees the latest values.
            FieldsGrid.CommitEdit();
            (FixedWidthField field, FixedWidthProblem problem) = FixedWidthLayout.FirstProblem(Fields);
            if(problem != FixedWidthProblem.None)
            {
                // Any problem other than a missing or duplicate name falls to the invalid-range
                // message; the offending field is then selected so the user can correct it.
                ErrorText.Text = problem switch
                {
                    FixedWidthProblem.MissingName => AppResources.FixedWidthMissingName,
                    FixedWidthProblem.DuplicateName => string.Format(AppResources.FixedWidthDuplicateNameFormat, field.Name?.Trim()),
                    _ => string.Format(AppResources.FixedWidthInvalidRangeFormat, field.Name?.Trim()),
                };
                ErrorText.IsVisible = true;
                FieldsGrid.SelectedItem = field;
                return false;
            }

            Result = FixedWidthLayout.Normalize(Fields);
            // Set before Close so Window_OnClosing returns early instead of prompting.
            _closeConfirmed = true;
            Close(true);
            return true;
        }

        private void Cancel_OnClick(object? sender, RoutedEventArgs e)
        {
            Close(false);
        }

        private void Window_OnClosing(object? sender, WindowClosingEventArgs e)
        {
            if(_closeConfirmed)
            {
                return;
            }

            FieldsGrid.CommitEdit();
            // The close proceeds without a prompt when nothing differs from _original or when
            // CanAdd returns false.
            if(FixedWidthLayout.AreSame(Fields, _original) || !FixedWidthLayout.CanAdd(Fields))
            {
                return;
            }

            // The close is cancelled first because the prompt is awaited asynchronously, after
            // this handler has already returned.
            e.Cancel = true;
            Dispatcher.UIThread.Post(async () =>
            {
                string choice = await Dialogs.ShowChoiceAsync(
                    this,
                    AppResources.FixedWidthSaveChangesQuestion,
                    Title ?? string.Empty,
                    new[] { ("yes", AppResources.CommonYes), ("no", AppResources.CommonNo) },
                    AppResources.FixedWidthUndo);

                // Yes runs TrySave, which closes only if validation passes and otherwise leaves
                // the window open with an error. No closes with false. Any other returned choice
                // leaves the window open.
                if(choice == "yes")
                {
                    TrySave();
                }
                else if(choice == "no")
                {
                    _closeConfirmed = true;
                    Close(false);
                }
            });
        }
    }
}

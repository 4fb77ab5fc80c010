/*
 * Builds, in code, the controls for three grid cell templates: a parameter value editor, a
 * destination column label and a mapping source picker. Each template property returns a new
 * FuncDataTemplate whose factory ignores its arguments, so the built controls take their row data
 * from the inherited DataContext. Converters are looked up from the window's resources by key on
 * every build. The parameter cell stacks three editors in one Panel and lets bindings on
 * ParameterType decide which of them is visible.
 */
namespace Qualara.SyncTool.UI.Avalonia
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Timers;
    using global::Avalonia;
#pragma warning disable IDE0005
    using global::Avalonia.Controls;
    using global::Avalonia.Controls.Primitives;
    using global::Avalonia.Controls.Templates;
    using global::Avalonia.Data;
    using global::Avalonia.Data.Converters;
    using global::Avalonia.Interactivity;
    using global::Avalonia.Layout;
    using global::Avalonia.Markup.Xaml;
    using global::Avalonia.Media;
    using global::Avalonia.Media.Immutable;
    using Velopack;

    public partial class MainWindow : Window
    {
        IDisposable _invokeCommand;

        public MainWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Every read of this property creates a new template object; the builder runs once for
        /// each cell the template is applied to.
        /// </summary>
        internal IDataTemplate ParameterValueTemplate =>
            new FuncDataTemplate<object>((_, _) => this.BuildParameterValueCell());

        internal IDataTemplate DestinationColumnTemplate =>
            new FuncDataTemplate<object>((_, _) => this.BuildDestinationColumnCell());

        internal IDataTemplate MappingSourceTemplate =>
            new FuncDataTemplate<object>((_, _) => this.BuildMappingSourceCell());

        /// <summary>
        /// All three children share one Panel and overlap; only their IsVisible bindings separate
        /// them: the check box uses "Boolean", the text box needs both "!Boolean" and
        /// "!RegExReplaceParameterInfo", and the edit panel uses "RegExReplaceParameterInfo".
        /// </summary>
        private Control BuildParameterValueCell()
        {
            var panel = new Panel();

            var checkBox = new CheckBox
            {
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(11, 0, 0, 0),
            };
            // The same string ParameterValue that the text box edits is routed through the
            // StringBool converter in both directions, so toggling writes a converted value back
            // to the row.
            checkBox.Bind(ToggleButton.IsCheckedProperty, new Binding("ParameterValue")
            {
                Converter = (IValueConverter)this.FindResource("StringBool"),
                Mode = BindingMode.TwoWay,
            });
            checkBox.Bind(IsVisibleProperty, this.ParameterTypeBinding("Boolean"));
            panel.Children.Add(checkBox);

            var textBox = new TextBox
            {
                VerticalAlignment = VerticalAlignment.Center,
                Background = new ImmutableSolidColorBrush(0x00FFFFFFu),
            };
            textBox.Bind(TextBox.TextProperty, new Binding("ParameterValue") { Mode = BindingMode.TwoWay });
            // BoolAnd combines the two negated type checks, so the text box shows only when both
            // of them are true.
            var textBoxVisible = new MultiBinding
            {
                Converter = (IMultiValueConverter)this.FindResource("BoolAnd"),
            };
            textBoxVisible.Bindings.Add(this.ParameterTypeBinding("!Boolean"));
            textBoxVisible.Bindings.Add(this.ParameterTypeBinding("!RegExReplaceParameterInfo"));
            textBox.Bind(IsVisibleProperty, textBoxVisible);
            panel.Children.Add(textBox);

            var regExPanel = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 8,
                VerticalAlignment = VerticalAlignment.Center,
            };
            regExPanel.Bind(IsVisibleProperty, this.ParameterTypeBinding("RegExReplaceParameterInfo"));

            var editButton = new Button();
            // Uses the helper rather than a plain Content assignment so a binding returned by the
            // localize extension stays live.
            SetLocalizedContent(editButton, "RegExReplaceEditButton");
            editButton.Click += this.EditRegExReplace_OnClick;
            regExPanel.Children.Add(editButton);

            var summary = new TextBlock
            {
                VerticalAlignment = VerticalAlignment.Center,
                Foreground = new ImmutableSolidColorBrush(0xFF808080u),
            };
            // The summary text comes from the row's AdditionalData, not from ParameterValue,
            // formatted by the RegExReplaceSummary converter.
            summary.Bind(TextBlock.TextProperty, new Binding("AdditionalData")
            {
                Converter = (IValueConverter)this.FindResource("RegExReplaceSummary"),
            });
            regExPanel.Children.Add(summary);

            panel.Children.Add(regExPanel);
            return panel;
        }

        private Control BuildDestinationColumnCell()
        {
            var textBlock = new TextBlock
            {
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(12, 0, 12, 0),
                TextTrimming = TextTrimming.CharacterEllipsis,
            };
            textBlock.Bind(TextBlock.TextProperty, new Binding("DestinationColumn")
            {
                Converter = (IValueConverter)this.FindResource("FieldLabel"),
            });
            // The same DestinationColumn value feeds the tooltip, through FieldHelp with the
            // "tooltip" parameter instead of the FieldLabel converter used for the text.
            textBlock.Bind(ToolTip.TipProperty, new Binding("DestinationColumn")
            {
                Converter = (IValueConverter)this.FindResource("FieldHelp"),
                ConverterParameter = "tooltip",
            });
            return textBlock;
        }

        private Control BuildMappingSourceCell()
        {
            var comboBox = new ComboBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
            };
            // The items come from the enclosing Window's DataContext rather than the row's, so
            // every row's combo box lists the same SourceColumnSource.
            comboBox.Bind(ItemsControl.ItemsSourceProperty, new Binding("DataContext.SourceColumnSource")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                {
                    AncestorType = typeof(Window),
                },
            });
            // SelectedValue becomes the selected item's ColumnName, not the item itself.
            comboBox.SelectedValueBinding = new Binding("ColumnName");
            comboBox.DataContextChanged += this.MappingSourceCombo_OnDataContextChanged;
            comboBox.DropDownOpened += this.GridCombo_OnDropDownOpened;
            comboBox.DropDownClosed += this.GridCombo_OnDropDownClosed;
            comboBox.SelectionChanged += this.MappingSourceCombo_OnSelectionChanged;
            comboBox.ItemTemplate = new FuncDataTemplate<object>((_, _) =>
            {
                var item = new TextBlock();
                item.Bind(TextBlock.TextProperty, new Binding("ColumnName"));
                return item;
            });
            return comboBox;
        }

        /// <summary>
        /// Builds a ParameterType binding through EnumEquals; the parameter is the type name to
        /// compare against, and a leading "!" is passed through unchanged to the converter.
        /// </summary>
        private Binding ParameterTypeBinding(string parameter)
        {
            return new Binding("ParameterType")
            {
                Converter = (IValueConverter)this.FindResource("EnumEquals"),
                ConverterParameter = parameter,
            };
        }

        private static void SetLocalizedContent(ContentControl target, string key)
        {
            // ProvideValue is called with no service provider; the result is either a binding or a
            // plain value.
            var value = new LocalizeExtension(key).ProvideValue(null);
            if (value is IBinding binding)
            {
                // A binding is attached so the content follows its source.
                target.Bind(ContentControl.ContentProperty, binding);
            }
            else
            {
                // Any other value is assigned once and does not update afterwards.
                target.Content = value;
            }
        }
    }
}

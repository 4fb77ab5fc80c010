/*
 * Builds data grid cell controls in code: each factory takes the service provider given during
 * template loading, recovers the MainWindow root from it, and binds a new TextBox or TextBlock to
 * one property of the row's data context. Converters are looked up in the root window's resources
 * by key, so those resources must be reachable when a cell is built. The prefix, postfix and
 * column expression cells take their read-only state from StepSettings.FileMode through the
 * converter registered as "Inverse". The C# expression cell also hooks two of the window's own
 * handlers.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Immutable;

namespace Qualara.SyncTool.UI.Avalonia;

public partial class MainWindow : Window
{
    private partial class CellTemplateBuilders
    {
        private static MainWindow GetRootWindow(IServiceProvider serviceProvider)
        {
            // If the provider returns null here, the explicit cast yields null and the next line
            // throws a NullReferenceException.
            var rootProvider = (IRootObjectProvider)serviceProvider.GetService(typeof(IRootObjectProvider))!;
            // Throws InvalidCastException when the template is loaded under any root object other
            // than MainWindow.
            return (MainWindow)rootProvider.RootObject;
        }

        private static IValueConverter? ResolveConverter(MainWindow root, string key)
        {
            // Returns null when the key is missing or the resource is not an IValueConverter; the
            // binding then runs with no converter.
            return root.FindResource(key) as IValueConverter;
        }

        public static object BuildRegExCell(IServiceProvider serviceProvider)
        {
            MainWindow root = GetRootWindow(serviceProvider);
            var textBox = new TextBox();
            textBox.Bind(TextBox.TextProperty, new Binding("RegEx") { Mode = BindingMode.TwoWay });
            // The border brush and the tooltip both come from the same RegEx value through two
            // converters, so both follow the text as it is edited.
            textBox.Bind(TemplatedControl.BorderBrushProperty, new Binding("RegEx")
            {
                Converter = ResolveConverter(root, "RegexValidBorder")
            });
            // A one-unit border keeps the converted brush visible; the other text cells use zero
            // thickness.
            textBox.BorderThickness = new Thickness(1.0, 1.0, 1.0, 1.0);
            textBox.Background = new ImmutableSolidColorBrush(Colors.Transparent);
            textBox.Bind(ToolTip.TipProperty, new Binding("RegEx")
            {
                Converter = ResolveConverter(root, "RegexError")
            });
            return textBox;
        }

        public static object BuildPrefixCell(IServiceProvider serviceProvider)
        {
            MainWindow root = GetRootWindow(serviceProvider);
            var textBox = new TextBox();
            textBox.Bind(TextBox.TextProperty, new Binding("Prefix") { Mode = BindingMode.TwoWay });
            // The read-only state is recomputed whenever FileMode on the row's StepSettings
            // changes, so editing can switch on or off without rebuilding the cell.
            textBox.Bind(TextBox.IsReadOnlyProperty, new Binding("StepSettings.FileMode")
            {
                Converter = ResolveConverter(root, "Inverse")
            });
            textBox.Background = new ImmutableSolidColorBrush(Colors.Transparent);
            textBox.BorderThickness = new Thickness(0.0, 0.0, 0.0, 0.0);
            return textBox;
        }

        public static object BuildPostfixCell(IServiceProvider serviceProvider)
        {
            MainWindow root = GetRootWindow(serviceProvider);
            var textBox = new TextBox();
            textBox.Bind(TextBox.TextProperty, new Binding("Postfix") { Mode = BindingMode.TwoWay });
            textBox.Bind(TextBox.IsReadOnlyProperty, new Binding("StepSettings.FileMode")
            {
                Converter = ResolveConverter(root, "Inverse")
            });
            textBox.Background = new ImmutableSolidColorBrush(Colors.Transparent);
            textBox.BorderThickness = new Thickness(0.0, 0.0, 0.0, 0.0);
            return textBox;
        }

        public static object BuildColumnExpressionCell(IServiceProvider serviceProvider)
        {
            MainWindow root = GetRootWindow(serviceProvider);
            var textBox = new TextBox();
            textBox.Bind(TextBox.TextProperty, new Binding("ColumnExpression") { Mode = BindingMode.TwoWay });
            textBox.Bind(TextBox.IsReadOnlyProperty, new Binding("StepSettings.FileMode")
            {
                Converter = ResolveConverter(root, "Inverse")
            });
            textBox.Background = new ImmutableSolidColorBrush(Colors.Transparent);
            textBox.BorderThickness = new Thickness(0.0, 0.0, 0.0, 0.0);
            return textBox;
        }

        public static object BuildCSharpExpressionCell(IServiceProvider serviceProvider)
        {
            MainWindow root = GetRootWindow(serviceProvider);
            var textBox = new TextBox();
            textBox.Bind(TextBox.TextProperty, new Binding("CSharpExpression") { Mode = BindingMode.TwoWay });
            textBox.BorderThickness = new Thickness(1.0, 1.0, 1.0, 1.0);
            textBox.Background = new ImmutableSolidColorBrush(Colors.Transparent);
            // Both handlers are instance methods of the root window, so every cell built from that
            // window reports to the same handlers.
            textBox.DataContextChanged += root.CSharpExpressionBox_OnDataContextChanged;
            // With handledEventsToo set to false, the handler does not run for a TextChanged event
            // that is already marked handled.
            textBox.AddHandler(TextBox.TextChangedEvent, root.CSharpExpressionBox_OnTextChanged,
                RoutingStrategies.Direct | RoutingStrategies.Bubble, false);
            return textBox;
        }

        public static object BuildFieldHelpCell(IServiceProvider serviceProvider)
        {
            MainWindow root = GetRootWindow(serviceProvider);
            var textBlock = new TextBlock();
            textBlock.Bind(TextBlock.TextProperty, new Binding("DestinationColumn")
            {
                Converter = ResolveConverter(root, "FieldHelp")
            });
            // The same converter builds both the text and the tooltip, and the "tooltip" parameter
            // is what tells the two uses apart.
            textBlock.Bind(ToolTip.TipProperty, new Binding("DestinationColumn")
            {
                Converter = ResolveConverter(root, "FieldHelp"),
                ConverterParameter = "tooltip"
            });
            textBlock.VerticalAlignment = VerticalAlignment.Center;
            textBlock.Margin = new Thickness(12.0, 0.0, 12.0, 0.0);
            // Help text that is too long for the column is cut at a character boundary and ends
            // with an ellipsis.
            textBlock.TextTrimming = TextTrimming.CharacterEllipsis;
            return textBlock;
        }
    }
}

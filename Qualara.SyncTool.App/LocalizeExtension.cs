using System;
using Avalonia.Data;
using Avalonia.Markup.Xaml;

namespace Qualara.SyncTool.UI.Avalonia
{
    // Binds the one-way localized value for the given resource key to the parent property.
    public sealed class LocalizeExtension : MarkupExtension
    {
        public LocalizeExtension()
        {
        }

        public LocalizeExtension(string key)
        {
            Key = key;
        }

        public string Key { get; set; } = string.Empty;

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The indexer path makes the binding read Localizer's [key], so it refreshes when the
            // indexer change is raised.
            return new Binding("[" + Key + "]", BindingMode.OneWay)
            {
                Source = Localizer.Instance
            };
        }
    }
}

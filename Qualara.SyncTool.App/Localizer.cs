using System.ComponentModel;
using System.Globalization;

namespace Qualara.SyncTool.UI.Avalonia
{
    // Holds the current culture and notifies when it changes, so every [key] binding re-evaluates.
    public sealed class Localizer : INotifyPropertyChanged
    {
        public static Localizer Instance { get; } = new Localizer();

        private CultureInfo _culture = CultureInfo.CurrentUICulture;

        private Localizer()
        {
        }

        public CultureInfo Culture => _culture;

        /// <summary>
        /// A missing resource shows the key itself rather than empty text.
        /// </summary>
        public string this[string key] => Resources.ResourceManager.GetString(key, _culture) ?? key;

        public event PropertyChangedEventHandler PropertyChanged;

        public void SetCulture(CultureInfo culture)
        {
            _culture = culture;
            // The ambient culture follows too, so lookups made elsewhere use the new one.
            Resources.Culture = culture;
            CultureInfo.CurrentCulture = culture;
            CultureInfo.CurrentUICulture = culture;
            // The default thread cultures make threads started later use the new culture as well.
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            // Both "Item[]" and "Item" are raised so that bindings listening under either indexer
            // name re-evaluate.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item"));
        }
    }
}

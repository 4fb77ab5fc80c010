using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using Qualara.Core.Contract.Config;

namespace Qualara.Core.Config
{
    /// <summary>
    /// The "KeyValues" section of the application's configuration file, declared with
    /// System.Configuration.NameValueSectionHandler; empty when the file has no such section.
    /// </summary>
    public class KeyValueConfiguration : IKeyValueConfiguration
    {
        public const string SectionName = "KeyValues";

        private static readonly Lazy<KeyValueConfiguration> _instance =
            new Lazy<KeyValueConfiguration>(() => new KeyValueConfiguration(ConfigurationManager.GetSection(SectionName) as NameValueCollection));

        private KeyValueConfiguration(NameValueCollection values)
        {
            Dictionary = (values?.AllKeys ?? Array.Empty<string>()).ToDictionary(key => key, key => values[key]);
        }

        public static KeyValueConfiguration Instance => _instance.Value;

        public IReadOnlyDictionary<string, string> Dictionary { get; }
    }
}

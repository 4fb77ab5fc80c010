using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.System;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Logging;

namespace Qualara.Core.ServiceContracts
{
    /// <summary>
    /// Maps service names to localized display names. Unknown names log a warning and fall back to
    /// the raw name.
    /// </summary>
    public class LocalizedServiceNameProvider
    {
        private readonly ILog<LocalizedServiceNameProvider> _log;
        /// <summary>
        /// Only the services listed here are localized. Others, such as Media, Payments or Ai, fall
        /// back to their raw name.
        /// </summary>
        private readonly Dictionary<string, string> _localization = new Dictionary<string, string> {
            { ServiceNames.Gateway, CoreResources.ServiceName_Gateway },
            { ServiceNames.Security, CoreResources.ServiceName_Security },
            { ServiceNames.AppBuilder, CoreResources.ServiceName_AppBuilder },
            { ServiceNames.Pos, CoreResources.ServiceName_Pos },
            { ServiceNames.Actors, CoreResources.ServiceName_Actors },
            { ServiceNames.Inventory, CoreResources.ServiceName_Inventory },
            { ServiceNames.Scheduling, CoreResources.ServiceName_Scheduling },
            { ServiceNames.Catalogs, CoreResources.ServiceName_Catalogs },
            { ServiceNames.Financial, CoreResources.ServiceName_Financial },
            { ServiceNames.Accounting, CoreResources.ServiceName_Accounting },
            { ServiceNames.Reports, CoreResources.ServiceName_Reports },
            { ServiceNames.Communication, CoreResources.ServiceName_Communication },
            { ServiceNames.Questionare, CoreResources.ServiceName_Questionare },
            { ServiceNames.Allotment, CoreResources.ServiceName_Allotment },
            { ServiceNames.WebShop, CoreResources.ServiceName_WebShop },
        };

        public LocalizedServiceNameProvider(ILog<LocalizedServiceNameProvider> log) {
            _log = log;
        }

        public string GetLocalizedNameOf(string serviceName) {
            var name = _localization.GetOrDefault(serviceName);
            // Missing entries log a warning on every call.
            if (name == null) {
                _log.Warn($"There is no localization for service {serviceName}");
            }

            return name ?? serviceName;
        }
    }
    
    public static class ServiceFlagsExtensions 
    {
        /// <summary>
        /// True when every bit in flagsToMatch is set. With None it is always true.
        /// </summary>
        public static bool MatchesAll(this ServiceFlags currentFlags, ServiceFlags flagsToMatch) => 
            (currentFlags & flagsToMatch) == flagsToMatch;

        /// <summary>
        /// True when any bit overlaps. With None it is always false.
        /// </summary>
        public static bool MatchesAny(this ServiceFlags currentFlags, ServiceFlags flagsToMatch) => 
            (currentFlags & flagsToMatch) != 0;
    }
    
    [PublicModel]
    public static class ServiceNames {
        /// <summary>
        /// Each name equals its identifier through nameof. GetFlagForName parses these strings as
        /// ServiceFlags members, so names and enum members must match exactly.
        /// </summary>
        public const string Allotment = nameof(Allotment);
        
        /// <summary>The name of the gateway service.</summary>
        public const string Gateway = nameof(Gateway);
        /// <summary>The name of the security service.</summary>
        public const string Security = nameof(Security);
        /// <summary>The name of the application builder service.</summary>
        public const string AppBuilder = nameof(AppBuilder);
        /// <summary>The name of the point of sale service.</summary>
        public const string Pos = nameof(Pos);
        /// <summary>The name of the actors service.</summary>
        public const string Actors = nameof(Actors);
        /// <summary>The name of the inventory service.</summary>
        public const string Inventory = nameof(Inventory);
        /// <summary>The name of the media service.</summary>
        public const string Media = nameof(Media);

        /// <summary>The name of the scheduling service.</summary>
        public const string Scheduling = nameof(Scheduling);
        
        /// <summary>The name of the catalogs service.</summary>
        public const string Catalogs = nameof(Catalogs);

        /// <summary>The name of the financial service.</summary>
        public const string Financial = nameof(Financial);

        /// <summary>The name of the report service.</summary>
        public const string Reports = nameof(Reports);

        /// <summary>The name of the accounting service.</summary>
        public const string Accounting = nameof(Accounting);

        /// <summary>The name of the communication service.</summary>
        public const string Communication = nameof(Communication);

        /// <summary>The name of the questionnaire service.</summary>
        public const string Questionare = nameof(Questionare);

        /// <summary>The name of the web shop service.</summary>
        public const string WebShop = nameof(WebShop);

        /// <summary>
        /// The name of the saft service.
        /// </summary>
        public const string SafT = nameof(SafT);

        /// <summary>
        /// The name of the payments service.
        /// </summary>
        public const string Payments = nameof(Payments);

        /// <summary>
        /// The name of the insights service.
        /// </summary>
        public const string Insights = nameof(Insights);

        /// <summary>
        /// The name of the DMR service
        /// </summary>
        public const string Dmr = nameof(Dmr);

        /// <summary>The name of the AI service.</summary>
        public const string Ai = nameof(Ai);

        /// <summary>
        /// ORs the flags of all names. An empty list gives None, and any unknown name throws.
        /// </summary>
        public static ServiceFlags GetFlagsForNames(IReadOnlyList<string> serviceNames) {
            var flags = ServiceFlags.None;
            foreach (var serviceName in serviceNames) {
                flags |= GetFlagForName(serviceName);
            }

            return flags;
        }
        
        /// <summary>
        /// Returns default project name prefix for service. Usually it equals the service name,
        /// with a few exceptions.
        /// </summary>
        /// <param name="serviceName"></param>
        /// <returns></returns>
        public static string GetDefaultProjectPrefix(string serviceName) {
            // Only Pos and AppBuilder differ. For example, Pos gives "PointOfSale" and Inventory
            // stays "Inventory".
            switch (serviceName) {
                case Pos:
                    return "PointOfSale";
                case AppBuilder:
                    return "ApplicationBuilder";
                default:
                    return serviceName;
            }
        }

        /// <summary>
        /// Convert service name to bitflag representation.
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <returns></returns>
        public static ServiceFlags GetFlagForName(string serviceName) {
            // Enum.TryParse is case-sensitive here and also accepts numeric strings and
            // comma-separated member lists.
            if (System.Enum.TryParse(serviceName, out ServiceFlags flag)) {
                return flag;
            }

            throw new System.ArgumentException(
                $"Provided argument '{serviceName}' is not recognized as known service name"
            );
        }
        
        /// <summary>
        /// Convert service bitflag to its string representation
        /// </summary>
        /// <param name="serviceFlags">Flags of the service.</param>
        /// <returns></returns>
        public static string[] GetNamesFromFlags(ServiceFlags serviceFlags) {
            // None returns an empty array rather than "None".
            if (serviceFlags == ServiceFlags.None) 
            {
                return new string[]{};
            }

            if ((int)serviceFlags == 130797563) //Possible bug with Enum.Parse on comma delimited flags where all value are decleared BUT one. Exception should be thrown
            {
                // Removes the All bits, converts the remainder recursively, then appends "All".
                var names = GetNamesFromFlags(serviceFlags ^ ServiceFlags.All).ToList();
                names.Add(ServiceFlags.All.ToString());
                return names.ToArray();
            }

            // Relies on the flags ToString format, where combined members are separated by ", ".
            // An undefined bit pattern gives a number instead of names.
            return serviceFlags
                .ToString()
                .Split(new[] { ", " }, System.StringSplitOptions.RemoveEmptyEntries);
        }
    }
}

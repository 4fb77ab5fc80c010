using System;

namespace Qualara.Core.Features
{
    /// <summary>
    /// Marks the type of the method to a certain feature.
    /// All qualara features must have this attribute to be recognized.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
                    AttributeTargets.Interface | AttributeTargets.Method,
        AllowMultiple = true)]
    public class FeatureAttribute : Attribute
    {
        public string FeatureSystemName { get; }

        /// <summary>
        /// The system name is stored exactly as given. Since the attribute allows multiple uses,
        /// one type or method can carry several features.
        /// </summary>
        public FeatureAttribute(string featureSystemName)
        {
            FeatureSystemName = featureSystemName;
        }
    }
}

/*
 * Describes a service by its name, the URL paths it serves and the features it depends on. The
 * constructor sets HasDatabase to true, lowercases the name and registers the API path, then an
 * optional app path with the app login path, then a swagger path, in that order. It then calls the
 * virtual DeclareFeaturesDependencies so a derived class can declare dependencies, and stores the
 * collected list. Paths is a read-only view of the same list that AddPath appends to.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.System;
using Qualara.Core.ServiceImpl.DependentFeatures;
using Newtonsoft.Json;

namespace Qualara.Core.ServiceImpl
{
    [PublicModel]
    public class ServiceDescriptor: IClientInfoProvider
    {
        public const string AppLoginPath = "/security/app-login/";

        private readonly List<PathMap> _paths;

        public ServiceDescriptor(string name, bool hasWebClient = true)
        {
            HasDatabase = true;
            Name = name;
            _paths = new List<PathMap>();

            // For a service named "Gateway" every path is built from "gateway".
            var nameInPath = Name.ToLower();
            
            AddPath(PathMap.Api(nameInPath));
            AppendDefaultAppPath(hasWebClient, nameInPath);
            AddPath(PathMap.Other("swagger", nameInPath));

            var featuresDependencies = new FeatureDependencyDeclaration();
            // This virtual call runs from the base constructor, so an override runs before the
            // derived constructor body and cannot rely on fields set there.
            DeclareFeaturesDependencies(featuresDependencies);

            FeaturesDependencies = featuresDependencies.GetDependencies();
        }

        /// <summary>
        /// Derived classes can override this to register a different app path or none; the base
        /// adds the default app path only when there is a web client.
        /// </summary>
        protected virtual void AppendDefaultAppPath(bool hasWebClient, string nameInPath)
        {
            if (hasWebClient)
            {
                AppendAppPath(nameInPath);
            }
        }

        protected void AppendAppPath(string nameInPath)
        {
            AddPath(PathMap.App(nameInPath, AppLoginPath));
        }

        protected virtual void DeclareFeaturesDependencies(FeatureDependencyDeclaration dependencyDeclaration)
        {
        }

        protected void AddPath(PathMap path)
        {
            _paths.Add(path);
        }

        public string Uri { get; set; }
        public string Name { get; }
        public int Version { get; set; }
        public bool HasDatabase { get; set; }

        public IReadOnlyList<PathMap> Paths => _paths;

        public List<FeatureDependencies> FeaturesDependencies { get; set; }

        [JsonIgnore]
        public bool IsGateway => Name == "Gateway";
    }
}

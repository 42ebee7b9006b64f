// Stand-in for MefContrib.Integration.Unity (MEF/Unity integration), which no registry here serves:
// hands MEF imports what the Unity container holds.
namespace MefContrib.Integration.Unity
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.ComponentModel.Composition.Primitives;
    using System.Linq;
    using global::Unity;

    /// <summary>
    /// Answers an import from the Unity registrations of its contract type: a single import gets what
    /// Unity resolves for the contract (the last default registration wins, as in Unity), a collection import
    /// gets every catalog export and every other Unity registration of the contract.
    /// </summary>
    internal sealed class UnityExportProvider : ExportProvider
    {
        private static readonly ConcurrentDictionary<Type, string> Identities = new ConcurrentDictionary<Type, string>();
        private readonly CompositionIntegration owner;

        public UnityExportProvider(CompositionIntegration owner)
        {
            this.owner = owner;
        }

        protected override IEnumerable<Export> GetExportsCore(ImportDefinition definition, AtomicComposition atomicComposition)
        {
            var catalogExports = owner.Exports.Where(e => definition.IsConstraintSatisfiedBy(e.Definition)).ToList();
            if (!(definition is ContractBasedImportDefinition contract))
                return catalogExports.Select(ToExport);

            var registrations = owner.Unity.Registrations
                .Where(r => Identity(r.RegisteredType) == contract.RequiredTypeIdentity
                    && (r.Name == null ? AttributedModelServices.GetContractName(r.RegisteredType) == contract.ContractName : r.Name == contract.ContractName
                        || AttributedModelServices.GetContractName(r.RegisteredType) == contract.ContractName))
                .ToList();
            var plain = !contract.RequiredMetadata.Any();

            if (contract.Cardinality == ImportCardinality.ZeroOrMore)
            {
                return catalogExports.Select(ToExport).Concat(registrations
                    .Where(r => plain && owner.ExportOf(r) == null)
                    .Select(r => ToExport(contract, r)));
            }

            var single = registrations.FirstOrDefault(r => r.Name == null) ?? registrations.FirstOrDefault(r => r.Name == contract.ContractName);
            if (single == null)
                return catalogExports.Count == 1 ? new[] { ToExport(catalogExports[0]) } : Enumerable.Empty<Export>();

            var export = owner.ExportOf(single);
            if (export != null)
                return definition.IsConstraintSatisfiedBy(export.Definition) ? new[] { ToExport(export) } : Enumerable.Empty<Export>();
            return plain ? new[] { ToExport(contract, single) } : Enumerable.Empty<Export>();
        }

        private static Export ToExport(CatalogExport export) => new Export(export.Definition, export.GetValue);

        private Export ToExport(ContractBasedImportDefinition contract, IContainerRegistration registration)
        {
            var metadata = new Dictionary<string, object> { [CompositionConstants.ExportTypeIdentityMetadataName] = contract.RequiredTypeIdentity };
            return new Export(new ExportDefinition(contract.ContractName, metadata),
                () => owner.Unity.Resolve(registration.RegisteredType, registration.Name));
        }

        private static string Identity(Type type) => Identities.GetOrAdd(type, AttributedModelServices.GetTypeIdentity);
    }
}

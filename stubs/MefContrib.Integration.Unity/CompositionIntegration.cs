// Stand-in for MefContrib.Integration.Unity (MEF/Unity integration), which no registry here serves:
// the per-container glue behind RegisterCatalog.
namespace MefContrib.Integration.Unity
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.ComponentModel.Composition.Primitives;
    using System.ComponentModel.Composition.ReflectionModel;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using global::Unity;
    using global::Unity.Builder;
    using global::Unity.Extension;
    using global::Unity.Lifetime;
    using global::Unity.Strategies;

    internal sealed class CompositionIntegration : UnityContainerExtension
    {
        private static readonly ConditionalWeakTable<IUnityContainer, CompositionIntegration> Integrations =
            new ConditionalWeakTable<IUnityContainer, CompositionIntegration>();

        private static readonly ConcurrentDictionary<Type, bool> TypesWithImports = new ConcurrentDictionary<Type, bool>();

        private readonly IUnityContainer unity;
        private readonly List<CatalogExport> exports = new List<CatalogExport>();
        private readonly HashSet<Type> partTypes = new HashSet<Type>();
        private readonly Dictionary<LifetimeManager, CatalogExport> registrations = new Dictionary<LifetimeManager, CatalogExport>();
        private readonly ConditionalWeakTable<object, object> partValues = new ConditionalWeakTable<object, object>();
        private int sequence;

        private CompositionIntegration(IUnityContainer unity)
        {
            this.unity = unity;
            Composition = new CompositionContainer(new UnityExportProvider(this));
        }

        /// <summary>Composes the catalog parts and the Unity-built objects; its imports come from Unity.</summary>
        public CompositionContainer Composition { get; }

        public IUnityContainer Unity => unity;

        public static CompositionIntegration For(IUnityContainer container)
        {
            lock (Integrations)
            {
                if (!Integrations.TryGetValue(container, out var integration))
                {
                    integration = new CompositionIntegration(container);
                    Integrations.Add(container, integration);
                    container.AddExtension(integration);
                }

                return integration;
            }
        }

        protected override void Initialize()
        {
            Context.Strategies.Add(new ComposeStrategy(this), UnityBuildStage.Initialization);
        }

        /// <summary>Registers every export of the catalog in Unity; a part type already added is not added twice.</summary>
        public void Add(ComposablePartCatalog catalog)
        {
            foreach (var definition in catalog.Parts.ToList())
            {
                var partType = PartType(definition);
                lock (exports)
                {
                    if (partType != null && !partTypes.Add(partType))
                        continue;
                }

                var part = new CatalogPart(this, definition);
                foreach (var exportDefinition in definition.ExportDefinitions)
                {
                    var export = new CatalogExport(part, exportDefinition);
                    lock (exports)
                        exports.Add(export);

                    var contractType = ContractType(partType, exportDefinition);
                    if (contractType == null)
                        continue;

                    if (exportDefinition.ContractName == AttributedModelServices.GetContractName(contractType))
                    {
                        Register(contractType, $"{partType?.FullName ?? definition.ToString()}#{++sequence}", export);
                        Register(contractType, null, export);
                    }
                    else
                    {
                        Register(contractType, exportDefinition.ContractName, export);
                    }
                }
            }
        }

        public IList<CatalogExport> Exports
        {
            get
            {
                lock (exports)
                    return exports.ToList();
            }
        }

        /// <summary>The catalog export behind a Unity registration, or null for Unity's own registrations.</summary>
        public CatalogExport ExportOf(IContainerRegistration registration)
        {
            lock (registrations)
                return registration.LifetimeManager != null && registrations.TryGetValue(registration.LifetimeManager, out var export) ? export : null;
        }

        public void MarkPartValue(object value)
        {
            if (value != null && !partValues.TryGetValue(value, out _))
                partValues.Add(value, null);
        }

        /// <summary>Satisfies the [Import]/[ImportMany] members of an object Unity built.</summary>
        public void ComposeImports(object instance)
        {
            if (instance == null || partValues.TryGetValue(instance, out _) || !HasImports(instance.GetType()))
                return;

            Composition.SatisfyImportsOnce(AttributedModelServices.CreatePart(instance));
        }

        private void Register(Type contractType, string name, CatalogExport export)
        {
            var lifetime = new TransientLifetimeManager();
            lock (registrations)
                registrations[lifetime] = export;
            unity.RegisterFactory(contractType, name, (container, type, key) => export.GetValue(), lifetime);
        }

        private static bool HasImports(Type type)
        {
            return TypesWithImports.GetOrAdd(type, t =>
            {
                for (var current = t; current != null && current != typeof(object); current = current.BaseType)
                {
                    var members = current.GetMembers(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    if (members.Any(m => (m is PropertyInfo || m is FieldInfo)
                        && (m.IsDefined(typeof(ImportAttribute), true) || m.IsDefined(typeof(ImportManyAttribute), true))))
                        return true;
                }

                return false;
            });
        }

        private static Type PartType(ComposablePartDefinition definition)
        {
            try
            {
                return ReflectionModelServices.GetPartType(definition).Value;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>The type an export is made under: the part type, one of its bases or interfaces, or the exported member's type.</summary>
        private static Type ContractType(Type partType, ExportDefinition export)
        {
            if (!export.Metadata.TryGetValue(CompositionConstants.ExportTypeIdentityMetadataName, out var value) || !(value is string identity))
                return null;

            var candidates = new List<Type>();
            try
            {
                var member = ReflectionModelServices.GetExportingMember(export);
                if (member.MemberType == MemberTypes.Property || member.MemberType == MemberTypes.Field)
                {
                    var accessor = member.GetAccessors().First(a => a != null);
                    candidates.Add(accessor is FieldInfo field ? field.FieldType : ((MethodInfo)accessor).ReturnType);
                }
            }
            catch (ArgumentException)
            {
            }

            for (var type = partType; type != null; type = type.BaseType)
                candidates.Add(type);
            if (partType != null)
                candidates.AddRange(partType.GetInterfaces());

            return candidates.FirstOrDefault(t => AttributedModelServices.GetTypeIdentity(t) == identity);
        }

        /// <summary>Composes the objects Unity builds after they are built.</summary>
        private sealed class ComposeStrategy : BuilderStrategy
        {
            private readonly CompositionIntegration owner;

            public ComposeStrategy(CompositionIntegration owner)
            {
                this.owner = owner;
            }

            public override void PostBuildUp(ref BuilderContext context)
            {
                owner.ComposeImports(context.Existing);
            }
        }
    }

    /// <summary>A part of a registered catalog; a shared part is created and composed once.</summary>
    internal sealed class CatalogPart
    {
        private readonly CompositionIntegration owner;
        private readonly ComposablePartDefinition definition;
        private readonly bool shared;
        private ComposablePart sharedPart;

        public CatalogPart(CompositionIntegration owner, ComposablePartDefinition definition)
        {
            this.owner = owner;
            this.definition = definition;
            shared = !(definition.Metadata.TryGetValue(CompositionConstants.PartCreationPolicyMetadataName, out var policy)
                && policy is CreationPolicy creationPolicy && creationPolicy == CreationPolicy.NonShared);
        }

        /// <summary>
        /// The part is kept before it is composed, so a part that resolves its own contract again from
        /// OnImportsSatisfied gets the same instance instead of a second one.
        /// </summary>
        public object GetValue(ExportDefinition export)
        {
            ComposablePart part;
            lock (this)
            {
                part = shared ? sharedPart : null;
                if (part == null)
                {
                    part = definition.CreatePart();
                    if (shared)
                        sharedPart = part;
                    try
                    {
                        owner.Composition.SatisfyImportsOnce(part);
                    }
                    catch
                    {
                        if (shared)
                            sharedPart = null;
                        throw;
                    }
                }
            }

            var value = part.GetExportedValue(export);
            owner.MarkPartValue(value);
            return value;
        }
    }

    internal sealed class CatalogExport
    {
        private readonly CatalogPart part;

        public CatalogExport(CatalogPart part, ExportDefinition definition)
        {
            this.part = part;
            Definition = definition;
        }

        public ExportDefinition Definition { get; }

        public object GetValue() => part.GetValue(Definition);
    }
}

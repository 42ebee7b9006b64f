// Stand-in for MefContrib.Integration.Unity (MEF/Unity integration), which no registry here serves:
// the RegisterCatalog extension the project calls.
namespace MefContrib.Integration.Unity
{
    using System.ComponentModel.Composition.Hosting;
    using System.ComponentModel.Composition.Primitives;
    using global::Unity;

    public static class UnityContainerExtensions
    {
        /// <summary>
        /// Makes the exports of the catalog resolvable through the Unity container (each export is registered
        /// under its contract type, by name and as the default), lets the catalog's parts import what Unity holds,
        /// and satisfies the MEF imports of the objects Unity builds. Parts are created, composed and
        /// told OnImportsSatisfied when first resolved; shared parts once per container.
        /// </summary>
        public static void RegisterCatalog(this IUnityContainer unityContainer, ComposablePartCatalog catalog)
        {
            RegisterCatalog(unityContainer, catalog, true);
        }

        /// <param name="register">Also registers the CompositionContainer that composes the parts in the Unity container.</param>
        public static void RegisterCatalog(this IUnityContainer unityContainer, ComposablePartCatalog catalog, bool register)
        {
            var integration = CompositionIntegration.For(unityContainer);
            integration.Add(catalog);
            // Registered once: registering the same instance again would make Unity dispose it.
            if (register && !unityContainer.IsRegistered(typeof(CompositionContainer)))
                unityContainer.RegisterInstance(typeof(CompositionContainer), integration.Composition);
        }
    }
}

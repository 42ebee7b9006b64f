using System;
using System.Linq;
using Unity;
using Unity.Extension;

namespace Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions
{
    public static class IoCAutoTypeRegistration
    {
        /// <summary>
        /// Lets callers reach the open-generic extension through Configure without depending on the
        /// concrete class.
        /// </summary>
        public interface IOpenGenericExtension : IUnityContainerExtensionConfigurator
        {
            void RegisterClosedImpl<T>(Type openInterface);
        }

        /// <summary>
        /// Autoregisterer, designed to register types in the assembly 
        /// that implement interfaces.
        /// </summary>
        /// <param name="assembly">Assembly where the types are located.</param>
        /// <param name="result">The unity container.</param>
        /// <param name="rootInterfaceType">The root interface type from which all unity registrations shall derive.</param>
        /// <param name="baseInterfaceTypes">All interfaces that shall not be mapped to the exported types.</param>
        public static void RegisterSingleTypeImplOfInterfaces(System.Reflection.Assembly assembly,
                                                              IUnityContainer result,
                                                              Type rootInterfaceType,
                                                              Type[] baseInterfaceTypes)
        {
            // Interfaces are matched by assignability from the root, so the root interface itself
            // is included when exported.
            foreach (var interfaceType in assembly.GetExportedTypes().Where(type => type.IsInterface && rootInterfaceType.IsAssignableFrom(type)))
            {
                Type type1 = interfaceType;
                // Only interfaces deriving from a listed base interface, other than the base
                // itself, get a mapping.
                foreach (var impls in from bi in baseInterfaceTypes
                                      where bi.IsAssignableFrom(type1) && type1 != bi
                                      select from type in assembly.GetExportedTypes()
                                             where !type.IsInterface && type1.IsAssignableFrom(type)
                                             select type) if (impls.Any()) result.RegisterType(type1, impls.ElementAt(0));
            }
        }

        /// <summary>
        /// Registers each concrete class under its own type, skipping any assignable to
        /// excludeType.
        /// </summary>
        public static void RegisterAllTypeImplementationsOfInterface(System.Reflection.Assembly assembly, IUnityContainer result, Type rootInterfaceType, Type excludeType)
        {
            foreach (var type in assembly.GetExportedTypes().Where(type => type.IsClass && !type.IsAbstract && rootInterfaceType.IsAssignableFrom(type)).Where(type => !excludeType.IsAssignableFrom(type))) result.RegisterType(type);
        }


        /// <summary>
        /// An extension that will register open generic implementations of exported types.
        /// <para/>
        /// For example, calling RegisterClosedImpl{MyRepo{CustomerModel}}(typeo(IRepository{}))
        /// will check all exportedtypes in the system, and any type that implements IRepository{CustomerModel}
        /// will be registered with this instance of MyRepo.
        /// </summary>
        public class OpenGenericExtension : UnityContainerExtension, IOpenGenericExtension
        {
            #region IOpenGenericExtension Members

            public void RegisterClosedImpl<T>(Type openGenericInterface)
            {
                // With MyRepo<CustomerModel> implementing IRepository<CustomerModel>, that closed
                // interface maps to MyRepo<CustomerModel>.
                var closedType = typeof(T);
                closedType.GetInterfaces()
                    .Where(x => x.IsGenericType)
                    .Where(x => x.GetGenericTypeDefinition() == openGenericInterface)
                    .ToList()
                    .ForEach(x => Container.RegisterType(x, closedType));
            }

            #endregion

            /// <summary>
            /// Nothing is set up on attach; registration happens only when RegisterClosedImpl is
            /// called.
            /// </summary>
            protected override void Initialize() { }
        }
    }
}

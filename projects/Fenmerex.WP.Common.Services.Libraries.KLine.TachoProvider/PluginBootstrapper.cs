/*
 * Fills the application's shared Unity container with the tachograph services when MEF has
 * satisfied this part's imports. The registrations form layers: each parameter data type pairs a
 * read and a write format provider, each parameter wraps a data type, and the data and KLine
 * providers are built from lower-level providers, up to TachoProviderBase at the top. ServerName
 * and DatabaseName come from app settings and are passed as fixed constructor values to the
 * database-backed providers. Unity builds objects only when they are resolved, so the order of
 * registrations does not matter, but BuildContainer must finish before anything resolves these
 * interfaces.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Configuration;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels.TachoParameterDataTypes;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders.Helpers;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Fingerprint;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataProviders.Helpers;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.KLineProviders;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider
{
  /// <summary>
  /// MEF finds this part through the IPartImportsSatisfiedNotification contract, which is how
  /// OnImportsSatisfied comes to run.
  /// </summary>
  [Export(typeof (IPartImportsSatisfiedNotification))]
  public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
  {
    #region IPartImportsSatisfiedNotification Members

    /// <summary>
    /// Registers everything first, then asks IoC for every export of the same contract; the
    /// returned sequence is not stored.
    /// </summary>
    public void OnImportsSatisfied()
    {
      BuildContainer();

      IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
    }

    #endregion

    /// <summary>
    /// Adds to the container that IoC already holds instead of creating a new one, so the rest of
    /// the application resolves from the same registrations.
    /// </summary>
    private static void BuildContainer()
    {
      var unityContainer = IoC.Get<IUnityContainer>();

      // The AppSettings indexer returns null for a missing key, and that null is then passed on
      // unchanged to each constructor that takes these values.
      string serverName = ConfigurationManager.AppSettings["ServerName"];
      string databaseName = ConfigurationManager.AppSettings["DatabaseName"];

      // An InjectionConstructor given types picks the constructor whose parameters match those
      // types and resolves each argument from the container when the mapped interface is resolved.
      unityContainer.RegisterType<ITachoByteParameterDataType<byte>, TachoParameterDataType<byte>>(
        new InjectionConstructor(typeof (IByteReadFormatProvider<byte>), typeof (IByteWriteFormatProvider)));
      unityContainer.RegisterType<ITachoShortIntParameterDataType<ushort>, TachoParameterDataType<ushort>>(
        new InjectionConstructor(typeof (IShortIntReadFormatProvider<ushort>), typeof (IShortIntWriteFormatProvider)));
      unityContainer.RegisterType<ITachoIntParameterDataType<uint>, TachoParameterDataType<uint>>(
        new InjectionConstructor(typeof (IIntReadFormatProvider<uint>), typeof (IIntWriteFormatProvider)));
      unityContainer.RegisterType<ITachoByteArrayParameterDataType<byte[]>, TachoParameterDataType<byte[]>>(
        new InjectionConstructor(typeof (IByteArrayReadFormatProvider<byte[]>), typeof (IByteArrayWriteFormatProvider)));
      unityContainer.RegisterType<ITachoAsciiParameterDataType<string>, TachoParameterDataType<string>>(
        new InjectionConstructor(typeof (IAsciiReadFormatProvider<string>), typeof (IAsciiWriteFormatProvider)));
      // One concrete class serves several interfaces, and only the format provider pair changes.
      // Resolving ITachoDateByteArray3V4ParameterDataType<byte[]> builds
      // TachoParameterDataType<byte[]> with the DateByteArray3V4 providers. Resolving
      // ITachoByteArrayParameterDataType<byte[]> builds the same class with the plain byte array
      // providers.
      unityContainer.RegisterType<ITachoDateByteArray3V4ParameterDataType<byte[]>, TachoParameterDataType<byte[]>>(
        new InjectionConstructor(typeof (IDateByteArray3V4ReadFormatProvider<byte[]>),
                                 typeof (IDateByteArray3V4WriteFormatProvider)));
      unityContainer.RegisterType<ITachoTimeDateOffsetByteArray8ParameterDataType<byte[]>, TachoParameterDataType<byte[]>
        >(
        new InjectionConstructor(typeof (ITimeDateOffsetByteArray8ReadFormatProvider<byte[]>),
                                 typeof (ITimeDateOffsetByteArray8WriteFormatProvider)));
      unityContainer.RegisterType<ITachoDateAscii6ParameterDataType<string>, TachoParameterDataType<string>>(
        new InjectionConstructor(typeof (IDateAscii6ReadFormatProvider<string>),
                                 typeof (IDateAscii6WriteFormatProvider)));
      unityContainer.RegisterType<ITachoTimeDateIntParameterDataType<uint>, TachoParameterDataType<uint>>(
        new InjectionConstructor(typeof (ITimeDateIntReadFormatProvider<uint>),
                                 typeof (ITimeDateIntWriteFormatProvider)));
      unityContainer.RegisterType<ITachoTimeOffsetIntParameterDataType<uint>, TachoParameterDataType<uint>>(
        new InjectionConstructor(typeof (ITimeOffsetIntReadFormatProvider<uint>),
                                 typeof (ITimeOffsetIntWriteFormatProvider)));

      // Parameter
      unityContainer.RegisterType<ITachoByteParameter<byte>, TachoParameter<byte>>(
        new InjectionConstructor(typeof (ITachoByteParameterDataType<byte>)));
      // Each parameter interface maps to TachoParameter<T> built on its matching data type
      // interface. Resolving ITachoShortIntParameter<ushort> therefore builds the chain parameter,
      // then data type, then the ShortInt read and write format providers.
      unityContainer.RegisterType<ITachoShortIntParameter<ushort>, TachoParameter<ushort>>(
        new InjectionConstructor(typeof (ITachoShortIntParameterDataType<ushort>)));
      unityContainer.RegisterType<ITachoIntParameter<uint>, TachoParameter<uint>>(
        new InjectionConstructor(typeof (ITachoIntParameterDataType<uint>)));
      unityContainer.RegisterType<ITachoByteArrayParameter<byte[]>, TachoParameter<byte[]>>(
        new InjectionConstructor(typeof (ITachoByteArrayParameterDataType<byte[]>)));
      unityContainer.RegisterType<ITachoAsciiParameter<string>, TachoParameter<string>>(
        new InjectionConstructor(typeof (ITachoAsciiParameterDataType<string>)));
      unityContainer.RegisterType<ITachoDateByteArray3V4Parameter<byte[]>, TachoParameter<byte[]>>(
        new InjectionConstructor(typeof (ITachoDateByteArray3V4ParameterDataType<byte[]>)));
      unityContainer.RegisterType<ITachoTimeDateOffsetByteArray8Parameter<byte[]>, TachoParameter<byte[]>>(
        new InjectionConstructor(typeof (ITachoTimeDateOffsetByteArray8ParameterDataType<byte[]>)));
      unityContainer.RegisterType<ITachoDateAscii6Parameter<string>, TachoParameter<string>>(
        new InjectionConstructor(typeof (ITachoDateAscii6ParameterDataType<string>)));
      unityContainer.RegisterType<ITachoTimeDateIntParameter<uint>, TachoParameter<uint>>(
        new InjectionConstructor(typeof (ITachoTimeDateIntParameterDataType<uint>)));
      unityContainer.RegisterType<ITachoTimeOffsetIntParameter<uint>, TachoParameter<uint>>(
        new InjectionConstructor(typeof (ITachoTimeOffsetIntParameterDataType<uint>)));
// Models

      unityContainer.RegisterType<ITachoParameterTypeSet, TachoParameterTypeSet>(
        new InjectionConstructor(LookUpTachoParameterTypeId.Null, new List<ITachoParameter>()));
      // With an externally controlled lifetime the container hands back the same
      // TachographInformation while something else keeps it alive, and the container does not
      // dispose it. Helpers resolved during that time share one instance.
      unityContainer.RegisterType<ITachographInformation, TachographInformation>(
        new ExternallyControlledLifetimeManager());
      // With no InjectionConstructor, Unity picks TachoType's constructor by its own default rule.
      unityContainer.RegisterType<ITachoType, TachoType>();

      // Mixes a type, which is resolved, with two string values, which are used as given. The
      // chain runs from this provider to ITachoParameterHelpers and then to the shared
      // TachographInformation.
      unityContainer.RegisterType<ITachoParametersDataProvider, TachoParametersDataProvider>(
        new InjectionConstructor(typeof (ITachoParameterHelpers), serverName, databaseName)
        );

      // Depends on the parameters data provider above, so each resolved TachoDataProvider also
      // gets its own helpers, which lead back to the shared TachographInformation.
      unityContainer.RegisterType<ITachoDataProvider, TachoDataProvider>(
        new InjectionConstructor(typeof (ITachoParametersDataProvider), serverName, databaseName)
        );
      // Registered after the provider that needs it; this works because the lookup happens only at
      // resolve time.
      unityContainer.RegisterType<ITachoParameterHelpers, TachoParameterHelpers>(
        new InjectionConstructor(typeof (ITachographInformation))
        );

      // The fingerprint provider needs only the two configuration strings and no other services.
      unityContainer.RegisterType<IKLineFingerprint, FingerprintDataProvider>(
        new InjectionConstructor(serverName, databaseName)
        );

      // These three have no InjectionConstructor, so Unity chooses their constructors itself.
      unityContainer.RegisterType<IKLineMessageRoutines, KLineMessageRoutines>();
      unityContainer.RegisterType<IFormatDisplayAnnex1bParameters, FormatDisplayAnnex1bParameters>();
      unityContainer.RegisterType<IFormatSendAnnex1bParameters, FormatSendAnnex1bParameters>();

      // The connect provider gets only the fingerprint provider.
      unityContainer.RegisterType<ITachoConnectKLineProvider, TachoConnectKLineProvider>(
        new InjectionConstructor(typeof (IKLineFingerprint))
        );
      // Each listed type is resolved when this provider is resolved. Under the default transient
      // lifetime, every resolve builds new message routines and formatters.
      unityContainer.RegisterType<ITachoParametersKLineProvider, TachoParametersKLineProvider>(
        new InjectionConstructor(
          typeof (IInterfaceComms),
          typeof (IKLineMessageRoutines),
          typeof (IFormatDisplayAnnex1bParameters),
          typeof (IFormatSendAnnex1bParameters)
          )
        );
      // Combines comms, the tacho data provider, the connect provider, message routines and
      // fingerprinting for the information side of the KLine link.
      unityContainer.RegisterType<ITachoInformationKLineProvider, TachoInformationKLineProvider>(
        new InjectionConstructor(
          typeof (IInterfaceComms),
          typeof (ITachoDataProvider),
          typeof (ITachoConnectKLineProvider),
          typeof (IKLineMessageRoutines), typeof (IKLineFingerprint)
          )
        );
      // The top KLine provider receives the parameters and information providers along with its
      // own routines and fingerprint. Under transient lifetime, each nested provider gets
      // separately built routines and fingerprint instances.
      unityContainer.RegisterType<ITachoKLineProvider, TachoKLineProvider>(
        new InjectionConstructor(typeof (IInterfaceComms), typeof (ITachoDataProvider),
                                 typeof (IKLineMessageRoutines), typeof (ITachoParametersKLineProvider),
                                 typeof (ITachoInformationKLineProvider),
                                 typeof (IKLineFingerprint) // infor dp, kline, fp
          )
        );

      // FormatConfig also relies on Unity's default constructor choice.
      unityContainer.RegisterType<IFormatConfig, FormatConfig>();
      // Resolving ITachoProviderBase builds the whole graph registered above in one call.
      // TachographInformation is shared while it is held, and every other dependency is built
      // fresh for that resolve.
      unityContainer.RegisterType<ITachoProviderBase, TachoProviderBase>(
        new InjectionConstructor(
          typeof (IInterfaceComms), typeof (ITachographInformation),
          typeof (ITachoDataProvider), typeof (ITachoKLineProvider)
          ));
    }
  }
}

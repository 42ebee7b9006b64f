/*
 * Extends the digital tachograph illumination parameter list with dim settings read over the
 * K-line interface. GetIlluminationParameters takes the base list and appends three groups in
 * order: the dim light and backlight values for firmware below 2.2, the dim mode and its preset,
 * and the CAN dim mode. Each group is added only when the device reports the parameter as
 * supported. Results are gathered in a list field, so each call first replaces that field with a
 * fresh base list. Reading the dim parameters also exposes their first raw byte through an
 * internal property.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using CompoundParameters = Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut.Constants;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public abstract class CommonQuarirex1381ParametersDataProvider : CommonDigitalParametersDataProvider
    {
        private List<ReadModify> parameters = new List<ReadModify>();

        private readonly FormatDisplayIlluminationParameters dataFormat =
            new FormatDisplayIlluminationParameters();

        /// <summary>
        /// Stays 0 until a supported dim parameter read on firmware below 2.2 sets it; later calls
        /// that skip the read do not reset it.
        /// </summary>
        internal byte DimParametersFirstByte { get; private set; } = 0;

        /// <summary>
        /// Holds the last dim mode read and its support result after AddDimMode has run.
        /// </summary>
        private (CompoundParameters.DimModeParameters dimModeParameters, EnumErrorCode paramSupportResult) dimModeResponse;

        protected CommonQuarirex1381ParametersDataProvider(IInterfaceComms interfaceComms, ITachoType tachoType)
            : base(interfaceComms, tachoType)
        {
        }

        public override List<ReadModify> GetIlluminationParameters()
        {
            // Assigning the base result first is required because the three Add methods append to
            // this field.
            parameters = base.GetIlluminationParameters();
            AddDimParameters();
            AddDimMode();
            AddCanDimMode();

            return parameters;
        }

        private void AddCanDimMode()
        {
            // The single byte read here is turned into an invariant-culture string, so 3 becomes
            // "3", and is added under id 0xfe09.
            var (answer, paramSupportResult) = dataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.CanDimDetectPar);
            if (KLineMessageRoutines.CheckForParameterSupported(paramSupportResult))
            {
                var temp = GetParamFromValueList(
                    answer.ToString(CultureInfo.InvariantCulture), 0xfe09, ReadModifyParameterType.CanDimMode,
                    WPResources.CANDIMMMODE);
                parameters.Add(temp);
            }
        }

        private void AddDimMode()
        {
            dimModeResponse = dataFormat.FormatDimModeParameters(InterfaceComms, TachoType.TachoNameId).ToValueTuple();
            // Both entries come from one response, so either both are added or neither is.
            if (KLineMessageRoutines.CheckForParameterSupported(dimModeResponse.paramSupportResult))
            {
                parameters.Add(GetParamFromValueList(dimModeResponse.dimModeParameters.DimMode.ToString(),
                    0xfe15, ReadModifyParameterType.DimMode, WPResources.DimMode));
                parameters.Add(GetParamFromValueList(dimModeResponse.dimModeParameters.DimModePreset.ToString(),
                    0xfe16, ReadModifyParameterType.DimModePreset, WPResources.DimModePreset));
            }
        }

        private void AddDimParameters()
        {
            // Throws SyleliaException when the version string cannot be parsed, unless the model is
            // rev C, which is fixed at 4.1.
            var tachoVersion = GetTachoVersion(((ITachoTypeExt)TachoType).Version);
            // dim parameters are not used with 2.2 or greater fw versions
            if (tachoVersion < 2.2)
            {
                var (allBytes, dimLightParamResponse) = dataFormat.FormatDimParameters(InterfaceComms, TachoType.TachoNameId,((ITachoTypeExt)TachoType).Version);
                if (KLineMessageRoutines.CheckForParameterSupported(dimLightParamResponse))
                {
                    DimParametersFirstByte = allBytes[0];
                    var answers = new string[allBytes.Length];
                    for (var i = 0; i < allBytes.Length; i++)
                    {
                        // Each byte is written in decimal and padded to two digits, so 5 becomes
                        // "05" and 120 stays "120".
                        answers[i] = Convert.ToString(allBytes[i]).PadLeft(2, '0');
                    }

                    int upperdimlightvalue;
                    // This is a plain string comparison of the version: "1.3" or "2.0" gives 250,
                    // and "1.2" or "1.0" gives 100.
                    if (((ITachoTypeExt)TachoType).Version.CompareTo("1.2") == 1)
                        upperdimlightvalue = 250;
                    else
                        upperdimlightvalue = 100;

                    // Indexes 2 and 3 are read, so the response must hold at least four bytes. The
                    // two entries differ only in the upper value passed to their metadata.
                    parameters.Add(new ReadModify(
                        ReadModifyParameterType.DimLightValue, WPResources.DimParamLightOff,
                        answers[2], new ReadModifyParameterMetadata(KeyboardDataType.Dec, 1, 3, 0, upperdimlightvalue,
                            KeyboardInputType.NumberType)));
                    parameters.Add(new ReadModify(
                        ReadModifyParameterType.BackLightValue, WPResources.DimParamLightOn,
                        answers[3], new ReadModifyParameterMetadata(KeyboardDataType.Dec, 1, 3, 0,
                            100, KeyboardInputType.NumberType)));
                }
            }
        }

        /// <summary>
        /// For rev C models the version string is not parsed at all. Other versions are parsed with
        /// invariant culture and only a decimal point allowed. For example, "2.1" gives 2.1, while
        /// "v2.1", "-1" or "2.1.3" throw a parse error that carries the raw string.
        /// </summary>
        private double GetTachoVersion(string version)
        {
            var result = -1.0;

            if (TachoType.TachoId == EnumSupportedTachographModel.Dtco1381_DigitalTachograph2_rev_C_43)
            {
                result = 4.1;
            }
            else if (!double.TryParse(version, NumberStyles.AllowDecimalPoint,
                CultureInfo.InvariantCulture, out result))
            {
                throw new SyleliaException(
                    $"Failure trying to parse an DTCO1381 version number of: {version}.",
                EnumErrorCode.ParseError,
                new SyleliaAppExtendedExceptionInfo()
                {
                    SupportingData = "version = " + version,
                    TachoType = TachoType.TachoId
                });
            }

            return result;
        }
    }
}

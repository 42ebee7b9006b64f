/*
 * Programmer values: the tachograph type, a reset that returns an int, and nullable get and set
 * pairs. The K and L factors are ushort (0 to 65535), and there are three byte settings for axle
 * configuration, tyre size range and vehicle weight. Setters accept null and return an int, and
 * the specific-factor lookup takes a column name and a byte row index.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    public interface IProgrammerDataProvider
    {
        ITachoType GetTachoType();

        int ResetTachoTypeInDB();

        UInt16? GetCurrentKFactor();
        int SetCurrentKFactor(UInt16? value);

        UInt16? GetCurrentLFactor();
        int SetCurrentLFactor(UInt16? value);

        Byte? GetIxladexAxleConfiguration();
        int SetIxladexAxleConfiguration(Byte? value);

        Byte? GetIxladexTyreSizeRange();
        int SetIxladexTyreSizeRange(Byte? value);

        Byte? GetIxladexVehicleWeight();
        int SetIxladexVehicleWeight(Byte? value);

        UInt16? GetIxladexSpecificFactor(string columnName, byte rowIndex);
    }    
}

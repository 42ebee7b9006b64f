/*
 * Holds auxiliary tachograph capabilities; C2CanSupported stays null until a reader sets it, so
 * null means not read rather than false.
 */
using System.Diagnostics.CodeAnalysis;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
   public class TachoAuxParams : ITachoAuxParams
   {
      bool? c2CanSupported;

      public bool? C2CanSupported
      {
         get => c2CanSupported;
         set => c2CanSupported = value;
      }
   }
}

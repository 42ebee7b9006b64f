using System;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// KFactor Model Interface
    /// </summary>
    public interface IKFactorModel
    {
        /// <summary>
        /// Handles the StateChanged event
        /// </summary>
        event EventHandler StateChanged;

        /// <summary>
        /// gets the current state
        /// </summary>
        EnumKFactorState CurrentState { get; }

        /// <summary>
        /// gets the calculated KFactor
        /// </summary>
        int KFactor { get; }

        /// <summary>
        /// Starts the k factor test.
        /// </summary>
        void StartKFactorTest();

        /// <summary>
        /// This method will store the calculated K Factor during a production test
        /// </summary>
        /// <returns></returns>
        int StoreCalculatedKFactor();


        /// <summary>
        /// Resets the state for each pass.
        /// </summary>
        void ResetState();

        /// <summary>
        /// gets the country type
        /// </summary>
        ICountryType Locale { get; }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        void Dispose();
    }
}

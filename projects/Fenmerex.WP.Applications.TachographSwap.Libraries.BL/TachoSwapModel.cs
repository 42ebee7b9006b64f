/*
 * Wraps a swap provider that reads the connected tachograph's parameters into the database and
 * groups them for display. Reading, grouping and reset all go to Swap. The connected name, source
 * model and Faults list are plain state held for the wizard steps. GroupedTachoParameterSet is not
 * cached, so every get calls the provider again.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Models
{
    public class TachoSwapModel : ITachoSwapModel, ITachoSwapViewParameterSetModel, IWizardChainedModel
    {
        private ITachoSwapProvider _tachoSwapProvider;

        public ITachoSwapProvider Swap { get { return _tachoSwapProvider; } private set { _tachoSwapProvider = value; } }

        public TachoSwapModel(ITachoSwapProvider tachoSwapProvider)
        {
            Swap = tachoSwapProvider;
        }

        private string _connectedTachoName;
        public string ConnectedTachoName
        {
            get { return _connectedTachoName; }
            set { _connectedTachoName = value; }
        }

        /// <summary>
        /// Starts as an empty list so callers can add entries without a null check. The public
        /// setter can replace it, including with null.
        /// </summary>
        public IList<(ITachoParameter Value, System.Exception Key)> Faults { get; set; } = new List<(ITachoParameter Value, System.Exception Key)>();

        private EnumSupportedTachographModel _sourceTachoType;
        public EnumSupportedTachographModel SourceTachoType
        {
            get { return _sourceTachoType; }
            set { _sourceTachoType = value; }
        }

        public IList<ITachoParameterTypeSet> GroupedTachoParameterSet
        {
            get
            {
                return Swap.GetGroupedTachoParameterSet();
            }
        }

        /// <summary>
        /// Returns the provider's success flag unchanged.
        /// </summary>
        public bool ReadTachoParameters()
        {
            return this.Swap.ReadConnectedTachoSwapDataToDatabase();
        }
        public void ReadStoredParameters()
        {
        }

        /// <summary>
        /// Only the provider's state is reset here. ConnectedTachoName, SourceTachoType and Faults
        /// keep their values.
        /// </summary>
        public void Reset()
        {
            this.Swap.Reset();
        }
    }
}

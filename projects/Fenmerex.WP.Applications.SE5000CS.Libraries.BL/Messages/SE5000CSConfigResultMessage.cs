/*
 * Message that reports one block step: a success flag, the block's data and the block's position
 * among all blocks. Every value is set once in the constructor and afterwards only read through
 * getters. Nothing checks CurrentBlock against TotalBlocks or tests rdiData for null, so a sender
 * passing 3 and 10 gets back exactly 3 and 10.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

using Fenmerex.WP.Common.Services.Libraries.SE5000ConfigurationFileParser;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Messages
{
    public class SE5000CSConfigResultMessage
    {
        private bool            _result;
        private BlockData     _rdiData;
        /// <summary>
        /// The block counters are readonly, while the flag and data fields are simply never
        /// reassigned after construction.
        /// </summary>
        private readonly int _currentBlock;
        private readonly int _totalBlocks;

        public int CurrentBlock
        {
            get { return _currentBlock; }  
        }

        public int TotalBlocks
        {
            get { return _totalBlocks; }
        }

        public bool Result
        {
            get { return _result; }
        }

        public BlockData RdiData
        {
            get { return _rdiData; }
        }

        public SE5000CSConfigResultMessage(bool result, BlockData rdiData, int currentBlock, int totalBlocks)
        {
            _result = result;
            _rdiData = rdiData;
            _currentBlock = currentBlock;
            _totalBlocks = totalBlocks;
        }
    }
}

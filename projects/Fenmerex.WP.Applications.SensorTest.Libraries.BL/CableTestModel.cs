/*
 * Wraps a cable test data provider: each read of RunCableTest runs a test through the provider and
 * returns its result, and Dispose passes on to the provider.
 */
using System;
using Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.SensorTest.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.BL.Models
{
    public class CableTestModel : ICableTestModel
    {
        private readonly CableTestDataProvider _myCommsHelper;

        public CableTestModel(ICableTestDataProvider commsHelper)
        {
            if (commsHelper == null)
                throw new ArgumentNullException("commsHelper");

            // The cast needs the provider to be a CableTestDataProvider; any other implementation
            // throws InvalidCastException here.
            _myCommsHelper = (CableTestDataProvider)commsHelper;
        }

        #region ICableTestModel Members

        public bool RunCableTest
        {
            get { return _myCommsHelper.RunCableTest(); }
        }

        public void Dispose()
        {
            _myCommsHelper.Dispose();
        }

        #endregion
    }
}

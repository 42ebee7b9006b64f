/*
 * Checks a W factor against the current tachograph's limits and asks the DIL handler to compute
 * and publish switch settings for it. The tachograph is read from the settings provider once, at
 * construction. If that read gave null, each later lookup asks the provider again.
 */
using System;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
	public class DILCalculateModel : IDILCalculateModel
	{
		public string Title
		{
			get { return "DILCalculateModel"; }
		}


		/// <summary>
		/// Captured once in the constructor, so it does not follow later changes of the provider's
		/// current tachograph unless it was null.
		/// </summary>
		private readonly ITachoType _currentTacho;
		private readonly ISettingsDataProvider _dataProvider;
		private readonly IDILHandlerModel _handlerModel;

		public DILCalculateModel( ISettingsDataProvider dataProvider, IDILHandlerModel handlerModel)
		{
			if (dataProvider == null)
				throw new ArgumentNullException("dataProvider");
			if (handlerModel == null)
				throw new ArgumentNullException("handlerModel");
			_handlerModel = handlerModel;
			_dataProvider = dataProvider;
			_currentTacho = _dataProvider.CurrentTacograph;
		}


		public ITachoType GetCurrentTacho()
		{
			return _currentTacho != null ?  _currentTacho : _dataProvider.CurrentTacograph;
		}

		public bool WFactorInRange(int wFactor)
		{
			// Uses the tacho from GetCurrentTacho, so the provider is consulted when none was
			// current at construction.
			var tacho = GetCurrentTacho();
			return ((wFactor >= tacho.WFactorMin) && (wFactor <= tacho.WFactorMax));
		}

		public void GetDilSettings(int wFactor)
		{
			// Passes true so the handler publishes its result as a message; the settings it
			// returns are discarded here.
			_handlerModel.DILcalculate(_dataProvider, wFactor, true);
		}
	}
}

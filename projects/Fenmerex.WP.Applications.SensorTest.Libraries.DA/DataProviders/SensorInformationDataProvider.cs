/*
 * Reads a sensor's identity from the interface board and returns it as a SensorInfo. Unlike the
 * other providers, it requests the port on each GetSensorInfo call and releases it in a finally
 * block, so the port goes back even when decoding throws. If no port is granted, the returned
 * SensorInfo has every field zero.
 */
using System;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.DataModels;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.DA.DataProviders
{
	public class SensorInformationDataProvider : CommsDisposableObject, ISensorInformationDataProvider
	{
		private IInterfaceComms _interfaceComms;

		private readonly Common.Services.Contracts.ComPort.IAllocationManager allocMan;

		public SensorInformationDataProvider(
		  Common.Services.Contracts.ComPort.IAllocationManager commsManager
		  )
		{
			allocMan = commsManager;
		}

		public SensorInfo GetSensorInfo()
		{
			SensorInfo sensorInfo = new SensorInfo();
			try
			{
				_interfaceComms = allocMan.RequestComPort(this);
				if (_interfaceComms != null)
				{
					_interfaceComms.SendMessage(MessageTypes.SensorInfo, 1, new byte[] { 0x01 });
					_interfaceComms.WaitForResponse(MessageTypes.SensorInfo, 11000);

					// The first four reply bytes form the serial number, most significant first:
					// 00 01 02 03 gives 0x00010203, which is 66051. The reply must hold at least
					// eight bytes.
					sensorInfo.SerialNumber = (uint)_interfaceComms.ReceivedData[0] << 24;
					sensorInfo.SerialNumber += (uint)_interfaceComms.ReceivedData[1] << 16;
					sensorInfo.SerialNumber += (uint)_interfaceComms.ReceivedData[2] << 8;
					sensorInfo.SerialNumber += (uint)_interfaceComms.ReceivedData[3];

					// Month and year are read as two-digit BCD: 0x12 prints as "12" and converts
					// to 12. The year byte is decoded the same way and offset by 2000. A byte with
					// a hex letter, such as 0x1A, makes Convert.ToByte throw FormatException.
					sensorInfo.MonthOfProduction = Convert.ToByte(_interfaceComms.ReceivedData[4].ToString("X2"));
					sensorInfo.YearOfProduction = (ushort)(Convert.ToByte(_interfaceComms.ReceivedData[5].ToString("X2")) + 2000);
					sensorInfo.TypeOfSensor = _interfaceComms.ReceivedData[6];
					sensorInfo.Manufacturer = _interfaceComms.ReceivedData[7];
				}
			}
			finally
			{
				if (_interfaceComms != null)
				{
					allocMan.ReleaseComPort(this);
				}
			}
			return sensorInfo;
		}
		#region ResourceDisposal
		protected override void DisposeOfManagedObjects()
		{
			base.DisposeOfManagedObjects();
		}

		protected override void DisposeOfUnmanagedObjects()
		{
			base.DisposeOfUnmanagedObjects();
		}
		#endregion
	}
}

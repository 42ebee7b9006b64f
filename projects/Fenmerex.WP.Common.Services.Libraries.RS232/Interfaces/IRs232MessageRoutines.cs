/*
 * Declares the operations that build RS232 frames and send them over an IInterfaceComms link,
 * returning the decoded tachograph reply for those that expect one.
 */
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.Enum;
using System;

namespace Fenmerex.WP.Common.Services.Libraries.RS232.Interfaces
{
	public interface IRs232MessageRoutines
	{
		void SendRs232SettingsMessage(IInterfaceComms comms, Rs232Setup.Rs232SettingsMessage setupData);

		Rs232Message.responseMesssage SendRs232DownloadMessage(IInterfaceComms comms, EnumDownloadType downloadType, int startDate = 0x00);

		Rs232Message.responseMesssage SendRs232AcknowledgeSubmessage(IInterfaceComms comms, UInt16 receivedSubmessageCounter);

		/// <summary>
		/// The defaults give session type 0x81 and baud code 0x01; sessionType is used only for a
		/// diagnostic session and baudRate only for baud verification.
		/// </summary>
		Rs232Message.responseMesssage SendRs232CommsMessage(IInterfaceComms comms, EnumRs232DownloadMessageType msgType, byte sessionType = 0x81, byte baudRate = 0x01);
	}
}

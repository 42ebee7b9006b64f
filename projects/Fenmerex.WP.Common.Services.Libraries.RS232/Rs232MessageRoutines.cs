/*
 * Sends tachograph RS232 frames built by a shared Rs232Message over an IInterfaceComms link and
 * waits for the replies. Each public method builds one frame and passes it to SendRs232Message,
 * which works out the expected service id, sends the frame, and loops on WaitForResponse and
 * DecodeRs232ResponseMessage while the tachograph reports a pending response. Every send except
 * the settings message and start comms is preceded by comms.Wait(10).
 */
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.RS232.Interfaces;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System;

namespace Fenmerex.WP.Common.Services.Libraries.RS232
{
	public class Rs232MessageRoutines : IRs232MessageRoutines
	{
		private Rs232Message message = new Rs232Message();

		/// <summary>
		/// Sends the settings bytes to the interface board and waits with a 1000 timeout for its
		/// settings response; the result of the wait is not examined.
		/// </summary>
		public void SendRs232SettingsMessage(IInterfaceComms comms, Rs232Setup.Rs232SettingsMessage setupData)
		{
			byte[] settingsData = message.CreateRs232SettingsMessage(setupData);

			comms.SendMessage(MessageTypes.MSG_SET_RS232_SETTINGS, settingsData.Length, settingsData);
			comms.WaitForResponse(MessageTypes.MSG_RESPONSE_TO_SET_RS232_SETTINGS, 1000);
		}

		/// <summary>
		/// When responseRequired is false, the frame is only sent and a default response is
		/// returned: status false, errorCode None and receivedData null.
		/// </summary>
		private Rs232Message.responseMesssage SendRs232Message(IInterfaceComms comms, byte[] txData, bool responseRequired)
		{
			Rs232Message.responseMesssage response = new Rs232Message.responseMesssage();
			if (txData != null)
			{
				// Computed from the outgoing frame before sending, for example 0x50 for a
				// diagnostic session request.
				byte expectedResponse = message.DetermineResponseServiceId(txData);
				comms.SendMessage(MessageTypes.MSG_RESPONSE_REQUIRED_TO_RS232_MESSAGE, txData.Length, txData);
				if (responseRequired)
				{
					UInt16 responsePendingCount = 0;

					do
					{
						// A false return from WaitForResponse leads to decoding
						// comms.ResponseMessage; a true return is reported as NoResponse.
						if (comms.WaitForResponse(MessageTypes.MSG_RESPONSE_REQUIRED_TO_RS232_MESSAGE, 6000) == false)
						{
							response = message.DecodeRs232ResponseMessage(comms.ResponseMessage.ReceivedData, expectedResponse);
							// Each decoded reply is counted, so at most 300 replies are read. If
							// all of them are pending, the loop ends and the last response is
							// returned with responsePending still true.
							responsePendingCount++;
							// Any decoded error code, whether an address mismatch or a mapped
							// negative reply, ends the exchange with a SyleliaException that
							// carries the expected service id.
							if (response.errorCode != EnumErrorCode.None)
							{
								var ex = new SyleliaAppExtendedExceptionInfo();
								ex.SupportingData = "expectedResponse = " + expectedResponse;
								throw new SyleliaException("DecodeRs232ResponseMessage returned error code", response.errorCode, ex);
							}
						}
						else
						{
							var ex = new SyleliaAppExtendedExceptionInfo();
							ex.SupportingData = "expectedResponse = " + expectedResponse;
							throw new SyleliaException("No response from Tachograph", EnumErrorCode.NoResponse, ex);
						}
					} while (response.responsePending == true && responsePendingCount < 300);
				}
			}
			else
			{
				throw new ArgumentNullException("RS232 data to send is null");
			}

			return response;
		}

		public Rs232Message.responseMesssage SendRs232DownloadMessage(IInterfaceComms comms, EnumDownloadType downloadType, int date = 0x00)
		{
			comms.Wait(10);
			byte[] downloadMessage = message.CreateRs232TransferDataMessage(downloadType, date);
			return SendRs232Message(comms, downloadMessage, true);
		}

		public Rs232Message.responseMesssage SendRs232AcknowledgeSubmessage(IInterfaceComms comms, UInt16 receivedSubmessageCounter)
		{
			comms.Wait(10);
			byte[] acknowledgeMessage = message.CreateRs232AcnowledgeSubMessage(receivedSubmessageCounter);
			return SendRs232Message(comms, acknowledgeMessage, true);
		}

		/// <summary>
		/// TransitionBaudRate is sent without waiting for a reply. TransferData and
		/// AcknowledgeSubMessage throw NotSupportedException because they have their own send
		/// methods, and any other unknown value throws InvalidOperationException.
		/// </summary>
		public Rs232Message.responseMesssage SendRs232CommsMessage(IInterfaceComms comms, EnumRs232DownloadMessageType msgType, byte sessionType = 0x81, byte baudRate = 0x01)
		{
			Rs232Message.responseMesssage respMsg;

			bool responseRequired = true;
			byte[] txData = null;

			// StartComms skips the pause of 10 that every other type gets before its frame is
			// built.
			if (msgType != EnumRs232DownloadMessageType.StartComms)
			{
				comms.Wait(10);
			}

			switch (msgType)
			{
				case EnumRs232DownloadMessageType.StartComms:
					txData = message.CreateRs232StartCommsMessage();
					break;
				case EnumRs232DownloadMessageType.DiagnosticSession:
					txData = message.CreateRs232DiagnosticSessionMessage(sessionType);
					break;
				case EnumRs232DownloadMessageType.VerifyBaudRate:
					txData = message.CreateRs232LinkControlMessage(false, baudRate);
					break;
				case EnumRs232DownloadMessageType.TransitionBaudRate:
					txData = message.CreateRs232LinkControlMessage(true);
					responseRequired = false;
					break;
				case EnumRs232DownloadMessageType.RequestUpload:
					txData = message.CreateRs232RequestUploadMessage();
					break;
				case EnumRs232DownloadMessageType.TransferData:
					throw new NotSupportedException("Transfer Data is not a valid parameter for this method");
				case EnumRs232DownloadMessageType.RequestTransferExit:
					txData = message.CreateRs232TransferExitMessage();
					break;
				case EnumRs232DownloadMessageType.StopComms:
					txData = message.CreateRs232StopCommsMessage();
					break;
				case EnumRs232DownloadMessageType.AcknowledgeSubMessage:
					throw new NotSupportedException("Acknowledge Submessage is not a valid parameter for this method");
				default:
					throw new InvalidOperationException("Unsupported download message type detected");
			}

			if (txData != null)
			{
				respMsg = SendRs232Message(comms, txData, responseRequired);
			}
			else
			{
				throw new ArgumentNullException("Rs232 message data was not created correctly");
			}

			return respMsg;
		}
	}
}

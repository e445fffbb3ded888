using System;
using System.Globalization;

using DORLATO.DashBoard.Core;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>
	/// Session d'authentification avec le serveur EAP embarqué dans la carte SIM : the EAP packets
	/// go to the SIM's EAP application in EAP AUTHENTICATE commands (ETSI TS 102 310), sent as
	/// AT+CSIM through the commands proxy.
	/// </summary>
	internal sealed class AuthSession
	{
		#region Constants

		/// <summary>Class byte of the inter-industry commands (MANAGE CHANNEL, SELECT, GET RESPONSE)</summary>
		private const byte InterIndustryClass = 0x00;

		/// <summary>Class byte of EAP AUTHENTICATE</summary>
		private const byte ProprietaryClass = 0x80;

		private const byte ManageChannel = 0x70;

		private const byte Select = 0xA4;

		private const byte GetResponse = 0xC0;

		private const byte EapAuthenticate = 0x88;

		/// <summary>P2 of EAP AUTHENTICATE: EAP authentication</summary>
		private const byte EapAuthentication = 0x80;

		/// <summary>SW1 telling that the response waits for a GET RESPONSE of SW2 bytes</summary>
		private const byte ResponseAvailable = 0x61;

		/// <summary>SW1 telling to repeat the command with Le = SW2</summary>
		private const byte WrongLength = 0x6C;

		#endregion

		#region Properties

		/// <summary>Proxy des commandes envoyées à la carte SIM</summary>
		public ICommandsProxy CommandsProxy { get; set; }

		#endregion

		#region Methods public

		/// <summary>
		/// Opens a logical channel on the SIM and selects the EAP application there. Without an
		/// application identifier the application is taken to answer on the basic channel 0.
		/// </summary>
		/// <param name="applicationId">AID of the EAP application, or empty</param>
		/// <returns>The channel number</returns>
		public byte OpenChannel(byte[] applicationId)
		{
			if (applicationId == null || applicationId.Length == 0)
			{
				return 0;
			}

			EapPacket open = NewCommand(InterIndustryClass, ManageChannel, 0x00, 0x00);
			open.SetLength(1);
			byte[] channel = this.Transmit(open);
			if (channel.Length != 1 || channel[0] == 0 || channel[0] > 19)
			{
				throw new EapException(EapErrorType.SimError, String.Format(CultureInfo.InvariantCulture, ExceptionMessages.GetSimError(), "MANAGE CHANNEL " + Utils.ToHex(channel)));
			}

			EapPacket select = NewCommand(ClassOf(InterIndustryClass, channel[0]), Select, 0x04, 0x0C);
			select.SetPayload(applicationId);
			try
			{
				this.Transmit(select);
			}
			catch (EapException)
			{
				this.CloseChannel(channel[0]);
				throw;
			}
			return channel[0];
		}

		/// <summary>Closes a channel that OpenChannel opened (the basic channel stays open)</summary>
		public void CloseChannel(byte channel)
		{
			if (channel != 0)
			{
				this.Transmit(NewCommand(InterIndustryClass, ManageChannel, 0x80, channel));
			}
		}

		/// <summary>Asks the SIM's EAP application for its identity (EAP-Request/Identity)</summary>
		/// <param name="channel">Channel of the application</param>
		/// <returns>The EAP-Response/Identity of the SIM</returns>
		public byte[] GetEapIdentity(byte channel)
		{
			// Code Request (1), identifier 0, length 5, type Identity (1).
			return this.SetChallengeEapIdentity(channel, new byte[] { 0x01, 0x00, 0x00, 0x05, 0x01 });
		}

		/// <summary>
		/// Gives an EAP request of the authentication server to the SIM's EAP application and returns
		/// the application's EAP answer.
		/// </summary>
		/// <param name="channel">Channel of the application</param>
		/// <param name="challenge">EAP packet from the server</param>
		/// <returns>EAP packet to send back to the server (empty when the SIM has nothing to say)</returns>
		public byte[] SetChallengeEapIdentity(byte channel, byte[] challenge)
		{
			if (challenge == null || challenge.Length == 0 || challenge.Length > 255)
			{
				throw new EapException(EapErrorType.InvalidEapPacket, ExceptionMessages.GetInvalidEapPacket());
			}
			EapPacket command = NewCommand(ClassOf(ProprietaryClass, channel), EapAuthenticate, 0x00, EapAuthentication);
			command.SetPayload(challenge);
			return this.Transmit(command);
		}

		#endregion

		#region Methods private

		/// <summary>Builds a command header</summary>
		private static EapPacket NewCommand(byte cla, byte ins, byte p1, byte p2)
		{
			EapPacket command = new EapPacket();
			command.SetMessageType(cla);
			command.SetFlags(ins);
			command.SetCode(p1);
			command.SetIdentifier(p2);
			return command;
		}

		/// <summary>Class byte of a command on a logical channel (ETSI TS 102 221 §10.1.1)</summary>
		private static byte ClassOf(byte cla, byte channel)
		{
			return channel < 4 ? (byte)(cla | channel) : (byte)(cla | 0x40 | (channel - 4));
		}

		/// <summary>
		/// Sends a command to the SIM and returns the data of its response, fetching it by GET
		/// RESPONSE (SW1 61) or repeating the command with the length the card asks for (SW1 6C).
		/// </summary>
		private byte[] Transmit(EapPacket command)
		{
			for (int exchange = 0; exchange < 8; exchange++)
			{
				string text = command.ToString();
				TraceWriter.WriteLine(TraceSources.Authentication, "VerboseSimCommand" + text);
				byte[] response = PayloadCodec.ParseCardResponse(this.CommandsProxy.Execute(text));
				if (response == null)
				{
					throw new EapException(EapErrorType.SimError, String.Format(CultureInfo.InvariantCulture, ExceptionMessages.GetSimError(), text));
				}

				byte sw1 = response[response.Length - 2];
				byte sw2 = response[response.Length - 1];
				if (sw1 == 0x90 && sw2 == 0x00)
				{
					byte[] data = new byte[response.Length - 2];
					Array.Copy(response, data, data.Length);
					return data;
				}
				if (sw1 == ResponseAvailable)
				{
					command = NewCommand((byte)(command.GetMessageType() & 0x7F), GetResponse, 0x00, 0x00);
					command.SetLength(sw2);
				}
				else if (sw1 == WrongLength && command.GetPayload() == null)
				{
					command.SetLength(sw2);
				}
				else
				{
					throw new EapException(EapErrorType.SimError, String.Format(CultureInfo.InvariantCulture, ExceptionMessages.GetSimError(), Utils.ToHex(new byte[] { sw1, sw2 })));
				}
			}
			throw new EapException(EapErrorType.SimError, String.Format(CultureInfo.InvariantCulture, ExceptionMessages.GetSimError(), command.ToString()));
		}

		#endregion
	}
}

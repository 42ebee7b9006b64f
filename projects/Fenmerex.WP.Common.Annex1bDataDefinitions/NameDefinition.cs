/*
 * Stores a name as 36 bytes in Value: byte 0 is the code page, and bytes 1 to 35 are the name
 * text.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
	public class NameDefinition : MimicType<byte[]>, INameDefinition
	{
		public byte CodePage
		{
			get { return this.Value[0]; }
			set { this.Value[0] = value; }
		}
		public byte[] Name
		{
			get
			{
				// Returns a copy, so changing the returned array leaves Value unchanged.
				byte[] nameBytes = new byte[35];
				for (byte i = 0; i < nameBytes.Length; i++)
					nameBytes[i] = this.Value[i + 1];
				return nameBytes;
			}
			set
			{
				// Input longer than 35 bytes runs past the end of Value and throws. Shorter input
				// leaves the remaining name bytes as they were.
				for (byte i = 0; i < value.Length; i++)
					this.Value[i + 1] = value[i];
			}
		}

		public NameDefinition() 
		{
			this.Value = new byte[36];
		}
		/// <summary>
		/// Value is allocated by the parameterless constructor before CodePage and Name
		/// are set here.
		/// </summary>
		public NameDefinition(byte codePg, byte[] nm) : this()
		{
            this.CodePage = codePg;
            this.Name = nm;
		}
	}
}

namespace EvbeVex.RTF
{
	/// <summary>Collection of fonts.
	/// Used for cross reference</summary>
	internal class RtfFonts : RtfObject
	{
		// Collection for all fonts
		public RtfXRef fonttbl;

		// Current default font.
		public int defaultfont;
		
		public RtfFonts(RtfXRef xref) :
			base(xref)
		{
			// Fonts get their own cross reference, kept apart from the document's.
			fonttbl = new RtfXRef();
			defaultfont = 0;
		}

		public override string ObjectBegin()
		{
			string ret = base.ObjectBegin();
			// The trailing space ends the control word before the first font entry.
			ret += "\\fonttbl ";
			return ret;
		}
		
		public override string ObjectEnd()
		{
			return base.ObjectEnd() + "\n";
		}

		/// <summary>
		/// The table is appended only at write time, so fonts registered until then are included;
		/// writing twice appends it twice.
		/// </summary>
		public override ByteClass ObjectAsByteClass()
		{
			// Fill the collection with all object
			body.Add(fonttbl.WriteAllObjects());
			return base.ObjectAsByteClass ();
		}	
	}
}

using System.Collections;

namespace EvbeVex.RTF
{
	/// <summary>
	/// The list of RTF objects, written in the order they were registered.
	/// </summary>
	internal class RtfXRef
	{
		public ArrayList Items;

		public RtfXRef()
		{
			Items = new ArrayList();
		}

		/// <summary>
		/// Numbers start at 0, so the first font registered in a font table is \f0, the font that
		/// \deff0 names.
		/// </summary>
		public void NewItem(RtfObject newobj)
		{
			newobj.num = Items.Count;
			Items.Add(newobj);
		}

		public ByteClass WriteAllObjects()
		{
			ByteClass data = new ByteClass();

			for (int i = 0; i < Items.Count; i++)
			{
				data.Add(((RtfObject)Items[i]).ObjectAsByteClass());
			}

			return data;
		}
	}
}

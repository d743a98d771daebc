namespace EvbeVex.FO
{
	/// <summary>
	/// A run of text in the FO tree; the text is the node's name. A bookmarklevel above 0 makes the
	/// text an outline entry at that level (1 is the top).
	/// </summary>
	internal class FoTextNode : FoCustomNode
	{
		public int bookmarklevel;

		public FoTextNode(string newtext)
		{
			this.name = newtext;
			this.bookmarklevel = 0;
			// A text node holds no children, so it is closed at once.
			this.Close();
		}
	}
}

namespace EvbeVex.RTF {
/// <summary>
/// Represents the smallest block component in RTF file.
/// </summary>
internal class RtfBlock {

	// variables

	/// The prefix used when writing to an RTF file on a per block basis.
	public ByteClass				prefix;

	/// The actual text contents written.
	public ByteClass				text;

	/// This blocks parent block container.
	/// <seealso cref="RtfBlockContainer"/>
	public RtfBlockContainer	parent_block;

	/// The width of this block.
	public float				width;

	// functions

	/// <summary>
	/// RtfBlock constructor. Classes deriving from RtfBlock use 
	/// this constructor.
	/// </summary>
	public RtfBlock() {
		prefix = new ByteClass();
		text = new ByteClass();
		// parent_block stays null until a container assigns it.
		parent_block = null;
		width = 0;
	}

	/// <summary>
	/// RtfBlock constructor
	/// </summary>
	/// <param name="text">The text of this block.</param>
	public RtfBlock(string text) {
		prefix = new ByteClass();
		this.text = new ByteClass();
		// Add(string) keeps only the low byte of each character.
		this.text.Add(text);
		parent_block = null;
		width = 0;
	}

	/// <summary>
	/// Called at the beginning of each block. Overrideable by any classes
	/// that derive from RtfBlock.
	/// </summary>
	/// <returns>By default it's just a blank string.</returns>
	public virtual string BlockBegin() {
		return "";
	}

	/// <summary>
	/// Called at the end of each block. Overrideable by any class
	/// that derives from RtfBlock.
	/// </summary>
	/// <returns>By default it's just a blank string.</returns>
	public virtual string BlockEnd() {
		return "";
	}

	/// <summary>
	/// Converts a block to byte array format.
	/// </summary>
	/// <returns>ByteClass instance which contains the RTF version of the block.</returns>
	public virtual ByteClass BlockAsByteClass() {
		ByteClass b = new ByteClass();

		// Subclasses wrap the content by overriding BlockBegin and BlockEnd. The order is always
		// begin, prefix, text, end.
		b.Add(BlockBegin());
		b.Add(prefix);
		b.Add(text);
		b.Add(BlockEnd());

		return b;
	}
}
}

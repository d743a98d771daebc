namespace EvbeVex {
/// <summary>
/// Provides mutable strings in byte array format. The capacity and size of array to
/// hold a byte array can be changed dynamically.
/// </summary>
internal class ByteClass {

	// variables

	/// The byte array to store the string.
	public byte[]	b;

	/// The number of bytes used currently in the instance.
	public int		len;

	/// The actual number of bytes allocated.
	private int		size;

	// functions

	/// <summary>
	/// The constructor for the ByteClass class.
	/// The size of the byte array in this instance is set 512 bytes.
	/// </summary>
	public ByteClass() {
		// The default capacity is 512 bytes.
		size = 512;
		b = new byte[size];
		len = 0;
		}

	/// <summary>
	/// The constructor for the ByteClass class.
	/// The size of the byte array of this instance is set to the
	/// size provided as the parameter.
	/// </summary>
	/// <param name="part">the size of the byte array, in bytes, to allocate for this instance
	/// of the ByteClass.</param>
	public ByteClass(int part) {
		// part must be greater than zero, because growth works by doubling the current size.
		size = part;
		b = new byte[size];
		len = 0;
		}

	/// <summary>
	/// After the processing of the text enclosed in this ByteClass instance,
	/// the next processing must store the text from the very beginning
	/// position, thus the actual length of the text contained in this instance
	/// is set to zero and all the contents is cleared to null.
	/// </summary>
	public void Clear() {
		// Only the used bytes are zeroed. The capacity is kept.
		for (int i=0;i<len;i++) b[i] = (byte) '\0';
		len = 0;
		}

	/// <summary>
	/// When attempting to write more text than will fit, this function makes more
	/// memory space available.
	/// </summary>
	private void Newstr() {
		// The capacity doubles each time, for example 512 to 1024, and all old bytes are copied
		// across.
		byte[] w = new byte[size*2];
		for ( int i=0; i<size; i++ ) w[i] = b[i];
		size = size + size;
		b = w;
		}

	/// <summary>
	/// Adds the byte char parameter to the contents of this instance.
	/// </summary>
	/// <param name="newb">The byte char to add to the instance.</param>
	public void Add(byte newb) {
		while ( len + 1 > size ) Newstr();
		b[len] = newb;
		len ++;
		}

	/// <summary>
	/// Adds the text which is contained in another ByteClass instance to
	/// the text in this instance.
	/// </summary>
	/// <param name="newb">The ByteClass instance containing the text to add
	/// to the this instance.</param>
	public void Add(ByteClass newb) {
		int new_len = newb.len;

		while ( len + new_len > size ) Newstr();

		for ( int i=0; i<new_len; i++ ) b[len + i] = newb.b[i];

		len = len + new_len;
		}

	/// <summary>
	/// Adds the text which is contained in a string to the text in this
	/// ByteClass instance.
	/// </summary>
	/// <param name="s">The text to add to the contents in ByteClass instance.</param>
	public void Add(string s) {
		int len_new = s.Length;

		while ( len + len_new > size ) Newstr();

		// Each character is cut to its low 8 bits, so characters above 255 lose data.
		for ( int j=0; j<len_new; j++ ) b[len+j] = (byte) s[j];

		len += len_new;
		}

	/// <summary>
	/// Retreives all the text in this instance as a byte array.
	/// </summary>
	/// <returns>All the text in this instance, as a byte array, up to length characters.</returns>
	public byte[] GetAsBytes() {
		// The result is a copy exactly len bytes long, without the spare capacity.
		byte[] b_new = new byte[len];
		for ( int i=0; i<len; i++ ) b_new[i] = b[i];
		return b_new;
		}
	}
}

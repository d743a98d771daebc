using System;
using System.IO;
using System.Text;
using System.Net;


namespace EvbeVex.HTML {
/// <summary>
/// HtmlClass class holds the content of an input HTML file and extracts out 
/// each &lt;&gt; enclosed tag.
/// </summary>
internal class HtmlClass {

	// variables

	/// The name of the HTML input file.
	public string		htmlFileName;

	/// The URL address of the HTML input
	public string		htmlUrlAddress;

	/// The number of bytes in the HTML input.
	public int			htmlLength;

	/// The current position of reading the HTML input.
	public int			htmlpos;

	/// Stores the input HTML file.
	public byte[]		htmlByte;

	// functions

	/// void constructor for the HtmlClass class.
	public HtmlClass() {
		htmlFileName = "";
		htmlUrlAddress = "";
		htmlLength = 0;
		htmlpos = 0;
		htmlByte = null;
	}

	/// <summary>
	/// A null path, a blank path and a missing file each throw ArgumentException.
	/// </summary>
	public static void CheckFile(string path) {

		if(path == null) {
			string s = "File name is not specified.";
			throw new ArgumentException(s);
			}

		if(path.Trim() == String.Empty) {
			string s = "File name is not specified.";
			throw new ArgumentException(s);
			}

		if(File.Exists(path) == false) {
			string s = "Can't open the file. " +
								"File \"" + path + "\" doesn't exist. " +
								"Please check the path again.";
			throw new ArgumentException(s);
			}
	}

	/// Reads and holds the input HTML file for operation.
	public void OpenFile(string HtmlFile) {

		CheckFile(HtmlFile);

		// The file is decoded with SourceEncoding and then encoded back to bytes. htmlLength
		// counts those bytes, which can be more than the characters in multibyte encodings.
		StreamReader File = new StreamReader(HtmlFile, HtmlReader.SourceEncoding);

		string html = File.ReadToEnd();
		File.Close();

		htmlFileName = HtmlFile;
		htmlLength = HtmlReader.SourceEncoding.GetByteCount(html);
		if ( htmlLength < 1 ) {
			string s = "No data will be written. " +
								"Please check the file path again.";
			throw new ArgumentException(s);
			}

		htmlByte = HtmlReader.SourceEncoding.GetBytes(html);
		}

	public static void CheckUrl(string address) {

		if(address == null) {
			string s = "Web address is not specified.";
			throw new ArgumentException(s);
			}

		if(address.Trim() == String.Empty) {
			string s = "Web address is not specified.";
			throw new ArgumentException(s);
			}
	}

	/// Reads and holds the input HTML file for operation.
	public void OpenUrl(Uri HtmlUrlAddress) {

		CheckUrl(HtmlUrlAddress.OriginalString);

		string html = "";
		try {
			HttpWebRequest myReq = (HttpWebRequest)WebRequest.Create(HtmlUrlAddress);
			WebResponse resp = myReq.GetResponse();
			StreamReader File = new StreamReader(resp.GetResponseStream(), HtmlReader.SourceEncoding);

			html = File.ReadToEnd();
			File.Close();
			}
		catch {
			string s = "No data will be written. " +
								"Please check the url address again.";
			throw new ArgumentException(s);
			}

		htmlUrlAddress = HtmlUrlAddress.OriginalString;
		htmlLength = HtmlReader.SourceEncoding.GetByteCount(html);

		htmlByte = HtmlReader.SourceEncoding.GetBytes(html);
		}

	/// Reads and holds the input HTML Stream for operation.
	public void OpenStream(Stream HtmlStream) {
		try {
			StreamReader sr = new StreamReader(
										HtmlStream, 
										HtmlReader.SourceEncoding);
			string html = sr.ReadToEnd();
			sr.Close();

			// The empty-stream exception is thrown inside the try, so the catch replaces it with
			// the read-failure message.
			htmlLength = HtmlReader.SourceEncoding.GetByteCount(html);
			if ( htmlLength < 1 ) {
				string s = "No data will be written. Stream has no data.";
				throw new ArgumentException(s);
				}

			htmlByte = HtmlReader.SourceEncoding.GetBytes(html);
			}
		catch {
			string s = "No data will be written. " +
								"Can't read data from stream.";
			throw new ArgumentException(s);
		}
	}

	/// Reads the HTML string for operation.
	public void OpenString(string HtmlString) {
		// A null HtmlString throws here. An empty one is rejected.
		htmlLength = HtmlReader.SourceEncoding.GetByteCount(HtmlString);
		if ( htmlLength < 1 ) {
			string s = "No data will be written. String is empty.";
			throw new ArgumentException(s);
			} 

		htmlByte = HtmlReader.SourceEncoding.GetBytes(HtmlString);
		}

	/// <summary>
	/// Reads the Html file and extracts each tag surrounded with the &lt;&gt;. The
	/// text is stored in a HtmlTagNode instance.
	/// </summary>
	/// <returns>
	/// A HtmlTagNode that represents one element enclosed in a &lt;&gt; element.
	/// </returns>
	public HtmlTagNode TagRead() {
		// tag name and attribute name and value
		// find tag name, attribute name and attribute value

		HtmlTagNode 	tsubtag = new HtmlTagNode("");
		string 				attr_name = "";
		string 				attr_value = "";

		char 				quote = '\0';	// check the start of quota
		eRead 				eread = eRead.tagname;

		// On entry htmlpos points at '<', which is skipped. On exit it points at the closing '>'
		// or near the end of input.
		htmlpos = htmlpos + 1;
		while ( htmlpos < htmlLength - 1 && htmlByte[htmlpos] != '>' ) {

			// Inside quotes every byte belongs to the current token. "/>" ends the token only
			// after a tag name has been read.
			while ( quote == '"' 
						|| quote == '\'' 
						|| htmlByte[htmlpos] == 'w' 
						|| ( htmlByte[htmlpos] != ' ' 
								&& htmlByte[htmlpos] != '=' 
								&& htmlByte[htmlpos] != '>'
								&& htmlByte[htmlpos] != '<'
								&& htmlByte[htmlpos] != 10		// LF
								&& htmlByte[htmlpos] != 13		// CR
								&& (tsubtag.name.Length <= 0 || (htmlByte[htmlpos] != '/' || htmlByte[htmlpos + 1] != '>' ) ) ) ) 
				{

				bool	is_leap = true;

				// Quote characters open and close quoted mode and are not stored.
				if ( (htmlByte[htmlpos] == '"' && quote == '\0') 
						|| (htmlByte[htmlpos] == '\'' && quote == '\0') ) {
					quote = (char) htmlByte[htmlpos];
					is_leap = false;
					} // start quote
				else if ( (htmlByte[htmlpos] == '"' && quote == '"') 
						|| (htmlByte[htmlpos] == '\'' && quote == '\'') ) {
					quote = '\0';
					is_leap = false;
					} // end quote

				if ( is_leap ) {
					switch ( eread ) {
						case eRead.tagname:
							tsubtag.name = tsubtag.name + (char) htmlByte[htmlpos];
							break;
						case eRead.attributename:
							attr_name = attr_name + (char) htmlByte[htmlpos];
							break;
						case eRead.attributevalue:
							// ignore the back slash before quote
							if ( htmlByte[htmlpos]=='\\' && htmlByte[htmlpos + 1]=='"' ) htmlpos = htmlpos + 1;
							if ( htmlByte[htmlpos]=='\\' && htmlByte[htmlpos + 1]=='\'' ) htmlpos = htmlpos + 1;
							attr_value = attr_value + (char) htmlByte[htmlpos];
							break;
						}
					} // if
				
				// for "<!-- -->"; ignore all the content for the destination ...
				if ( tsubtag.name == "!--" ) {
					for ( ; !(htmlByte[htmlpos - 1] == '-' 
									&& htmlByte[htmlpos] == '-' 
									&& htmlByte[htmlpos + 1] == '>'); ) {
						htmlpos = htmlpos + 1;
						if ( htmlpos >= htmlLength - 1 ) break;
						}
					} // if

				// for <script></script>; ignore all the script content ...
				if ( tsubtag.name.ToLower() == "script" ) {
					for ( ; !(htmlByte[htmlpos - 1] == '/' && htmlByte[htmlpos] == 's' 
												&& htmlByte[htmlpos + 1] == 'c' && htmlByte[htmlpos + 2] == 'r' 
												&& htmlByte[htmlpos + 3] == 'i' && htmlByte[htmlpos + 4] == 'p' 
												&& htmlByte[htmlpos + 5] == 't') 
										&& !(htmlByte[htmlpos - 1] == '/' && htmlByte[htmlpos] == 'S' 
												&& htmlByte[htmlpos + 1] == 'C' && htmlByte[htmlpos + 2] == 'R' 
												&& htmlByte[htmlpos + 3] == 'I' && htmlByte[htmlpos + 4] == 'P' 
												&& htmlByte[htmlpos + 5] == 'T');  ) {
						htmlpos = htmlpos + 1;
						if ( htmlpos > htmlLength - 6 ) break;
						}
					} // if


				htmlpos = htmlpos + 1;
				
				// A closing quote outside quoted mode ends the token, so a quoted value is a token
				// of its own.
				if ( htmlByte[htmlpos - 1] == '"' && quote == '\0' ) break;	// for <script language = "JavaScript"> ...
				if ( htmlpos >= htmlLength - 1 ) break;
				}
			
			// save the attribute name and attribute value; the value, read a byte to a character,
			// becomes the characters that SourceEncoding gave those bytes
			if ( attr_name.Length > 0 && eread == eRead.attributevalue ) {
				tsubtag.AddAttribute(attr_name, HtmlReader.SourceEncoding.GetString(Encoding.GetEncoding("iso-8859-1").GetBytes(attr_value)));
				attr_name = "";
				attr_value = "";
				}

			// Separator bytes are collected so the code can tell whether an '=' came between a
			// name and the next token.
			string s = "";
			while ( htmlpos < htmlLength && ( htmlByte[htmlpos] == ' ' 
							|| htmlByte[htmlpos] == '=' 
							|| htmlByte[htmlpos] == '/'
							|| htmlByte[htmlpos] == 10		// LF
							|| htmlByte[htmlpos] == 13 ) )	// CR
				{
				s = s + (char) htmlByte[htmlpos];
				htmlpos = htmlpos+1;
				}

			switch ( eread ) {
				case eRead.tagname:
					eread = eRead.attributename;
					break;
				case eRead.attributename:
					if ( s.IndexOf('=') >= 0 ) eread = eRead.attributevalue;
					else {
						// A name with no '=' after it is stored with an empty value.
						tsubtag.AddAttribute(attr_name, "");
						attr_name = "";
						}
					break;
				case eRead.attributevalue:
					eread = eRead.attributename;
					break;
				}
			}

		return tsubtag;
		}
	}
}

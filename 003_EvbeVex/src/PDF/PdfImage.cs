/*
 * Loads an image from a web address or a local file, re-encodes it as JPEG at
 * ImageInfo.imagequality, and emits it as a PDF image XObject stream. The constructor does the
 * loading. EmbedImage registers the object with the cross-reference table and the page resources.
 * ObjectAsByteClass writes header, size, length, JPEG bytes and stream end in that order, adding
 * each part's size to len.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Drawing;
using System.Drawing.Imaging;

namespace EvbeVex.PDF
{
	internal class PdfImage : PdfObject
	{
		public int id;
		public int width;
		public int height;
		public int user_width;
		public int user_height;
        public float hresolution;
        public float vresolution;

		private Uri imagefile;
		internal ByteClass content;

		public void EmbedImage(PdfXRef xref, PdfResources resources)
		{
			xref.NewItem(this);
			resources.NewImage(this);
		}

		public PdfImage(Uri imagefile)
		{
			id = 0;
			type = ePdfObjectType.Image;
			width = 0;
			height = 0;
			user_width = 0;
			user_height = 0;
			hresolution = 96;
			vresolution = 96;
			content = new ByteClass();
			this.imagefile = imagefile;
			WriteImageContent();


		}

		public void WriteImageContent()
		{
			Image img = null;
			WebResponse response = null;
			// Any failure is swallowed: width and height stay 0 and content stays empty, while the
			// finally block still releases the image and the response.
			try
			{
				// Contains("http") accepts both http and https; every other scheme is read through
				// LocalPath.
				if (imagefile.Scheme.Contains("http"))
				{
					HttpWebRequest request = (HttpWebRequest)WebRequest.Create(imagefile);
					response = request.GetResponse();
					Stream stream = response.GetResponseStream();
					img = Image.FromStream(stream);

				}
				else
				{
					img = Image.FromFile(imagefile.LocalPath);
				}

				width = img.Width;
				height = img.Height;

				ImageCodecInfo[] codec_info = ImageCodecInfo.GetImageEncoders();
				ImageCodecInfo jpeg_info = null;
				int i;
				for (i = 0; i < codec_info.Length; i++)
				{
					if (codec_info[i].MimeType == "image/jpeg")
					{
						jpeg_info = codec_info[i];
						break;
					}
				}

				// The Quality encoder parameter takes a long value, hence the cast.
				EncoderParameter parameters_quality = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)ImageInfo.imagequality);
				EncoderParameters encoder_parameter = new EncoderParameters(1);

				encoder_parameter.Param[0] = parameters_quality;

				MemoryStream ms = new MemoryStream();

				img.Save(ms, jpeg_info, encoder_parameter);

				// Latin-1 maps each byte 0–255 to exactly one character, so the JPEG bytes pass
				// through the string unchanged.
				content.Add(Encoding.GetEncoding("iso-8859-1").GetString(ms.ToArray()));

				ms.Close();
			}
			catch
			{
			}
			finally
			{
				// The image is read from the response's stream, so both are let go only now.
				if (img != null) img.Dispose();
				if (response != null) response.Close();
			}

		}

		public ByteClass WriteSize()
		{
			ByteClass t = new ByteClass();

			t.Add("/Width ");
			t.Add(width.ToString());
			t.Add(" ");

			t.Add("/Height ");
			t.Add(height.ToString());
			t.Add("\n");
			len = len + t.len;
			return t;
		}


		public ByteClass WriteFilter()
		{
			ByteClass t = new ByteClass();

			t.Add("/Type /XObject\n");
			t.Add("/Subtype /Image\n");
			t.Add("/ColorSpace /DeviceRGB /BitsPerComponent 8\n");
			// DCTDecode marks the stream as JPEG data, which is what WriteImageContent stored in
			// content.
			t.Add("/Filter [/DCTDecode]\n");

			len = len + t.len;
			return t;
		}

		public ByteClass WriteLength()
		{
			ByteClass t = new ByteClass();

			t.Add("/Length ");
			t.Add(content.len.ToString());
			t.Add("\n");

			len = len + t.len;
			return t;
		}

		public ByteClass StreamBegin()
		{
			ByteClass t = new ByteClass();

			t.Add(">>\nstream\n");

			len = len + t.len;
			return t;
		}

		public ByteClass StreamEnd()
		{
			ByteClass t = new ByteClass();

			t.Add("\nendstream\nendobj\n");
			len = len + t.len;
			return t;
		}
		/// <summary>
		/// Builds its output itself rather than calling base.ObjectAsByteClass, with StreamEnd
		/// writing endobj; each call adds to len again.
		/// </summary>
		public override ByteClass ObjectAsByteClass()
		{
			ByteClass b = new ByteClass();
			b.Add(ObjectBegin());
			b.Add(WriteFilter());
			b.Add(WriteSize());
			b.Add(WriteLength());
			b.Add(StreamBegin());
			b.Add(content);
			len = len + content.len;
			b.Add(StreamEnd());

			return b;
		}

	}
}

/*
 * Builds RTF output as nested groups: each object writes its body between the "{" and "}" returned
 * by ObjectBegin and ObjectEnd, which subclasses override. RtfDocument shares one RtfXRef with its
 * fonts and info parts. On output it writes everything registered there, then its own content,
 * inside a group that starts with the rtf1 header.
 */
using System.Text;

namespace EvbeVex.RTF
{
    internal class RtfObject
    {
        public int num;
        public RtfXRef xref;
        public eRtfObjectType type;
        public ByteClass body;
        public RtfObject()
        {
            xref = new RtfXRef();                       //objekt das die RTF Objekte verwaltet
            type = eRtfObjectType.Custom;
            body = new ByteClass();
        }
        public RtfObject(RtfXRef xref)
        {
            type = eRtfObjectType.Custom;
            body = new ByteClass();
            this.xref = xref;
            xref.NewItem(this);                        //Objekt im Store aufnehmen
        }
        public virtual string ObjectBegin()
        {
            return "{";
        }
        public virtual string ObjectEnd()
        {
            return "}";
        }
        public virtual ByteClass ObjectAsByteClass()
        {
            ByteClass bv = new ByteClass();
            bv.Add(this.ObjectBegin());
            bv.Add(this.body);
            bv.Add(this.ObjectEnd());
            return bv;
        }
    }

    internal class RtfDocument : RtfObject
    {
        public RtfFonts fonts;
        public RtfInfo info;
        public ByteClass content;
        public RtfDocument()
        {
            fonts = new RtfFonts(xref);
            info = new RtfInfo(xref);
            content = new ByteClass();
        }

        public override string ObjectBegin()
        {
            // base.ObjectAsByteClass calls this overridden ObjectBegin, so the header follows the
            // opening brace.
            return base.ObjectBegin() + "\\rtf1\\ansi\\deff0";
        }
        /// <summary>
        /// Appends to body on every call, so calling this twice writes the registered objects and the
        /// content a second time.
        /// </summary>
        public override ByteClass ObjectAsByteClass()
        {
            body.Add(xref.WriteAllObjects());
            body.Add(this.content);
            return base.ObjectAsByteClass();
        }
        public byte[] DocumentAsByte()
        {
            // DocumentAsByte and DocumentAsString each call ObjectAsByteClass, so using both on
            // one document appends the body twice.
            return this.ObjectAsByteClass().GetAsBytes();
        }
        public string DocumentAsString()
        {
            // ISO-8859-1 maps each byte to one character of the same value, so the string holds
            // the output bytes unchanged.
            return System.Text.Encoding.GetEncoding("iso-8859-1").GetString(this.ObjectAsByteClass().GetAsBytes());
        }
    }
}

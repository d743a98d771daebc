#!/usr/bin/env python3
# Writes 003_EvbeVex/src/PDF/PdfGlyphs.cs, the glyph widths of the 14 standard PDF fonts, from the
# AFM files of Debian's fonts-urw-base35 (apt-get install fonts-urw-base35). Run from the repo root.
import re
D='/usr/share/fonts/type1/urw-base35/'
hi=("Euro - quotesinglbase florin quotedblbase ellipsis dagger daggerdbl circumflex perthousand Scaron guilsinglleft OE - Zcaron - "
"- quoteleft quoteright quotedblleft quotedblright bullet endash emdash tilde trademark scaron guilsinglright oe - zcaron Ydieresis "
"space exclamdown cent sterling currency yen brokenbar section dieresis copyright ordfeminine guillemotleft logicalnot hyphen registered macron "
"degree plusminus twosuperior threesuperior acute mu paragraph periodcentered cedilla onesuperior ordmasculine guillemotright onequarter onehalf threequarters questiondown "
"Agrave Aacute Acircumflex Atilde Adieresis Aring AE Ccedilla Egrave Eacute Ecircumflex Edieresis Igrave Iacute Icircumflex Idieresis "
"Eth Ntilde Ograve Oacute Ocircumflex Otilde Odieresis multiply Oslash Ugrave Uacute Ucircumflex Udieresis Yacute Thorn germandbls "
"agrave aacute acircumflex atilde adieresis aring ae ccedilla egrave eacute ecircumflex edieresis igrave iacute icircumflex idieresis "
"eth ntilde ograve oacute ocircumflex otilde odieresis divide oslash ugrave uacute ucircumflex udieresis yacute thorn ydieresis").split()
assert len(hi)==128
def afm(f):
    code={};name={}
    for l in open(D+f+'.afm',encoding='latin-1'):
        m=re.match(r'C (-?\d+) ; WX (\d+) ; N (\S+)',l)
        if m:
            c,w,n=int(m.group(1)),int(m.group(2)),m.group(3)
            name[n]=w
            if c>=0: code[c]=(w,n)
    return code,name
def winansi(f):
    code,name=afm(f)
    t=[]
    for c in range(32,256):
        if c<127: n={39:'quotesingle',96:'grave'}.get(c, code.get(c,(0,''))[1])
        elif c<128: n='-'
        else: n=hi[c-128]
        t.append(name.get(n,0))
    return t
def bycode(f):
    code,name=afm(f)
    return [code.get(c,(0,''))[0] for c in range(32,256)]
fonts=[('courier','NimbusMonoPS-Regular',winansi),('courierBold','NimbusMonoPS-Bold',winansi),('courierOblique','NimbusMonoPS-Italic',winansi),('courierBoldOblique','NimbusMonoPS-BoldItalic',winansi),
('helvetica','NimbusSans-Regular',winansi),('helveticaBold','NimbusSans-Bold',winansi),('helveticaOblique','NimbusSans-Italic',winansi),('helveticaBoldOblique','NimbusSans-BoldItalic',winansi),
('timesRoman','NimbusRoman-Regular',winansi),('timesBold','NimbusRoman-Bold',winansi),('timesItalic','NimbusRoman-Italic',winansi),('timesBoldItalic','NimbusRoman-BoldItalic',winansi),
('symbol','StandardSymbolsPS',bycode),('zapfDingbats','D050000L',bycode)]
o=[]
o.append('using System.Text;\n\nnamespace EvbeVex.PDF\n{\n\t/// <summary>\n\t/// Glyph widths, in 1/1000 of the font size, of the 14 standard PDF fonts for the character codes 32 to 255.\n\t/// Generated from the AFM files of fonts-urw-base35, whose fonts carry the standard fonts\' metrics\n\t/// (Nimbus Mono PS, Nimbus Sans, Nimbus Roman, Standard Symbols PS, D050000L). The text fonts are\n\t/// indexed by WinAnsiEncoding, the encoding PdfFont writes; Symbol and ZapfDingbats by their own codes.\n\t/// A code without a glyph has width 0.\n\t/// </summary>\n\tinternal class PdfGlyphs\n\t{\n\t\tstatic readonly Encoding winansi = Encoding.GetEncoding(1252);\n\n\t\t/// <summary>The WinAnsiEncoding code of a character; characters it lacks become \'?\'.</summary>\n\t\tinternal static int WinAnsiCode(char ch)\n\t\t{\n\t\t\treturn winansi.GetBytes(new char[] { ch })[0];\n\t\t}\n\n\t\tstatic int Width(short[] tab, int code)\n\t\t{\n\t\t\treturn (code < 32 || code > 255) ? 0 : tab[code - 32];\n\t\t}\n')
for n,f,fn in fonts:
    t=fn(f)
    o.append('\n\t\t// %s.afm\n\t\tstatic readonly short[] %s = {\n' % (f,n))
    for i in range(0,224,16):
        o.append('\t\t\t'+','.join(str(x) for x in t[i:i+16])+',\n')
    o.append('\t\t};\n')
    if fn is winansi:
        o.append('\t\tpublic static int %sWidthsTab(char ch) { return Width(%s, WinAnsiCode(ch)); }\n' % (n,n))
    else:
        o.append('\t\tpublic static int %sWidthsTab(char ch) { return Width(%s, ch); }\n' % (n,n))
o.append('\t}\n}\n')
open('003_EvbeVex/src/PDF/PdfGlyphs.cs','w').write(''.join(o))

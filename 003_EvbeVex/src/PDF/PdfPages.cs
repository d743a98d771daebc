using System;
using System.Collections;

namespace EvbeVex.PDF {
/// <summary>
/// Represents the Pages object in a PDF document.
/// </summary>
internal class PdfPages:PdfObject {
	// variables

	/// The list of pages (PdfPage instances) in this PDF document.
	public ArrayList	kids;

	/// The resources (fonts, images, graphical objects) that are required by the pages
	/// contained in this PDF document. See the Kids property.
	public PdfResources	resources;

	/// Stores the page number of a page when it will be output.
	public static int	PageNumber = 0;

	/// Stores the total number of pages of a document.
	public static int	PageCount = 0;

	// functions

	/// <summary>
	/// The constructor class for the PdfPages class.
	/// </summary>
	/// <param name="xref">PdfXRef instance representing the cross reference list.</param>
	public PdfPages(PdfXRef xref):base(xref) {
		// kids must hold only PdfPage instances, because WriteKids and ObjectAsByteClass cast
		// every entry to PdfPage.
		kids = new ArrayList();
		resources = new PdfResources(xref);
		// The type entry is added at construction, so it always comes before the Kids and Count
		// entries that ObjectAsByteClass appends later.
		dictionary.Add("/Type /Pages\n");

		type = ePdfObjectType.Pages;
	}

	/// <summary>
	/// Creates a page (PdfPage instance) based on the page data specified in the parameters.
	/// The created page holds the reference of PdfPages object in which it is contained
	/// as a Parent property. Also, it sets the Kids property of PdfPages object with the pages.
	/// </summary>
	/// <param name="page">The PdfPage instance to set as a new page object.</param>
	public void NewPage(PdfPage page) {
		// Pages are appended, so their order in the Kids array is the order of the NewPage calls.
		kids.Add(page);
	}

	/// <summary>
	/// Writes the data contained in the PdfPage instances local to this PdfPage instance as a PdfPage
	/// instance. For this operation the Count property also is set.
	/// </summary>
	public void WriteKids() {
		dictionary.Add("/Kids [");
		for ( int i=0; i<kids.Count; i++ ) {
			dictionary.Add(" ");
			// Each page is written as its reference R with a leading space, giving a list like
			// "/Kids [ R1 R2 ]".
			dictionary.Add(((PdfPage)kids[i]).R);

			// The trial mark is applied to every page while the Kids list is written, using this
			// object's shared resources.
			License.TrialMarkEachPage((PdfPage)kids[i], resources);
		}
		dictionary.Add(" ]\n");
	}

	/// <summary>
	/// The number of pages this document has, in the form of a PDF compatible string, is written.
	/// </summary>
	public void WriteCount() {
		dictionary.Add("/Count ");
		dictionary.Add(kids.Count.ToString());
		dictionary.Add("\n");
	}

	/// <summary>
	/// Returns the string containing the PDF representation of the Pages object in the document.
	/// </summary>
	/// <returns>The string containing the PDF representation of the PdfPageClass.</returns>
	public override ByteClass ObjectAsByteClass() {
		// Kids and Count are appended to dictionary on each call, so this method should run once per
		// document; a second call would write them twice.
		WriteKids();
		WriteCount();

		// This reads the last page, so there must be at least one page; with an empty list the
		// index is -1 and ArrayList throws.
		License.TrialMarkFinalPage((PdfPage)kids[kids.Count-1], resources);

		// PageCount is static, so its value is shared by every document built in the process.
		PageCount = kids.Count;

		return base.ObjectAsByteClass();
	}
}
}

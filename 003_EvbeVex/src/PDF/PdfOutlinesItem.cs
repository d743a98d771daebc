/*
 * Holds the PDF bookmark tree. A root made by the one-argument constructor has no parent and
 * writes the /Outlines dictionary, while each child carries a title, a page and a vertical
 * position. AddBookMark places items by level and sets parent and arr_num, the child's index in
 * its parent's Items. ObjectAsByteClass uses these to write the /Parent, /Prev, /Next, /First and
 * /Last links.
 */
using System;
using System.Collections;

namespace EvbeVex.PDF
{
	internal class PdfOutlinesItem : PdfObject
	{

		public int arr_num;


		public string title;

		public ArrayList Items;

		public PdfOutlinesItem parent;   

        PdfXRef xref;
		public float dest_y;
        public PdfPage page;


		public PdfOutlinesItem(PdfXRef xref)
			: base(xref)
		{
            this.xref = xref;
			type = ePdfObjectType.Outlines;

			arr_num = 0;
			title = "";
			Items = new ArrayList();
			parent = null;
			dest_y = 0;
			page = null;
		}

        public PdfOutlinesItem(string title,PdfPage page,float dest_y, PdfXRef xref)
            : base(xref)
        {
            this.xref = xref;
            this.title = title;

            Items = new ArrayList();

            this.dest_y = dest_y;
            this.page = page;
        }

        /// <summary>
        /// Level 1 appends to this item's children, and a deeper level recurses into the last child
        /// with level - 1. For example, with children A and B, adding C at level 2 puts C under B;
        /// adding at level 2 to a childless item first creates a "SubItem" placeholder.
        /// </summary>
        public void AddBookMark(PdfOutlinesItem item, int level)
		{
		   
			if (level == 1)
			{
				 
				item.parent = this;
				item.arr_num=Items.Count;
				Items.Add(item);
			    return;
			}

			if (Items.Count == 0)
			{
				// The placeholder borrows the new item's page and this item's dest_y, so WriteDest
				// has a page to reference.
				PdfOutlinesItem parentitem = new PdfOutlinesItem("SubItem", item.page, dest_y, item.xref);
                 
				parentitem.parent = this;
				parentitem.arr_num = Items.Count;
			Items.Add(parentitem);
			}
		PdfOutlinesItem lastitem = (PdfOutlinesItem)Items[Items.Count - 1];
		
			 lastitem.AddBookMark(item, level - 1);
		}

		public void WriteType()
		{
			if (parent == null)
			{
				dictionary.Add("/Type /Outlines\n");
			}
		}

		public void WriteTitle()
		{
			if (parent == null) return;
			
			dictionary.Add("/Title ");
			dictionary.Add("("+EscapeLiteral(title)+")");
			dictionary.Add("\n");
		}

		private static string EscapeLiteral(string value)
		{
			if (value == null) return value;
			return value.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
		}

		public void WriteParent()
		{
			if (parent == null) return;

			dictionary.Add("/Parent ");
			dictionary.Add(parent.R);
			dictionary.Add("\n");
		}


		public void WritePrevNext()
		{
			if (parent != null)
			{
				if (arr_num > 0)
				{
					dictionary.Add("/Prev ");
					dictionary.Add( ((PdfOutlinesItem)parent.Items[arr_num - 1]).R);
					dictionary.Add("\n");
				}
				// The first child (arr_num 0) gets no /Prev and the last one gets no /Next.
				if (arr_num < parent.Items.Count - 1)
				{
					dictionary.Add("/Next ");
					dictionary.Add(((PdfOutlinesItem)parent.Items[arr_num + 1]).R);
					dictionary.Add("\n");

				}
			}        
		}

		public void WriteCount()
		{
			dictionary.Add("/Count ");
			// Only direct children are counted: a root with two children, each having one child,
			// writes /Count 2.
			dictionary.Add(Items.Count.ToString());
			dictionary.Add("\n");
		}

		public void WriteFirstLast()
		{
			if (Items.Count == 0) return;

			dictionary.Add("/First ");
			dictionary.Add(((PdfOutlinesItem)Items[0]).R);
			dictionary.Add("\n");
			dictionary.Add("/Last ");
			dictionary.Add(((PdfOutlinesItem)Items[Items.Count - 1]).R);
			dictionary.Add("\n");
			
		}

		public void WriteDest()
		{
			if (parent == null) return;
		   
			dictionary.Add("/Dest ");
			dictionary.Add("[");
            dictionary.Add(page.R);
            dictionary.Add("/FitH ");
            // /FitH puts dest_y at the top of the window and fits the page width; 700 is written
            // as "700.00".
            dictionary.Add(dest_y.ToString("#.00", new System.Globalization.CultureInfo("")));
			dictionary.Add("]");

			dictionary.Add("\n");
		}

		public override ByteClass ObjectAsByteClass()
		{
			WriteType();
			WriteTitle();
			WriteParent();
			WritePrevNext();
			WriteCount();
			WriteFirstLast();
			WriteDest();
			return base.ObjectAsByteClass();
		}
	}

}

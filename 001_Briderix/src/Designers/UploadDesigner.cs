/*
 * Builds a static HTML preview of the Upload control for the visual designer: a panel sized from
 * the control's dimensions and border, holding a one-row table with an optional text box cell and
 * a browse-button cell, rendered to a string. GetDesignTimeHtml passes the designed component to
 * RenderDesignHtml, which sets the control's designPreview flag before building anything.
 */
using System.ComponentModel;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using Briderix.PowerWEB.FileUpload;

namespace Designers
{
	internal class UploadDesigner : ControlDesigner
	{
		public static string RenderDesignHtml( Briderix.PowerWEB.FileUpload.Upload upload )
		{
			upload.designPreview = true;

			// Wrap the control in a panel to constrict the size of the output.
			Panel panel = new Panel();
			panel.Style.Add(HtmlTextWriterStyle.WhiteSpace, "nowrap");
			panel.Style.Add(HtmlTextWriterStyle.Margin, "0 0 0 0");
			panel.Style.Add(HtmlTextWriterStyle.Padding, "0 0 0 0");
			panel.Style.Add(HtmlTextWriterStyle.Display, "block");

			// Top, left and z-index are copied only when the control has a non-empty position
			// style, so an absolutely placed control keeps its place in the designer.
			if ((upload.Style["position"] != null) && (upload.Style["position"] != ""))
			{
				panel.Style.Add(HtmlTextWriterStyle.Position, upload.Style["position"]);
				panel.Style.Add(HtmlTextWriterStyle.Top, upload.Style["top"]);
				panel.Style.Add(HtmlTextWriterStyle.Left, upload.Style["left"]);
				panel.Style.Add(HtmlTextWriterStyle.ZIndex, upload.Style["z-index"]);
			}

			panel.Width = upload.Width;
			panel.Height = upload.Height;
			
			int borderVerticalSize = 0;
			int borderHorizontalSize = 0;
			// A border style with no border width counts as 4px per side. A given width is
			// truncated to its number whatever its unit, so 2.5em becomes 2.
			if (upload.BorderStyle != BorderStyle.NotSet)
			{
				if (upload.BorderWidth.IsEmpty)
				{
					borderVerticalSize = 4;
					borderHorizontalSize = 4;
				}
				else
				{
					borderVerticalSize = (int ) upload.BorderWidth.Value;
					borderHorizontalSize = (int ) upload.BorderWidth.Value;
				}
			}
            
			// CopyFrom copies any width and height set on the source style. That is why the grown
			// size below is computed only after this copy: the copy cannot then replace it.
			panel.ControlStyle.CopyFrom(upload.ControlStyle);            
		
			// The panel grows by the border on both sides. A 200px wide control with a 4px border
			// gives a 208px panel. The unit's number is reused as pixels whatever unit it was
			// given in. A width or height that is not set stays unset.
			if (!panel.Width.IsEmpty)
				panel.Width = Unit.Pixel( (((int) panel.Width.Value + (borderHorizontalSize*2))));
			if (!panel.Height.IsEmpty)
				panel.Height = Unit.Pixel( (((int ) panel.Height.Value + (borderVerticalSize*2))));

			// Build the non-active version of the control
			Table layoutTable = new Table();
			layoutTable.CellPadding = 0;
			layoutTable.CellSpacing = 0;

			TableRow layoutRow = new TableRow();
			layoutTable.Rows.Add(layoutRow);

			panel.Controls.Add(layoutTable);

			TextBox txtFileTextBox = new TextBox();

			if (upload.ShowTextBox)
			{
				TableCell txtBoxCell = new TableCell();
				txtBoxCell.VerticalAlign = VerticalAlign.Top;
				txtBoxCell.Controls.Add(txtFileTextBox);
				txtFileTextBox.ControlStyle.CopyFrom(upload.TextBoxStyle);
				layoutRow.Cells.Add(txtBoxCell);
				// The text box height is also written as an inline px style using the unit's bare
				// number.
				if (!upload.TextBoxStyle.Height.IsEmpty)
				{
					txtFileTextBox.Style.Add("height",upload.TextBoxStyle.Height.Value + "px");
				}
			}
			WebControl button = null;

			if (upload.ButtonType == Briderix.PowerWEB.FileUpload.ButtonType.PushButton)
			{
				Button basicButton = new Button();
				basicButton.ControlStyle.CopyFrom(upload.ButtonStyle);
				basicButton.Text = upload.Text;
				button = basicButton;
			}
			else if (upload.ButtonType == Briderix.PowerWEB.FileUpload.ButtonType.LinkButton)
			{
				LinkButton linkButton = new LinkButton();
				linkButton.ControlStyle.CopyFrom(upload.ButtonStyle);
				linkButton.Text = upload.Text;
				button = linkButton;
			}
			else if (upload.ButtonType == Briderix.PowerWEB.FileUpload.ButtonType.ImageButton)
			{
				// The image button type is previewed as a plain Image. Only its width and height
				// are taken from ButtonStyle; no other style is copied.
				Image imgBrowseButton = new Image();
				imgBrowseButton.ImageUrl = upload.ButtonImageUrl;
				imgBrowseButton.Width = upload.ButtonStyle.Width;
				imgBrowseButton.Height = upload.ButtonStyle.Height;
				button = imgBrowseButton;
			}

			TableCell buttonCell = new TableCell();
			buttonCell.VerticalAlign = VerticalAlign.Top;
			buttonCell.Controls.Add(button);
			layoutRow.Cells.Add(buttonCell);

			// The panel and its children render into an in-memory string; nothing is added to a
			// page.
			StringWriter objSW = new StringWriter();
			HtmlTextWriter htmlWriter = new HtmlTextWriter(objSW);
			panel.RenderControl(htmlWriter);
			
			return objSW.ToString();
		}

		public override string GetDesignTimeHtml()
		{
			// Get the control that our designer is associated with
			Upload upl = (Upload ) this.Component;
			// Component is cast to Upload, so this designer only works when attached to an Upload
			// control.
			return RenderDesignHtml(upl);
		}
	}
}

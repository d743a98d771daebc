using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Designers;

namespace Briderix.PowerWEB.FileUpload
{
    /// <summary>
    /// The file picker: a text box and a browse button, drawn in an upload frame that posts the
    /// chosen file with its manager's upload data.
    /// </summary>
    [
    ToolboxData("<{0}:Upload runat=server></{0}:Upload>")
    , Designer(typeof(UploadDesigner))
    ]
    public class Upload : WebControl
    {
        private UploadManager manager;
        private TextBoxStyle textBoxStyle = new TextBoxStyle();
        private ButtonStyle buttonStyle = new ButtonStyle();

        /// <summary>
        /// Set by the designer: the control then draws the designer's static preview.
        /// </summary>
        internal bool designPreview;

        /// <summary>
        /// The page's upload manager, set by the manager when the page loads.
        /// </summary>
        [Browsable(false)]
        public UploadManager Manager
        {
            get { return manager; }
            set { manager = value; }
        }

        [DefaultValue(true)]
        public bool ShowTextBox
        {
            get
            {
                object o = ViewState["ShowTextBox"];
                return o == null ? true : (bool)o;
            }
            set { ViewState["ShowTextBox"] = value; }
        }

        [DefaultValue(ButtonType.PushButton)]
        public ButtonType ButtonType
        {
            get
            {
                object o = ViewState["ButtonType"];
                return o == null ? ButtonType.PushButton : (ButtonType)o;
            }
            set { ViewState["ButtonType"] = value; }
        }

        [DefaultValue("")]
        public string Text
        {
            get
            {
                object o = ViewState["Text"];
                return o == null ? "" : (string)o;
            }
            set { ViewState["Text"] = value; }
        }

        [DefaultValue("")]
        public string ButtonImageUrl
        {
            get
            {
                object o = ViewState["ButtonImageUrl"];
                return o == null ? "" : (string)o;
            }
            set { ViewState["ButtonImageUrl"] = value; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TextBoxStyle TextBoxStyle
        {
            get { return textBoxStyle; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonStyle ButtonStyle
        {
            get { return buttonStyle; }
        }

        /// <summary>
        /// Writes the upload frame, whose page posts back to this page, and the script object that
        /// ties it to the manager's script.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (designPreview)
            {
                writer.Write(UploadDesigner.RenderDesignHtml(this));
                return;
            }

            string frameId = UploadMarkup.ToIFrameId(ClientID);
            string source = UploadMarkup.BuildIFrameSource(Page.Request.RawUrl, Manager.EncodedString, ClientID, Manager.UniqueID, Text, ButtonImageUrl
                , ButtonStyle.GetStyleAttributes(this).Value, TextBoxStyle.GetStyleAttributes(this).Value, "", "", "", false, 0, ShowTextBox, ButtonType, ToolTip);

            writer.Write("<iframe id=\"" + frameId + "\" frameborder=\"0\" scrolling=\"no\" allowtransparency=\"true\" width=\"" + (int)Width.Value + "\" height=\"" + (int)Height.Value + "\"></iframe>");
            writer.Write("<script>" + UploadMarkup.BuildUploadScript(ClientID, true, false, false, "", false, "", Manager.MaxFileSize, "")
                + "document.getElementById('" + frameId + "').src = '" + source + "';</script>");
        }
    }
}

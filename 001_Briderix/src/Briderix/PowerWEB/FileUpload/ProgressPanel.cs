/*
 * A Panel that shows an upload's status text, transfer figures and per-file progress. It updates a
 * page already open in the browser by collecting JavaScript statements instead of re-rendering the
 * page. Show and Hide switch the element's display style, and UpdateFileProgress calls the client
 * function pwUpdateFileProgress. UpdateProgress stores the figures, and Refresh then renders the
 * panel's contents and writes them as an innerHTML assignment. Render writes the panel and then
 * everything buffered so far inside a script tag. The status texts and the close behavior persist
 * in ViewState.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using Designers;

namespace Briderix.PowerWEB.FileUpload
{
    /// <summary>
    /// Shows the progress of the page's upload: its status text and transfer figures, which the
    /// upload manager updates on each of the upload's callbacks, and the progress of each file.
    /// </summary>
    [ToolboxData("<{0}:ProgressPanel runat=server></{0}:ProgressPanel>")]
    public class ProgressPanel : Panel, ILiveControl
    {
        /// <summary>
        /// Each statement is appended with no separator, in call order, and each ends with ';' so
        /// the joined text stays valid script.
        /// </summary>
        private StringWriter bufferedScript = new StringWriter();
        private CallbackType callbackType = CallbackType.AutoDetect;
        private BrowserType browserType = BrowserType.NotSet;
        private bool debug = false;
        private bool isLive = true;
        /// <summary>
        /// Null means unset, so IsCallback reads the request; once assigned, it holds a boxed bool
        /// that overrides the request.
        /// </summary>
        private object isCallback = null;
        private object tag = null;
        private bool dynamicValidation = false;

        /// <summary>
        /// These four figures are read only by RenderContents and stay at zero until UpdateProgress
        /// sets them.
        /// </summary>
        private double averageTransferSpeed = 0;
        private int bytesTransferred = 0;
        private TimeSpan elapsedTime = TimeSpan.Zero;
        private TimeSpan remainingTime = TimeSpan.Zero;

        public CallbackType CallbackType
        {
            get { return callbackType; }
            set { callbackType = value; }
        }

        public BrowserType BrowserType
        {
            get { return browserType; }
            set { browserType = value; }
        }

        [Browsable(false)]
        public StringWriter BufferedScript
        {
            get { return bufferedScript; }
        }

        public bool Debug
        {
            get { return debug; }
            set { debug = value; }
        }

        public bool IsLive
        {
            get { return isLive; }
            set { isLive = value; }
        }

        /// <summary>
        /// Unless set, true when the request is the upload script's callback.
        /// </summary>
        [Browsable(false)]
        public bool IsCallback
        {
            get
            {
                if (isCallback != null)
                {
                    return (bool)isCallback;
                }

                // False when the control has no page yet. Only the exact value "true" counts, so
                // "True" gives false.
                return Page != null && Page.Request["pwCallback"] == "true";
            }
            set { isCallback = value; }
        }

        [Browsable(false)]
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public bool DynamicValidation
        {
            get { return dynamicValidation; }
            set { dynamicValidation = value; }
        }

        [DefaultValue("")]
        public string StatusText
        {
            get
            {
                object o = ViewState["StatusText"];
                // Null means never set. Setting "" stores a non-null value, so HasStatusText
                // becomes true even though the text is empty.
                return o == null ? "" : (string)o;
            }
            set { ViewState["StatusText"] = value; }
        }

        public string StatusTextComplete
        {
            get
            {
                object o = ViewState["StatusTextComplete"];
                // When unset, this falls back to ResourceText, which returns its key, so the
                // default text is "ProgressPanel_StatusTextComplete".
                return o == null ? ResourceText.GetString("ProgressPanel_StatusTextComplete") : (string)o;
            }
            set { ViewState["StatusTextComplete"] = value; }
        }

        public string StatusTextFailed
        {
            get
            {
                object o = ViewState["StatusTextFailed"];
                return o == null ? ResourceText.GetString("ProgressPanel_StatusTextFailed") : (string)o;
            }
            set { ViewState["StatusTextFailed"] = value; }
        }

        public string StatusTextCancelled
        {
            get
            {
                object o = ViewState["StatusTextCancelled"];
                return o == null ? ResourceText.GetString("ProgressPanel_StatusTextCancelled") : (string)o;
            }
            set { ViewState["StatusTextCancelled"] = value; }
        }

        /// <summary>
        /// True once a status text is set, by the page or by an earlier upload event, so the
        /// manager leaves it.
        /// </summary>
        internal bool HasStatusText
        {
            get { return ViewState["StatusText"] != null; }
        }

        [DefaultValue(CloseBehavior.None)]
        public CloseBehavior CloseBehavior
        {
            get
            {
                object o = ViewState["CloseBehavior"];
                return o == null ? CloseBehavior.None : (CloseBehavior)o;
            }
            set { ViewState["CloseBehavior"] = value; }
        }

        public void Show()
        {
            // Visible governs server rendering, and the display style changes the element already
            // in the browser. Setting display to '' restores the stylesheet's value.
            Visible = true;
            BufferedScript.Write(GetScriptStyleReference() + ".display='';");
        }

        public void Hide()
        {
            Visible = false;
            BufferedScript.Write(GetScriptStyleReference() + ".display='none';");
        }

        /// <summary>
        /// Takes the upload's transfer figures and redraws the panel with them.
        /// </summary>
        internal void UpdateProgress(double averageTransferSpeed, int bytesTransferred, TimeSpan elapsedTime, TimeSpan remainingTime)
        {
            // The fields must be stored before Refresh, because RenderContents reads them to build
            // the new HTML.
            this.averageTransferSpeed = averageTransferSpeed;
            this.bytesTransferred = bytesTransferred;
            this.elapsedTime = elapsedTime;
            this.remainingTime = remainingTime;
            Refresh();
        }

        /// <summary>
        /// Sets the progress, in percent, of one file on the client.
        /// </summary>
        internal void UpdateFileProgress(string uniqueID, string fileName, int progress)
        {
            // The file name is JavaScript-encoded so a quote in it cannot end the literal. The
            // progress is written as a bare number, e.g. 42 gives ",42);".
            BufferedScript.Write("pwUpdateFileProgress('" + ClientID + "', '" + uniqueID + "', '" + System.Web.HttpUtility.JavaScriptStringEncode(fileName) + "'," + progress + ");");
        }

        public object GetViewState()
        {
            return SaveViewState();
        }

        public string GetScriptObjectReference()
        {
            // This depends on the panel's rendered id being its ClientID.
            return "document.getElementById('" + ClientID + "')";
        }

        public string GetScriptStyleReference()
        {
            return GetScriptObjectReference() + ".style";
        }

        public string GetScript()
        {
            return BufferedScript.ToString();
        }

        public void Refresh()
        {
            StringWriter html = new StringWriter();
            // Only the contents are rendered, not the outer element, so they replace the innerHTML
            // of the element that already exists.
            RenderContents(new HtmlTextWriter(html));
            // Backslashes are escaped first, or the backslashes added before quotes would be
            // doubled. For example, a'b\c becomes a\'b\\c. CR is dropped and LF becomes \n so the
            // literal stays on one line.
            BufferedScript.Write(GetScriptObjectReference() + ".innerHTML='" + html.ToString().Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "").Replace("\n", "\\n") + "';");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // Only StatusText is HTML-encoded. The speed is truncated, e.g. 1536.9 gives 1536, and
            // TimeSpans use their default format, e.g. 00:01:05.
            writer.Write("<span>" + System.Web.HttpUtility.HtmlEncode(StatusText) + "</span> <span>" + bytesTransferred + " " + (int)averageTransferSpeed + " "
                + elapsedTime.ToString() + " " + remainingTime.ToString() + "</span>");
            // Child controls follow the two status spans.
            base.RenderContents(writer);
        }

        /// <summary>
        /// Writes the panel, then the script held for the client.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            // The script comes after the panel's markup so that getElementById can find the
            // element when the script runs.
            base.Render(writer);
            // When nothing is buffered, no empty script tag is written.
            if (GetScript() != "")
            {
                writer.Write("<script>" + GetScript() + "</script>");
            }
        }
    }
}

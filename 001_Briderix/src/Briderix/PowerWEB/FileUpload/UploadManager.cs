namespace Briderix.PowerWEB.FileUpload
{
    using System;
    using Designers;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Text;
using System.IO;
using System.Web;
using System.Web.Caching;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Xml.Serialization;

    /// <summary>
    /// One manager is expected per page: OnLoad throws when it finds another UploadManager with a
    /// different ID. Because it implements IPostBackEventHandler, the page routes postbacks whose
    /// event target is its UniqueID to RaisePostBackEvent.
    /// </summary>
    [
    ToolboxData("<{0}:UploadManager runat=server></{0}:UploadManager>")
    , Designer(typeof(UploadManagerDesigner))
    , LicenseProvider(typeof(UploadManagerLicenseProvider))
    ]
    public class UploadManager : Control, IPostBackEventHandler
    {
        /// <summary>
        /// Passes null, so the shared flag is not set here; while the flag is false, the instance
        /// itself is passed to Designers.LicenseManager.eg.
        /// </summary>
        public UploadManager() : this(null)
        {
        }

        /// <summary>
        /// Static, so one value is shared by every instance in the application domain; once it is
        /// true, later constructors skip both calls.
        /// </summary>
        private static bool lcsValid = false;
        /// <summary>
        /// Upload IDs carried across postbacks as one comma-joined string under the "UploadIDs"
        /// view-state key.
        /// </summary>
        private ArrayList files = new ArrayList();
        private ArrayList previousFiles = new ArrayList();

        /// <summary>
        /// Backing list for Extensions. It is not stored in view state directly, so SaveViewState
        /// and LoadViewState copy it through the "Extensions" key.
        /// </summary>
        private ArrayList extensions = new ArrayList();

        /// <summary>
        /// Static keys into the Events list; the handlers themselves are stored per instance.
        /// </summary>
        private static readonly object EventUploadProgress = new object();
        private static readonly object EventUploadComplete = new object();
        private static readonly object EventUploadCancelled = new object();

        /// <summary>
        /// Unlike the static keys above, these are created per instance, but each instance's add,
        /// remove and raise calls use the same object, so lookups match.
        /// </summary>
        private object EventFileUploadFailed = new object();
        private object EventFileUploadComplete = new object();



		/// <summary>
		/// A non-null string is passed to eg only while the shared flag is false, and a true result
		/// is kept for all later instances. If the flag is still false afterwards, the instance
		/// itself is passed to eg.
		/// </summary>
		public UploadManager(string oemLK)
		{
			if (oemLK != null && lcsValid == false)
			{
				lcsValid = Designers.LicenseManager.eg(oemLK);
			}

			if (lcsValid == false)
			{
				Designers.LicenseManager.eg(this);
			}
		}

        [
        TypeConverter(typeof(Designers.StringArrayConverter))
        , BriderixDescription("Desc_UploadManager_Extensions")
        ]
        public string[] Extensions
        {
            get
            {
                // ToArray copies into a new string array, so changing the returned array does not
                // change the list.
                return (string[])this.extensions.ToArray(typeof(string));
            }

            set
            {
                // A null value empties the list.
                if (value == null)
                {
                    this.extensions.Clear();
                    return;
                }

                this.extensions.Clear();
                // Duplicates are dropped with ArrayList.Contains, which uses string equality and
                // is therefore case-sensitive: {".jpg", ".JPG", ".jpg"} becomes [".jpg", ".JPG"].
                foreach (string extension in value)
                {
                    if (!extensions.Contains(extension))
                    {
                        this.extensions.Add(extension);
                    }
                }
            }
        }

        /// <summary>
        /// Read from view state, falling back to 0 when never set. In this class the value is only
        /// consumed by BuildEncodedString.
        /// </summary>
        [
        DefaultValue(0)
        , BriderixDescription("Desc_MaxFileSize")
        ]
        public int MaxFileSize
        {
            get
            {
                object o = ViewState["MaxFileSize"];
                if (o != null)
                {
                    return (int)o;
                }

                return 0;
            }

            set
            {
                ViewState["MaxFileSize"] = value ;
            }
        }

        /// <summary>
        /// Same view-state pattern as MaxFileSize with a 0 default, and likewise only passed on
        /// through BuildEncodedString.
        /// </summary>
        [
        BriderixDescription("Desc_MaxRequestSize")
        , DefaultValue(0)
        ]
        public int MaxRequestSize
        {
            get
            {
                object o = ViewState["MaxRequestSize"];
                if (o != null)
                {
                    return (int)o;
                }

                return 0;
            }

            set
            {
                ViewState["MaxRequestSize"] = value ;
            }
        }

        /// <summary>
        /// Defaults to 1000 and is written as a bare number into the pwUploadManager constructor
        /// call in OnPreRender.
        /// </summary>
        [
        BriderixDescription("Desc_PollingInterval")
        , DefaultValue(1000)
        ]
        public int PollingInterval
        {
            get
            {
                object o = ViewState["PollingInterval"];
                if (o != null)
                {
                    return (int)o;
                }

                return 1000;
            }

            set
            {
                ViewState["PollingInterval"] = value ;
            }
        }

        /// <summary>
        /// Returns "~" until a value is stored; it goes into the encoded identifier with the other
        /// settings.
        /// </summary>
        [
        BriderixDescription("Desc_SavePath")
        , DefaultValue("~")
        ]
        public string SavePath
        {
            get
            {
                object o = ViewState["SavePath"];
                string defaultSavePath = "~";
                if (o != null)
                {
                    return (string)o;
                }

                return defaultSavePath;
            }

            set
            {
                ViewState["SavePath"] = value ;
            }
        }

        [
        BriderixDescription("Desc_TempPath")
        , DefaultValue("")
        ]
        public string TempPath
        {
            get
            {
                object o = ViewState["TempPath"];
                string defaultTempPath = "";
                if (o != null)
                {
                    return (string)o;
                }

                return defaultTempPath;
            }

            set
            {
                ViewState["TempPath"] = value ;
            }
        }

        /// <summary>
        /// A null view-state entry means the pattern was never set, so the default pattern is
        /// returned.
        /// </summary>
        [
        DefaultValue("%f%(%n%)%x%")
        , BriderixDescription("Desc_FileRenamePattern")
        ]
        public string FileRenamePattern
        {
            get
            {
                string renamePattern = (string)ViewState["FileRenamePattern"];

                if (renamePattern != null)
                {
                    return renamePattern;
                }

                return "%f%(%n%)%x%";
            }

            set
            {
                // Trim throws NullReferenceException when the value is null, so null cannot be
                // assigned.
                string val = value.Trim();

                // All three tokens must appear: "%f%_%n%%x%" passes, while "%f%%x%" throws
                // ArgumentException and leaves the stored pattern unchanged.
                if (val.IndexOf("%f%") == -1 || val.IndexOf("%n%") == -1 || val.IndexOf("%x%") == -1)
                {
                    throw new ArgumentException("The FileRenamePattern must contain a definition for the File Name (%f), the sequence number (%n%) and the extension (%x%).");
                }
                else
                {
                    ViewState["FileRenamePattern"] = value ;
                }
            }
        }

        /// <summary>
        /// Hidden from the property grid. It reaches the client script as the literal true or false
        /// through ToLower.
        /// </summary>
        [
        Browsable(false)
        , DefaultValue(false)
        , BriderixDescription("Desc_ForceSSL")
        ]
        public bool ForceSSL
        {
            get
            {
                object o = ViewState["ForceSSL"];
                if (o != null)
                {
                    return (bool)o;
                }

                return false;
            }

            set
            {
                ViewState["ForceSSL"] = value ;
            }
        }

        /// <summary>
        /// Only read by BuildEncodedString here; Rename is returned until a value is stored.
        /// </summary>
        [
        DefaultValue(FileExistsBehavior.Rename)
        , BriderixDescription("Desc_FileExistsBehavior")
        ]
        public FileExistsBehavior FileExistsBehavior
        {
            get
            {
                object o = ViewState["FileExistsBehavior"];
                if (o != null)
                {
                    return (FileExistsBehavior)o;
                }

                return FileExistsBehavior.Rename;
            }

            set
            {
                ViewState["FileExistsBehavior"] = value ;
            }
        }

        /// <summary>
        /// Hidden from designers and IntelliSense but used at runtime: under AbortGroup, a failed
        /// file seen during progress ends the group in RaisePostBackEvent, and the value's name is
        /// passed to the client script.
        /// </summary>
        [
        DefaultValue(FailedFileBehavior.AbortGroup)
        , BriderixDescription("Desc_FailedFileBehavior")
        , EditorBrowsable(EditorBrowsableState.Never)
        , Browsable(false)
        ]
        public FailedFileBehavior FailedFileBehavior
        {
            get
            {
                object o = ViewState["FailedFileBehavior"];
                if (o != null)
                {
                    return (FailedFileBehavior)o;
                }

                return FailedFileBehavior.AbortGroup;
            }

            set
            {
                ViewState["FailedFileBehavior"] = value ;
            }
        }

        /// <summary>
        /// String concatenation writes the enum's name, not its number, into the client script, for
        /// example 'AutoDetect'.
        /// </summary>
        [
        DefaultValue(UploadType.AutoDetect)
        , BriderixDescription("Desc_UploadType")
        ]
        public UploadType UploadType
        {
            get
            {
                object o = ViewState["UploadType"];
                if (o != null)
                {
                    return (UploadType)o;
                }

                return UploadType.AutoDetect;
            }

            set
            {
                ViewState["UploadType"] = value ;
            }
        }

        /// <summary>
        /// Governs two things: OnLoad adds pwPrepEvent click handlers to ordinary buttons on the
        /// first request, and RaisePostBackEvent forwards the postback to the clicked control.
        /// </summary>
        [
        BriderixDescription("Desc_RaiseButtonClick")
        , DefaultValue(true)
        ]
        public bool RaiseButtonClick
        {
            get
            {
                object o = ViewState["RaiseButtonClick"];
                if (o != null)
                {
                    return (bool)o;
                }

                return true;
            }

            set
            {
                ViewState["RaiseButtonClick"] = value ;
            }
        }

        /// <summary>
        /// Cancels the upload named by the posted pwFileUploadData field, but only from a
        /// live-control callback. The loop returns at the first ILiveControl whose IsCallback is
        /// false, and Cancel is called on the same status once for each callback control found
        /// before that point.
        /// </summary>
        public void Cancel()
        {
            // With no page or an empty control tree there is nothing to search.
            if (Page == null || Page.Controls.Count == 0)
            {
                return;
            }

            ArrayList controls = ControlTreeWalker.FindControls(Page, new ArrayList(), true, false, true);

            foreach (Control control in controls)
            {
                if (control is ILiveControl)
                {
                    ILiveControl liveControl = (ILiveControl)control;

                    if (liveControl.IsCallback == false)
                    {
                        return;
                    }

                    object context = Page.Request["pwFileUploadData"];

                    if (context != null)
                    {
                        // The field holds the EncodedString rendered in OnPreRender. ParseCacheKey
                        // turns it into the key for the cached UploadStatus, and a null cache
                        // result is ignored.
                        string decodeString = UploadStatus.ParseCacheKey((string)context);
                        UploadStatus status = UploadStatus.FindInCache(decodeString);
                        
                        if (status != null)
                        {
                            status.Cancel();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Kept in view state so that callback requests, which skip BuildEncodedString in
        /// OnPreRender, still render the value built on an earlier request.
        /// </summary>
        internal string EncodedString
        {
            get
            {
                object o = ViewState["EncodedString"];
                if (o != null)
                {
                    return (string)o;
                }

                return "";
            }

            set
            {
                ViewState["EncodedString"] = value ;
            }
        }

        /// <summary>
        /// Takes a snapshot of seven upload settings as one string. It is called from OnPreRender,
        /// so settings changed later in the same request are missing from that response's hidden
        /// field.
        /// </summary>
        internal void BuildEncodedString()
        {
            EncodedString = UploadStatus.EncodeIdentifier(Extensions, MaxFileSize, MaxRequestSize, SavePath, TempPath, this.FileExistsBehavior, FileRenamePattern);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        /// <summary>
        /// Only these three button types receive the client click handler in OnLoad.
        /// </summary>
        private bool AcceptableControl(Control c)
        {
            return ((c is Button) || (c is LinkButton) || (c is ImageButton));
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Without an HTTP context there is no request to wire, so the page scan is skipped.
            if (Context == null)
            {
                return;
            }

            // One pass over the found controls does three jobs: button wiring, attaching Upload
            // controls, and the single-manager check.
            ArrayList controls = ControlTreeWalker.FindControls(Page, new ArrayList(), true, true, true);

            foreach (Control control in controls)
            {
                // Runs only on the first request and skips live controls. The cast below works
                // because Button, LinkButton and ImageButton all derive from WebControl.
                if (RaiseButtonClick == true && Page.IsPostBack == false && (control is ILiveControl) == false && (control is ILiveWebControl) == false && AcceptableControl(control))
                {
                    WebControl webControl = (WebControl)control;
                    // The '$' separators in UniqueID become ':', so "ctl00$Save" is passed as
                    // "ctl00:Save"; RaisePostBackEvent later forwards targets that contain ':'
                    // after their first character.
                    webControl.Attributes.Add("onclick", "pwPrepEvent('" + webControl.ClientID + "','" + webControl.UniqueID.Replace("$", ":") + "');");
                }

                if (control is Upload)
                {
                    // An Upload already bound to a manager keeps it; only unbound ones are
                    // attached to this instance.
                    if (((Upload)control).Manager == null)
                    {
                        Upload upload = (Upload)control;
                        upload.Manager = this;
                    }
                }

                if (control is UploadManager)
                {
                    // A manager with this instance's ID passes; any other UploadManager found
                    // throws with the DuplicateUploadManager text.
                    if (control.ID != this.ID)
                    {
                        throw new Exception(ResourceText.GetString("DuplicateUploadManager"));
                    }
                }
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Registration under the "pwManager" key happens once per page; a later call sees the
            // key and adds nothing.
            if (Page.IsClientScriptBlockRegistered("pwManager") == false)
            {
                // On a callback (pwCallback equal to "true") the encoded string is not rebuilt,
                // and the copy in view state is rendered instead.
                if (Page.Request["pwCallback"] == null || Page.Request["pwCallback"] != "true")
                {
                    // Generate the state object data
                    BuildEncodedString();
                }

                string output = "";

                // State Object Data
                output += "<input type=\"hidden\" id=\"pwFileUploadData\" name=\"pwFileUploadData\" value=\"" + EncodedString + "\" />";

                // Bogus Event Target
                output += "<input type=\"hidden\" id=\"" + this.ClientID + "\" name=\"\" value=\"\"/>";

                // Source Script
                output += "<script>var uploadManager = new pwUploadManager('" + this.ClientID + "'," + PollingInterval + ",'" + UploadType + "','" + this.UniqueID + "','" + this.FailedFileBehavior.ToString() + "'," + ForceSSL.ToString().ToLower() + ");</script>";

                // Cancel and RaisePostBackEvent read back the hidden field named pwFileUploadData.
                // The second input has an empty name, so it carries the ClientID only as its id
                // and submits no form value.
                Page.RegisterClientScriptBlock("pwManager", output);
            }
        }

        protected override object SaveViewState()
        {
            string fileIDs = "";
            // Joins the IDs with commas, then drops the trailing one: ["a", "b"] gives "a,b," and
            // then "a,b". An empty list stores an empty string.
            foreach (string file in files)
            {
                fileIDs += file + ",";
            }

            if (fileIDs.Length > 0)
            {
                fileIDs = fileIDs.Substring(0, fileIDs.Length - 1);
            }

            ViewState["UploadIDs"] = fileIDs;

            string extensionStr = "";
            // Extensions are joined the same way, so [".jpg", ".png"] is stored as ".jpg,.png".
            foreach (string ext in Extensions)
            {
                extensionStr += ext + ",";
            }
            if (extensionStr.Length > 0)
            {
                extensionStr = extensionStr.Substring(0, extensionStr.Length - 1);
            }
            ViewState["Extensions"] = extensionStr;

            // Called last so that the two entries written above are part of the returned state.
            return base.SaveViewState();
        }

        protected override void LoadViewState(object savedState)
        {
            // Restoring the base state first is what makes the "UploadIDs" and "Extensions"
            // entries readable below.
            base.LoadViewState(savedState);

            object o = ViewState["UploadIDs"];
            if (o != null)
            {
                string fileIDs = (string)o;
                // Blank and whitespace-only pieces are skipped and the rest are trimmed, so " a,
                // ,b" yields "a" and "b". The IDs are appended to whatever the list already holds.
                foreach (string id in fileIDs.Split(','))
                {
                    if (id.Trim() != "")
                    {
                        files.Add(id.Trim());
                    }
                }
            }

            o = ViewState["Extensions"];
            {
                if (o != null)
                {
                    string extensions = (string)o;
                    // Replaces the current list, so values set in markup are not added again on
                    // each postback.
                    this.extensions.Clear();
                    // Uses the same split-and-trim rule as the IDs; an empty saved string leaves
                    // the list empty.
                    foreach (string ext in extensions.Split(','))
                    {
                        if (ext.Trim() != "")
                        {
                            this.extensions.Add(ext.Trim());
                        }
                    }
                }
            }
        }

        #region Controls Management & Events

        /// <summary>
        /// Runs when the posted event target names this control. The upload part does nothing
        /// unless the hidden field resolves to a cached UploadStatus; the button forwarding at the
        /// end runs in either case.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            object context = Page.Request["pwFileUploadData"];

            if (context != null)
            {
                string decodeString = UploadStatus.ParseCacheKey((string)context);
                UploadStatus status = UploadStatus.FindInCache(decodeString);

                if (status != null)
                {
                    // Both values come from the request. The event target selects a branch below
                    // (InternalUploadCancel, InternalProgress, InternalUploadComplete or
                    // InternalUploadGroupComplete); only progress uses the argument.
                    string eventTarget = Page.Request[UploadResources.EventTargetKey];
                    string eventArg = Page.Request[ControlTreeWalker.EventArgsKey];

                    // All work on the status, including the handlers it raises, happens under its
                    // lock. The nested lock in RaiseUploadCompleteEvent is on the same object and
                    // the same thread, which C# lock re-entry allows.
                    lock (status)
                    {
                        ArrayList successfulUploads = new ArrayList();
                        ArrayList submittedUploads = new ArrayList();
                        ArrayList failedUploads = new ArrayList();

                        long bytesComplete = 0;

                        // An explicit cancel request marks the status, and the Cancelled check
                        // below then takes the cancel path.
                        if (eventTarget == "InternalUploadCancel")
                        {
                            status.Cancel();
                        }

                        // A cancelled status raises UploadCancelled and is disposed; no per-file
                        // events are raised for it.
                        if (status.Cancelled)
                        {
                            RaiseUploadCancelled(new EventArgs());
                            status.Dispose();
                        }
                        else
                        {
                            // Group completion starts true only for the group-complete target, and
                            // only when the status has no LastException. A progress failure under
                            // AbortGroup can also set it inside the loop.
                            bool groupComplete = (eventTarget == "InternalUploadGroupComplete");
                            if (status.LastException != null) groupComplete = false;

                            // For each file the switch only sets flags. The actions then run in a
                            // fixed order: progress update, failure notice, completion notice.
                            foreach (UploadStatus.UploadFile fileStatus in status.Files)
                            {
                                PostedFile postedFile = UploadMarkup.ToPostedFile(status, fileStatus);
                                bool sendStatus = false, completeStatus = false, addPostedFile = false, failedFile = false;
                                FileUploadExceptionEventArgs failedArgs = null;

                                switch (eventTarget)
                                {
                                    case "InternalProgress":
                                        // A non-blank argument goes through int.Parse, which
                                        // throws FormatException on non-numeric text. It is
                                        // assigned again for each file, always with the same
                                        // value.
                                        if (eventArg != null && eventArg.Trim() != "")
                                        {
                                            status.ReservedCount = int.Parse(eventArg);
                                        }

                                        sendStatus = true;

                                        // A truncated file, or one with an exception, counts as
                                        // failed and skips the Complete check. Under AbortGroup it
                                        // also ends the whole group after the loop.
                                        if (fileStatus.Truncated == true || fileStatus.Exception != null)
                                        {
                                            failedFile = true;
                                            if (this.FailedFileBehavior == FailedFileBehavior.AbortGroup)
                                            {
                                                groupComplete = true;
                                            }
                                            addPostedFile = true;
                                            break;
                                        }

                                        if (fileStatus.Complete)
                                        {
                                            completeStatus = true;
                                            addPostedFile = true;
                                            break;
                                        }
                                        break;

                                    case "InternalUploadComplete":
                                    case "InternalUploadGroupComplete":
                                        // Bytes from every file are summed, failed ones included:
                                        // files with 300 and 120 bytes uploaded give 420.
                                        bytesComplete += fileStatus.BytesUploaded;

                                        // A file with an exception is not also treated as
                                        // complete, even when Complete is set.
                                        if (fileStatus.Exception != null)
                                        {
                                            failedFile = true;
                                        }
                                        else if (fileStatus.Complete == true) 
                                        {
                                            successfulUploads.Add(postedFile);
                                            sendStatus = true;
                                            completeStatus = true;
                                        }

                                        // On group completion every file gets a progress update,
                                        // not only the completed ones.
                                        if (eventTarget == "InternalUploadGroupComplete" && status.LastException == null)
                                        {
                                            sendStatus = true;
                                            groupComplete = true;
                                        }
                                        break;
                                }

                                if (addPostedFile)
                                {
                                    submittedUploads.Add(fileStatus);
                                }

                                if (sendStatus)
                                {
                                    SendStatusChange(status, fileStatus, postedFile);
                                }

                                // The arguments of each failed file are collected on every pass,
                                // but RaiseFailedEvent notifies handlers only the first time for
                                // each file.
                                if (failedFile)
                                {
                                    failedArgs = RaiseFailedEvent(fileStatus, postedFile);
                                    failedUploads.Add(failedArgs);
                                }

                                if (completeStatus)
                                {
                                    RaiseCompleteEvent(status, fileStatus, postedFile);
                                }
                            }

                            // Rechecked after the loop because handlers run inside it could cancel
                            // the status.
                            if (status.Cancelled == false)
                            {
                                if (groupComplete)
                                {
                                    status.Complete = true;
                                    // When any file failed, TotalBytes replaces the summed count:
                                    // in the 300 + 120 example with TotalBytes 500, 500 is
                                    // reported.
                                    if (failedUploads.Count > 0)
                                    {
                                        bytesComplete = status.TotalBytes;
                                    }
                                    RaiseUploadCompleteEvent(successfulUploads, failedUploads, status, (int)bytesComplete);
                                }
                            }
                        }
                    }
                }
            }

            // so server controls like link buttons, image buttons, etc work
            if (RaiseButtonClick)
            {
                // Button forwarding: the request's event target names the clicked control, and a
                // missing value becomes empty before the FindControl lookup.
                string eventTarget = Page.Request[UploadResources.NETTargetKey];
                Control eventControl = null;

                if (eventTarget == null) 
                {
                    eventTarget = "";
                }

                eventControl = Page.FindControl(eventTarget);

                // The manager never forwards to itself. LinkButton and ImageButton always qualify;
                // other controls qualify only when the target has ':' after its first character,
                // as in "ctl00:Save", the form that OnLoad writes.
                if (eventControl != null && eventTarget != this.UniqueID)
                {
                    if ((eventControl is LinkButton) || (eventControl is ImageButton) || eventTarget.IndexOf(":") > 0)
                    {
                        ((IPostBackEventHandler)eventControl).RaisePostBackEvent(null);
                    }
                }
            }
        }

        /// <summary>
        /// Raises the UploadProgress event with the current status of the upload and of the given file.
        /// </summary>
        /// <param name="status">The current upload status.</param>
        /// <param name="attributes">The file attributes that were queued on the server.</param>
        /// <param name="file">The file that was uploaded.</param>
        private void SendStatusChange (UploadStatus status, UploadStatus.UploadFile attributes, PostedFile file)
        {
            // Nothing is raised when ReadBufferedData returns null or an empty array for this
            // file.
            byte[] buffer = status.ReadBufferedData(attributes);

            if (buffer != null && buffer.Length > 0)
            {
                // Combines status-wide figures (counts, times, totals, overall speed) with this
                // file's speed, name, ID, size, uploaded bytes and control ID; the long totals are
                // cast to int.
                UploadProgressEventArgs e = new UploadProgressEventArgs(
                    status.ReservedCount, 
                    status.CompletedFileCount, 
                    status.TimeElapsed,
                    status.TimeRemaining,
                    (int) status.TotalBytes,
                    (int) status.TotalBytesUploaded,
                    buffer,
                    status.BytesPerSecond,
                    attributes.BytesPerSecond,
                    file.FileName, 
                    file.UniqueID, 
                    file.FileSize,
                    file.BytesUploaded,
                    file.ControlID);

                RaiseUploadProgressEvent(e);
            }
        }

        private void SendStatusChange (UploadStatus status, UploadStatus.UploadFile attributes)
        {
            PostedFile file = UploadMarkup.ToPostedFile(status, attributes);

            SendStatusChange(status, attributes, file);
        }

        private void RaiseCompleteEvent (UploadStatus status, UploadStatus.UploadFile attributes, PostedFile file)
        {
            FileUploadEventArgs e = new FileUploadEventArgs(file);
            // The arguments are built on every call, but handlers and panels are notified once per
            // file because CompleteEventRaised is set before notifying; later polls for an already
            // finished file do nothing here.
            if (attributes.CompleteEventRaised == false)
            {
                attributes.CompleteEventRaised = true;
                NotifyFileComplete(e, status.CompletedFileCount, status.FailedFileCount);
            }
        }

        private FileUploadExceptionEventArgs RaiseFailedEvent(UploadStatus.UploadFile attributes, PostedFile file)
        {
            // Always returns the arguments, so callers can collect them even when
            // FailedEventRaised shows the file was already reported.
            FileUploadExceptionEventArgs e = new FileUploadExceptionEventArgs(new UploadException(file, attributes.Exception));

            if (attributes.FailedEventRaised == false)
            {
                attributes.FailedEventRaised = true;
                NotifyFileFailed(e);
            }

            return e;
        }

        /// <summary>
        /// Raises the UploadComplete event.
        /// </summary>
        /// <param name="files">An array of <see cref="PostedFile" />.</param>
        /// <param name="failedUploads">The arguments of the files that failed.</param>
        /// <param name="status">The upload status.</param>
        /// <param name="bytesCompleted">The number of bytes completed.</param>
        private void RaiseUploadCompleteEvent (ArrayList files, ArrayList failedUploads, UploadStatus status, int bytesCompleted)
        {
            // isStopped makes group completion fire once: the first caller sets it under the lock,
            // and later calls skip the whole block.
            if (status != null && !status.isStopped)
            {
                lock (status)
                {
                    status.isStopped = true;

                    // The list is rebuilt from status.Files, keeping files that are Complete and
                    // not Truncated, so it holds every finished file in the status, not only those
                    // counted as successful in the current request.
                    files = new ArrayList();
                    foreach (UploadStatus.UploadFile attributes in status.Files)
                    {
                        if (attributes.Complete == true && attributes.Truncated == false)
                        {
                            files.Add(UploadMarkup.ToPostedFile(status, attributes));
                        }
                    }

                    UploadCompleteEventArgs e = new UploadCompleteEventArgs(files, failedUploads, status.BytesPerSecond, bytesCompleted, status.TimeElapsed, (int)status.TotalBytesUploaded);

                    RaiseUploadCompleteEvent(e);

                    // The status is disposed inside the lock, after all UploadComplete handlers
                    // have run.
                    status.Dispose();
                }
            }
        }

        #endregion

        /// <summary>
        /// Raised when any file in the upload queue fails to save on the server.
        /// </summary>
        [BriderixDescription("Desc_FileUploadFailed"),Category("Action")]
        public event FileUploadExceptionEventHandler FileUploadFailed 
        {
            add
            {
                Events.AddHandler(EventFileUploadFailed, value);
            }
            remove
            {
                Events.RemoveHandler(EventFileUploadFailed, value);
            }
        }

        [BriderixDescription("Desc_FileUploadComplete"),Category("Action")]
        public event FileUploadEventHandler FileUploadComplete
        {
            add
            {
                Events.AddHandler(EventFileUploadComplete, value);
            }
            remove
            {
                Events.RemoveHandler(EventFileUploadComplete, value);
            }
        }

        /// <summary>
        /// Raises the FileUploadFailed event.
        /// </summary>
        /// <param name="e">The arguments for this event.</param>
        protected internal void NotifyFileFailed(FileUploadExceptionEventArgs e)
        {
            // Server handlers run before any panel script is written.
            FileUploadExceptionEventHandler handler = (FileUploadExceptionEventHandler)Events[EventFileUploadFailed];

            if (handler != null)
            {
                handler(this, e);
            }

            // Only ProgressPanels that are in a callback are updated: hidden ones are shown, the
            // failed text is applied, and a call such as pwReportFileFailed('Upload1_Upload'); is
            // queued for a ControlClientID of "Upload1".
            ArrayList liveControls = ControlTreeWalker.FindControls(Page, new ArrayList(), true, false, true);

            foreach (Control ctrlControl in liveControls)
            {
                if (ctrlControl is ProgressPanel)
                {
                    ProgressPanel progressPanel = (ProgressPanel)ctrlControl;

                    if (progressPanel.IsCallback == true)
                    {
                        if (progressPanel.Visible == false)
                        {
                            progressPanel.Show();
                        }

                        // HasStatusText being true leaves the status text unchanged.
                        if (progressPanel.HasStatusText == false)
                        {
                            progressPanel.StatusText = progressPanel.StatusTextFailed;
                        }
                        progressPanel.BufferedScript.Write("pwReportFileFailed('" + HttpUtility.JavaScriptStringEncode(e.FailedUpload.FailedFile.ControlClientID) + "_Upload');");
                    }
                }
            }
        }

        /// <summary>
        /// Raises the FileUploadComplete event.
        /// </summary>
        /// <param name="e">The arguments for this event.</param>
        /// <param name="completedFiles">The number of files completed so far.</param>
        /// <param name="failedFiles">The number of files failed so far.</param>
        protected internal void NotifyFileComplete (FileUploadEventArgs e, int completedFiles, int failedFiles)
        {
            FileUploadEventHandler handler = (FileUploadEventHandler)Events[EventFileUploadComplete];

            if (handler != null)
            {
                handler(this, e);
            }

            // Each panel in a callback gets the file set to 100 percent plus the running counts;
            // two completed files and one failed file give pwReportFileComplete(2, 1);.
            ArrayList liveControls = ControlTreeWalker.FindControls(Page, new ArrayList(), true, false, true);

            foreach (Control ctrlControl in liveControls)
            {
                if (ctrlControl is ProgressPanel)
                {
                    ProgressPanel progressPanel = (ProgressPanel)ctrlControl;
                    if (progressPanel.IsCallback == true)
                    {
                        if (progressPanel.Visible == false)
                        {
                            progressPanel.Show();
                        }
                        // The file name is encoded to keep the script string literal intact.
                        progressPanel.BufferedScript.Write("pwUpdateFileProgress('" + progressPanel.ClientID + "', '" + e.PostedFile.UniqueID + "', '" + HttpUtility.JavaScriptStringEncode(e.PostedFile.FileName) + "',100);");
                        progressPanel.BufferedScript.Write("pwReportFileComplete(" + completedFiles + ", " + failedFiles + ");");
                    }
                }
            }
        }

        /// <summary>
        /// Raised on each iteration of the upload cycle with information
        /// about the current status.
        /// </summary>
        [BriderixDescription("Desc_UploadProgress"), Category("Action")]
        public event UploadProgressEventHandler UploadProgress
        {
            add
            {
                Events.AddHandler(EventUploadProgress, value);
            }
            remove
            {
                Events.RemoveHandler(EventUploadProgress, value);
            }
        }

        /// <summary>
        /// Raises the UploadProgress event.
        /// </summary>
        /// <param name="e">The arguments for this event.</param>
        private void RaiseUploadProgressEvent (UploadProgressEventArgs e)
        {
            UploadProgressEventHandler handler = (UploadProgressEventHandler) Events[EventUploadProgress];

            if (handler != null)
            {
                handler(this, e);
            }
            
            // Panels in a callback get the overall figures first, then this file's percentage.
            ArrayList liveControls =  ControlTreeWalker.FindControls(Page, new ArrayList(), true, false, true);

            foreach (Control ctrlControl in liveControls)
            {
                if (ctrlControl is ProgressPanel)
                {
                    ProgressPanel progressPanel = (ProgressPanel)ctrlControl;

                    if (progressPanel.IsCallback == true)
                    {
                        if (progressPanel.Visible == false)
                        {
                            progressPanel.Show();
                        }
                        
                        progressPanel.UpdateProgress(e.AverageTransferSpeed, e.BytesTransferred, e.ElapsedTime, e.EstimatedRemainingTime);

                        // The percentage is 0 when the estimated size is zero or unknown, 100 once
                        // uploaded bytes reach the estimate, and otherwise rounded: 512 of 2048
                        // bytes gives 25.
                        int fileProgress = 0;
                        if (e.EstimatedFileSize > 0) 
                        {
                            if (e.FileBytesUploaded >= e.EstimatedFileSize)
                            {
                                fileProgress = 100;
                            }
                            else
                            {
                                fileProgress = (int) Math.Round((float) e.FileBytesUploaded / (float) e.EstimatedFileSize * 100);
                            }
                        }

                        progressPanel.UpdateFileProgress(e.UniqueID, e.FileName, fileProgress);
                    }
                }
            }
        }

        /// <summary>
        /// Raised when the upload process has successfully completed.
        /// </summary>
        [BriderixDescription("Desc_UploadComplete"), Category("Action")]
        public event UploadCompleteEventHandler UploadComplete
        {
            add
            {
                Events.AddHandler(EventUploadComplete, value);
            }
            remove
            {
                Events.RemoveHandler(EventUploadComplete, value);
            }
        }

        /// <summary>
        /// Raises the UploadComplete event.
        /// </summary>
        /// <param name="e">The arguments for this event.</param>
        private void RaiseUploadCompleteEvent (UploadCompleteEventArgs e)
        {
            // Unlike the other raise methods, this one updates the panels before the
            // UploadComplete handlers run.
            ArrayList liveControls = ControlTreeWalker.FindControls(Page, new ArrayList(), true, false, true);
            ILiveControl firstLiveControl = null;

            foreach (Control ctrlControl in liveControls)
            {
                if (ctrlControl is ProgressPanel)
                {
                    ProgressPanel progressPanel = (ProgressPanel) ctrlControl;

                    if (progressPanel.IsCallback == true)
                    {
                        if (firstLiveControl == null)
                        {
                            firstLiveControl = progressPanel;
                        }

                        if (progressPanel.Visible == false)
                        {
                            progressPanel.Show();
                        }

                        progressPanel.UpdateProgress(e.AverageTransferSpeed, e.BytesTransferred, e.ElapsedTime, TimeSpan.Zero);

                        // The complete text is applied only when no file failed and the panel has
                        // no status text of its own.
                        if (progressPanel.HasStatusText == false && e.FailedUploads.Length == 0)
                        {
                            progressPanel.StatusText = progressPanel.StatusTextComplete;
                        }

                        // AutoCloseOnComplete hides the panel right after its final update.
                        if (progressPanel.CloseBehavior == CloseBehavior.AutoCloseOnComplete)
                        {
                            progressPanel.Hide();
                        }
                    }

                    // This loop sits outside the IsCallback check, so every ProgressPanel, in a
                    // callback or not, gets each finished file set to 100.
                    foreach (PostedFile postedFile in e.Files)
                    {
                        progressPanel.UpdateFileProgress(postedFile.UniqueID, postedFile.FileName, 100);
                    }

                    // The completion script goes only to the first panel that is in a callback,
                    // once, on that panel's pass.
                    if (firstLiveControl == progressPanel)
                    {
                        firstLiveControl.BufferedScript.Write("pwProgressSetComplete();");
                    }
                }
            }

            UploadCompleteEventHandler handler = (UploadCompleteEventHandler) Events[EventUploadComplete];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raised when an upload is cancelled.
        /// </summary>
        [BriderixDescription("Desc_UploadCancelled"), Category("Action")]
        public event EventHandler UploadCancelled
        {
            add
            {
                Events.AddHandler(EventUploadCancelled, value);
            }
            remove
            {
                Events.RemoveHandler(EventUploadCancelled, value);
            }
        }

        /// <summary>
        /// Raises the UploadCancelled event.
        /// </summary>
        /// <param name="e">The arguments for this event.</param>
        private void RaiseUploadCancelled(EventArgs e)
        {
            // Handlers run first. Then each panel in a callback shows the cancelled text unless it
            // has its own, and queues pwProgressSetCancelled with its ClientID.
            EventHandler handler = (EventHandler) Events[EventUploadCancelled];

            if (handler != null)
            {
                handler(this, e);
            }

            ArrayList liveControls = ControlTreeWalker.FindControls(Page, new ArrayList(), true, false, true);

            foreach (Control ctrlControl in liveControls)
            {
                if (ctrlControl is ProgressPanel)
                {
                    ProgressPanel progressPanel = (ProgressPanel)ctrlControl;

                    if (progressPanel.IsCallback == true)
                    {
                        if (progressPanel.Visible == false)
                        {
                            progressPanel.Show();
                        }

                        if (progressPanel.HasStatusText == false)
                        {
                            progressPanel.StatusText = progressPanel.StatusTextCancelled;
                        }

                        progressPanel.BufferedScript.Write("pwProgressSetCancelled('" + progressPanel.ClientID + "');");
                    }
                }
            }
        }
    }
}

namespace Designers
{
    using System;
    using System.CodeDom;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;
    using System.Globalization;
    using System.IO;
    using System.Security.Cryptography;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.Design;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Xml.Serialization;
    using System.Web.Configuration;

    /// <summary>
    /// Shows a placeholder in the designer with the localized UploadManager_DesignTimeHtml text
    /// instead of rendering the control.
    /// </summary>
    internal class UploadManagerDesigner : ControlDesigner
    {
        public override string GetDesignTimeHtml()
        {
            return CreatePlaceHolderDesignTimeHtml(ResourceText.GetString("UploadManager_DesignTimeHtml"));
        }
    }

    /// <summary>
    /// Lets the designer edit Extensions as one comma-separated string and write it back in that
    /// form.
    /// </summary>
    internal class StringArrayConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Null becomes an empty array, which the Extensions setter turns into an empty list.
            if (value == null)
            {
                return new string[0];
            }

            if (value is string)
            {
                // Splits on commas and trims each piece: " .jpg, .png" gives [".jpg", ".png"]. An
                // empty string gives one empty entry, not an empty array.
                string[] strings = ((string) value).Split(',');
                for (int i = 0; i < strings.Length; i++)
                {
                    strings[i] = strings[i].Trim();
                }
                return strings;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
            {
                return string.Empty;
            }

            if (value is string[])
            {
                string[] strings = (string[])value;
                // Joins with a bare comma, so [".jpg", ".png"] becomes ".jpg,.png", a form
                // ConvertFrom accepts back.
                return string.Join(",", strings);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Offers the IDs of UploadManager components in the designer container as a drop-down; because
    /// the list is not exclusive, typed text is still accepted.
    /// </summary>
    internal class UploadManagerIdConverter : StringConverter
    {
        private object[] GetComponentNames(IContainer container)
        {
            ComponentCollection cc = container.Components;

            ArrayList strarr = new ArrayList();
            foreach (IComponent component in cc)
            {
                if (component is Briderix.PowerWEB.FileUpload.UploadManager)
                {
                    Briderix.PowerWEB.FileUpload.UploadManager um = (Briderix.PowerWEB.FileUpload.UploadManager)component;
                    // Managers without an ID are left out, and the remaining IDs are sorted with
                    // the default comparer.
                    if (um.ID != null && um.ID.Length != 0)
                    {
                        strarr.Add(string.Copy(um.ID));
                    }
                }
            }
            strarr.Sort(Comparer.Default);
            return strarr.ToArray();
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (context != null && context.Container != null)
            {
                object[] componentNames = GetComponentNames(context.Container);
                if (componentNames != null)
                {
                    return new StandardValuesCollection(componentNames);
                }
            }

            // Without a context or container, no list is offered.
            return null;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }

    internal class DesignerCache
    {
        internal static Hashtable designerValues;

        internal static Hashtable designerKeys;
    }
}

namespace Briderix.PowerWEB.FileUpload
{
    using System;
    using System.IO;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    /// <summary>
    /// Exposes methods and properties of a control that is live, meaning that it will automatically update specific aspects
    /// of itself as soon as a value in the control is changed.
    /// </summary>
    public interface ILiveControl
    {
        CallbackType CallbackType { get; set; }
        BrowserType BrowserType { get; set; }

        /// <summary>
        /// Script written here is held for the client, and the manager writes progress calls into
        /// it.
        /// </summary>
        StringWriter BufferedScript { get; }
        bool Debug { get; set; }
        bool IsLive { get; set; }
        /// <summary>
        /// The manager updates panels only when this is true, meaning the current request is a
        /// callback.
        /// </summary>
        bool IsCallback { get; set; }
        object Tag { get; set; }

        bool DynamicValidation {get; set;}        

        object GetViewState();
        
        string GetScriptObjectReference();
        string GetScriptStyleReference();
        string GetScript();

        // Fully redraw the server-side generated content
        void Refresh();
    }

    /// <summary>
    /// Exposes methods and properties of a control that inherits <see cref="WebControl" /> and supports user
    /// interaction events like mouse and keyboard.
    /// </summary>
    internal interface ILiveWebControl
    {
        Unit Left { get; set; }
        Unit Top { get; set; }

        event EventHandler GotFocus;
        event EventHandler LostFocus;
        event LocationEventHandler LocationClick;
        event LocationEventHandler ContextMenuChanged;
        event LocationEventHandler DoubleClick;
        event LocationEventHandler HelpRequested;
        event KeyEventHandler KeyDown;
        event KeyEventHandler KeyPress;
        event KeyEventHandler KeyUp;
        event LocationEventHandler MouseDown;
        event LocationEventHandler MouseEnter;
        event LocationEventHandler MouseLeave;
        event LocationEventHandler MouseUp;
    }

    /// <summary>
    /// This exposes a method that is used to support callbacks.  This method MUST be
    /// implemented if you decide to inherit this interface.
    /// </summary>
    internal interface ILiveCallbackHandler
    {
        bool Blocking { get; set; }     
        bool EnableCallback { get; set; }
        string WaitElementID { get; set; }
        string WaitMessage { get; set; }

        ErrorBehavior ErrorBehavior { get; set; }
        string ErrorMessage { get; set; }

        bool UpdateAll { get; set; }
    }
}

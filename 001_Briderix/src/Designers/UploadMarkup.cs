/*
 * Builds the markup and script for a file upload control that runs inside an iframe, and serves
 * that iframe page. RenderUploadPage first checks the raw URL with ValidateRawUrl. It then reads
 * the control settings from the request and passes them to BuildUploadPageHtml. That method writes
 * an HTML page with a hidden postback form, a file input or button, and, for the Flash and Html5
 * types, the plugin markup from BuildFlashObjectHtml. BuildIFrameSource produces the query string
 * that carries these settings to that page, and BuildUploadScript emits the parent-page statement
 * that creates the client upload object. The To…Id helpers add fixed suffixes so that ids written
 * into the markup match the ids the generated script looks up.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using Briderix.PowerWEB.FileUpload;

namespace Designers
{
    /// <summary>
    /// miscellaneous file upload control functions for building the upload markup
    /// </summary>
	internal class UploadMarkup
	{
		#region Ua support

        /// <summary>
        /// Depth-first search of the control tree below parentControl that checks each child before
        /// descending into it and returns the first UploadManager it meets. A found manager's own
        /// children are not searched, and null comes back when the subtree holds none.
        /// </summary>
        internal static UploadManager FindUploadManager(Control parentControl)
        {
            foreach (Control c in parentControl.Controls)
            {
                UploadManager foundManager = null;
                if (c is UploadManager)
                {
                    return (UploadManager)c;
                }
                else
                {
                    // Recurses into a child that is not a manager. A non-null result ends the
                    // whole search at once, so later siblings are never visited.
                    foundManager = FindUploadManager(c);
                    if (foundManager != null)
                    {
                        return foundManager;
                    }
                }
            }
            return null;
        }

		/// <summary>
		/// takes the plugin name and appends the appropriate suffix for a virtual path key to a resource
		/// </summary>
		/// <param name="pluginName">name of the plugin</param>
		/// <returns>string for resource key</returns>
		internal static string ToUploadId(string pluginName)
		{
			// The same suffix builds the element id in the iframe page and the getElementById and
			// pwGetUpload lookups in its script, so it must stay identical in every place. For
			// example, "Upload1" gives "Upload1_Upload".
			return pluginName + "_Upload";
		}

        /// <summary>
        /// Id of the visible button element; initUpload reads its clientWidth and clientHeight to
        /// size the iframe when the frame has no size yet.
        /// </summary>
        internal static string ToButtonId(string pluginName)
        {
            return pluginName + "_Button";
        }
        /// <summary>
        /// Id of the disabled text box written when showTextBox is true; initUpload finds it by
        /// this id and hands it to the parent as upload.textbox.
        /// </summary>
        internal static string ToTextBoxId(string pluginName)
        {
            return pluginName + "_TextBox";
        }

		/// <summary>
		/// takes the plugin name and appends the appropriate suffix for a virtual path key to Flash media
		/// </summary>
		/// <param name="pluginName">name of the plugin</param>
		/// <returns>string for flash object key</returns>
		internal static string ToFlashId(string pluginName)
		{
			// Also used as the window property name through which the iframe script reaches the
			// plugin element, so BuildFlashObjectHtml and pwBindFlash both depend on this value.
			return pluginName + "_Flash";
		}

		/// <summary>
		/// takes the plugin name and appends the appropriate suffix for a virtual path key to an iframe
		/// </summary>
		/// <param name="pluginName">name of the plugin</param>
		/// <returns>string for iframe object key</returns>
		internal static string ToIFrameId(string pluginName)
		{
			return pluginName + "_IFrame";
		}

        /// <summary>
        /// Emits one JavaScript statement that declares a variable named by ToUploadId and
        /// constructs a pwUpload from a script-level uploadManager. Booleans go through
        /// ToString().ToLower(), so True becomes the literal true, and maxBytes is written as a
        /// bare number. The double quotes in viewState become &amp;quot; so that a quote in it
        /// cannot end the surrounding JavaScript string early.
        /// </summary>
        internal static string BuildUploadScript(
            string uploadID,
            bool isConnected,
            bool bPostUploadSettings,
            bool bIsOFD,
            string filterDesc,
            bool autoPostBack,
            string filterExt,
            int maxBytes,
            string viewState)
        {
            return
                 "var " + ToUploadId(uploadID) + " = new pwUpload(uploadManager,\"" + uploadID +"\",\"" + ToUploadId(uploadID) +
                 "\"," + isConnected.ToString().ToLower() + "," + bPostUploadSettings.ToString().ToLower() + "," + bIsOFD.ToString().ToLower() + 
                 ",\"" + filterDesc + "\"," + autoPostBack.ToString().ToLower() + ",\"" + filterExt + 
                 "\"," + maxBytes + ",\"" + viewState.Replace("\"","&quot;") + "\");\r\n";
        }

        /// <summary>
		/// writes the upload iframe page built from the values of the request
		/// </summary>
		/// <param name="context">context of the current request</param>
		internal static void RenderUploadPage(HttpContext context)
		{
            // ValidateRawUrl returns an empty string when the decoded URL holds a script marker or
            // '<'. In that case only a placeholder page is written, and nothing else from the
            // request is read.
            if (UploadMarkup.ValidateRawUrl(context, context.Request.RawUrl) == "")
            {
                context.Response.Write("<html><body><!-- invalid request --></body></html>");
                return;
            }

            // HttpRequest's indexer searches the query string, form, cookies and server variables,
            // and gives null when the key is absent. The query string lookup ignores case, so the
            // toolTip key below also matches the tooltip key sent by BuildIFrameSource.
            object uploadID = context.Request["uploadid"];
            object managerID = context.Request["managerid"];
            object postbackUrl = context.Request["postbackurl"];
            object text = context.Request["text"];
            object buttonImageUrl = context.Request["buttonimageurl"];
            object buttonStyle = context.Request["buttonstyle"];
            object textBoxStyle = context.Request["textboxstyle"];
            object filterDesc = context.Request["filterdescription"];
            object filterExt = context.Request["filterextension"];
            object encodedString = context.Request["encodedstring"];
            object autopostback = context.Request["autopostback"];
            object showTextBox = context.Request["showtextbox"];
            object buttonType = context.Request["buttontype"];
            object uploadType = context.Request["uploadtype"];
            object pageKey = context.Request["pagekey"];
            object viewstate = context.Request["viewstate"];
            object inputLeft = context.Request["inputleft"];
            object tooltip = context.Request["toolTip"];

            // Missing text values become empty strings, so the later Trim, HtmlAttributeEncode and
            // concatenation steps always get a non-null string.
            string uploadid = uploadID == null? "" : (string)uploadID;
            string managerid = managerID == null ? "" : (string)managerID;
            string postbackurl = postbackUrl == null ? "" : (string)postbackUrl;
            string t = text == null ? "" : (string)text;
            string buttonimageurl = buttonImageUrl == null ? "" : (string)buttonImageUrl;
            string buttonstyle = buttonStyle == null ? "" : (string)buttonStyle;
            string textboxstyle = textBoxStyle == null ? "" : (string)textBoxStyle;
            string filterdescription = filterDesc == null ? "" : (string)filterDesc;
            string filterextension = filterExt == null ? "" : (string)filterExt;

            // int.Parse throws a FormatException for a non-numeric inputleft, and bool.Parse below
            // accepts only true or false in any letter case. Malformed values therefore end the
            // request with an exception rather than falling back to the defaults.
            int inputLeftValue = inputLeft == null ? 0 : int.Parse((string)inputLeft);
            
            // URL-decoding here turns any '+' in the encoded string into a space;
            // BuildFlashObjectHtml turns those spaces back into '+' before putting the value in
            // the movie URL.
            string encodedstring = context.Server.UrlDecode(encodedString == null ? "" : (string)encodedString);

            // Defaults when a value is absent: autopostback is false and showtextbox is true.
            bool autoPostBack = autopostback == null ? false : bool.Parse((string)autopostback);
            bool showTextbox = showTextBox == null ? true : bool.Parse((string)showTextBox);

            // Enum.Parse with ignoreCase true turns, for example, "imagebutton" into
            // ButtonType.ImageButton, and it throws ArgumentException for an unknown name. Absent
            // values default to PushButton and IFrame.
            ButtonType bType = buttonType == null ? ButtonType.PushButton : (ButtonType)System.Enum.Parse(typeof(ButtonType), (string)buttonType, true);
            UploadType uType = uploadType == null ? UploadType.IFrame : (UploadType)System.Enum.Parse(typeof(UploadType), (string)uploadType, true);
            
            string pagekey = pageKey == null ? "" : (string)pageKey;
            string viewState = viewstate == null ? "" : (string)viewstate;
            string tip = tooltip == null ? "" : (string)tooltip;
            context.Response.ContentType = "text/html";

            // The IE test is a substring match on the upper-cased browser name, so any name
            // containing the letters IE counts. isIE later decides which plugin element carries
            // the id.
            string sBrowser = context.Request.Browser.Browser.ToUpper();
            bool isIE = sBrowser.IndexOf("INTERNET EXPLORER") >= 0 || sBrowser.IndexOf("IE") >= 0;

			// uploadid is passed as both the name and the id argument of BuildUploadPageHtml.
			context.Response.Write 
                (
                BuildUploadPageHtml( postbackurl, uploadid, uploadid, managerid, t, buttonimageurl
                , buttonstyle, textboxstyle, filterdescription, filterextension, encodedstring
                , autoPostBack, showTextbox, bType, uType
                , tip, inputLeftValue, pagekey, viewState, isIE
                )
            );
		}

        /// <summary>
        /// Builds the iframe source by appending the control settings as query parameters to the
        /// resource string for pwiframe.html; the keys match the ones RenderUploadPage reads. The
        /// encodedstring part closes and reopens a single-quoted JavaScript string around a
        /// pwGetEncodedString call, so the result works only inside a single-quoted script literal,
        /// and that value is computed in the browser. Only postbackUrl, text, tooltip and the two
        /// styles are URL-encoded. bType is written by enum name, such as ImageButton, which
        /// Enum.Parse reads back.
        /// </summary>
        internal static string BuildIFrameSource(
            string postbackUrl, 
            string encodedString,
            string uploadId, 
            string managerId, 
            string text, 
            string buttonImageUrl, 
            string buttonStyle, 
            string textBoxStyle, 
            string filterDesc, 
            string filterExt,  
            string extra,
            bool autoPostBack, 
            int inputLeft,
            bool showTextBox,
            ButtonType bType,
            string tooltip
            )
        {
            string ucIFrameHTMLPage = 
                UploadResources.GetString( "pwiframe.html", null );
            return ucIFrameHTMLPage
                + "&postbackUrl=" + HttpContext.Current.Server.UrlEncode(postbackUrl)
                + "&uploadid=" + uploadId 
                + "&managerid=" + managerId
                + "&text=" + HttpContext.Current.Server.UrlEncode(text) 
                + "&tooltip=" + HttpContext.Current.Server.UrlEncode(tooltip) 
                + "&buttonimageurl=" + buttonImageUrl 
                + "&buttonstyle=" + HttpContext.Current.Server.UrlEncode(buttonStyle) 
                + "&textboxstyle=" + HttpContext.Current.Server.UrlEncode(textBoxStyle) 
                + "&filterdescription=" + filterDesc 
                + "&filterextension=" + filterExt 
                + "&encodedstring=' + pwGetEncodedString('" + encodedString + "','" + uploadId + "') + '"
                + "&autopostback=" + autoPostBack.ToString().ToLower()
                + "&inputleft=" + inputLeft.ToString()
                + "&showtextbox=" + showTextBox.ToString().ToLower()
                + "&buttontype=" + bType + "&NoCache=true"; 
        }

        /// <summary>
        /// Produces the whole iframe document: a script block, a style block, and a multipart form
        /// posting to postbackUrl. The form holds the hidden postback fields, the file input or
        /// button, an optional text box and, for Flash and Html5, the plugin object. The small wp
        /// functions forward plugin callbacks to the same-named functions of the parent window. The
        /// page ends by calling initUpload, which sizes the iframe and hands its elements to the
        /// parent's upload object.
        /// </summary>
        internal static string BuildUploadPageHtml(
            string postbackUrl, 
            string uploadName,
            string uploadId, 
            string managerID, 
            string text, 
            string buttonImageUrl, 
            string buttonStyle, 
            string textBoxStyle, 
            string filterDesc, 
            string filterExt,  
            string encodedString,
            bool autoPostBack, 
            bool showTextBox,
            ButtonType bType,
            UploadType uType,
            string tip,
            int inputLeftValue,
            string pageKey,
            string viewState,
            bool isIE 
            )
        {
            // JavaScriptStringEncode makes the id usable inside the single-quoted script strings
            // below. The HTML attributes instead use the raw uploadId passed through
            // HtmlAttributeEncode.
            string scriptId = HttpUtility.JavaScriptStringEncode(uploadId);
            // Each mouse move calls pwSetFilupPos, which keeps the invisible file input under the
            // cursor with left = posX - input width + frame width + 25 and top fixed at -10px. For
            // example, posX 40, width 200 and frame width 100 give -35px. initUpload sizes the
            // frame only when its width or height is 0: width is button plus text box plus 15
            // where document.all exists, otherwise 10, and height is button plus 7. So an 80x22
            // button with a 120 text box gives 210 by 29. formSubmitted starts as the opposite of
            // upload.enabled, and both pwDoSubmitForm and onsubmit allow a single submit.
            string form = 
                "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\"><html>\n" +      
                "<head>\n" + 
                "<script>\n"     + 
                "var formSubmitted = false; \n" + 
                "var curX = 0; var curY = 0; \n" + 
                "document.onmousemove = pwMouseCap; \n" +                 
                "function getPosition(e) { \n" + 
                "    e = e || window.event; \n" + 
                "    var cursor = {x:0, y:0}; \n" + 
                "    if (e.pageX || e.pageY) { \n" + 
                "        cursor.x = e.pageX; \n" + 
                "        cursor.y = e.pageY; \n" + 
                "    } \n" + 
                "    else { \n" + 
                "        cursor.x = e.clientX + (document.documentElement.scrollLeft || document.body.scrollLeft) - document.documentElement.clientLeft; \n" + 
                "        cursor.y = e.clientY + (document.documentElement.scrollTop || document.body.scrollTop) - document.documentElement.clientTop; \n" + 
                "    } \n" + 
                "    return cursor; \n" + 
                "} \n" + 
                "function pwMouseCap(e){ \n" + 
                "    var cur = getPosition(e); \n" + 
                "	 pwSetFilupPos(cur.x, cur.y); \n" +                             
                " } \n" +  
                "function pwSetFilupPos(posX, posY){ \n" + 
                "    var objFile = document.getElementById('" + ToUploadId(scriptId) + "'); \n" + 
                "    if (!objFile) return; \n" + 
                "    var wid = objFile.offsetWidth; \n" + 
                "    if (!wid) return; \n" + 
                "    objFile.style.position = 'absolute'; \n" + 
                "    objFile.style.top = '-10px'; \n" + 
                "    objFile.style.left = (posX - wid + parseInt(window.frameElement.width) +25) + 'px'; \n" + 
                "} \n"     + 
                "function pwDoSubmitForm() { \n" + 
                "	if (!formSubmitted){ \n" + 
                "		formSubmitted=true; document.forms[0].submit(); \n" + 
                "	} \n"     + 
                "}\n" + 
				"var upload;\n" +
                "function initUpload(){ \n" +
				"	var btn = document.getElementById('" + ToButtonId(scriptId) + "'); \n" +
				"	var textbox = document.getElementById('" + ToTextBoxId(scriptId) + "'); \n" +
				"	var horzPadding = 0; \n" +
				"	var vertPadding = 0; \n" +
				"	var showTextBox = " + showTextBox.ToString().ToLower() + "; \n" +
				"	if(document.all){ \n" + 							
				"		horzPadding = 15; \n" + 						
				"	}else{\n" + 
				"       horzPadding = 10; \n" + 			
				"   }\n" + 
				"	vertPadding = 7;\n" +
				"	var btnWidth = 0; \n" +
				"	var btnHeight = 0; \n" +
				"	var textboxWidth = 0; \n" +
				"	if(btn != null){btnWidth = btn.clientWidth;btnHeight = btn.clientHeight;} \n" +										
				"	if(textbox != null)textboxWidth = textbox.clientWidth; \n" + 
				"	if(window.frameElement.width == 0) \n" +
				"   	window.frameElement.width = btnWidth + textboxWidth + horzPadding; \n" +  
				"	if(window.frameElement.height == 0) \n" +
				"   	window.frameElement.height = btnHeight + vertPadding; \n" +
				"   upload = window.parent.pwGetUpload('" + ToUploadId(scriptId) + "'); \n" +
				"   upload.pwDoSubmitForm = pwDoSubmitForm; \n" +
				"   formSubmitted = !upload.enabled; \n" +
				"   upload.textbox = textbox; \n" +
				"   upload.uploadCtl = document.getElementById('" + ToUploadId(scriptId) + "'); \n" +
				"   upload.button = btn; \n" +
				"   upload.childForm = document.forms[0]; \n" +
				"   if(document.all) \n" +
				"   	upload.dataField = document.getElementById('pwFileUploadData'); \n" +
				"   else{ \n" +
				"    for(var i=0;i<upload.childForm.elements.length;i++){ \n" +
				"     var pwFormEl = upload.childForm.elements[i]; \n" +
				"     if(pwFormEl.name == 'pwFileUploadData') \n" +
				"    	upload.dataField = pwFormEl; \n" +
				"    } \n" +
				"   } \n" +
				"pwSetFilupPos(0,0); \n" +
				"} \n" +
				"var wp = window.parent; \n" +
				"function pwBindFlash(uploadID){if(wp){wp.pwBindFlash(uploadID, window['" + scriptId + "_Flash']);}} \n" +
				"function pwFlashDebug(debugMsg){ if(wp){alert(debugMsg);}} \n" +
				"function pwIsUploadEnabled(uploadID){ if(wp) return wp.pwIsUploadEnabled(uploadID);} \n" +
                "function pwToggleUploadControls(buttonState){ if(wp) return wp.pwToggleUploadControls(buttonState);} \n" +
				"function pwOnDialogSelect(uploadID, selectedFilename){ if(wp){wp.pwOnDialogSelect(uploadID, selectedFilename);}} \n" +
				"function pwOnDialogCancel(uploadID){ if(wp){wp.pwOnDialogCancel(uploadID);}} \n" +
				"function pwUploadCleanup(uploadID,msg,pwReset){ if(wp){wp.pwUploadCleanup(uploadID,msg,pwReset);}} \n" +
				"function pwUploadComplete(uploadID){ if(wp){wp.pwUploadComplete(uploadID);}} \n" +
                "function pwReportFileCount(uploadID, count){ if(wp){wp.pwReportFileCount(uploadID, count);}} \n" +
                "function pwStartManagerProgress(){ if(wp){wp.pwStartManagerProgress();}} \n" +
				"function dialogSelect(obj){ if(wp){wp.pwOnDialogSelect('" + ToUploadId(scriptId) + "',obj.value);}} \n" +
				"function handleClick() {if (formSubmitted || !upload.enabled || upload.suppressed || upload.manager.isPolling) return false; else return true;} \n" +
				"</script> \n" +
                "<style> \n" +
                "	.trans, .trans2 {z-index: 999;opacity: 0.0;filter: alpha(opacity=0);cursor:hand;font-size:200px;height:2880px;} \n" +
                "	.btn{z-index:0;} \n" +  
                "	.pwOverlay{position:absolute;top:0;left:0;width:2880px;height:2880px;z-index:999;} \n" +
                "</style> \n" +
				"</head> \n" +
                "<body onpaste=\"return false;\" onclick='return handleClick();' style=\"background:none transparent;margin:0 0 0 0;padding:0 0 0 0;display:inline;\" oncontextmenu=\"return false;\" onkeypress=\"return false;\" onkeyup=\"return false;\" > \n" +
                "<form id=\"Form1\" method=\"post\" style=\"margin:0 0 0 0;padding:0 0 0 0;\" action=\"" + HttpUtility.HtmlAttributeEncode(postbackUrl) + "\" enctype=\"multipart/form-data\" onsubmit='if (formSubmitted != null && formSubmitted == true) return false;formSubmitted = true;'> \n" + 
                "<div style=\"width:2880px;height:2880px;position:relative;\"> \n";

			// The hidden fields carry the page key, the view state, the manager id under
			// NETTargetKey, the fixed value InternalUploadComplete under EventTargetKey, the
			// encoded upload data, an empty field named by the manager id, and the upload id under
			// EventSrcKey. Each value is HtmlAttributeEncoded so that a quote in it stays inside
			// the value attribute.
			string uploadLayerDIV =
				"<div style=\"position:absolute;top:0;left:0;width:2880px;height:2880px;z-index:10;\"> \n" +
					"<input type=\"hidden\" id=\"" + UploadResources.PageKey + "\" name=\"" + UploadResources.PageKey + "\" value=\"" + 
					HttpUtility.HtmlAttributeEncode(pageKey) + "\" /> \n" +
					"<input type=\"hidden\" id=\"__VIEWSTATE\" name=\"__VIEWSTATE\" value=\"" + HttpUtility.HtmlAttributeEncode(viewState) + "\" /> \n" +
					"<input type=\"hidden\" id=\"" + UploadResources.NETTargetKey + "\" name=\"" + UploadResources.NETTargetKey + "\" value=\"" + HttpUtility.HtmlAttributeEncode(managerID) + "\" /> \n" +
					"<input type=\"hidden\" id=\"" + UploadResources.EventTargetKey + "\" name=\"" + UploadResources.EventTargetKey +"\" value=\"InternalUploadComplete\" /> \n" +
					"<input type=\"hidden\" id=\"pwFileUploadData\" name=\"pwFileUploadData\" value=\"" + 
                    HttpUtility.HtmlAttributeEncode(encodedString) + "\" /> <input type=\"hidden\" id=\"" + HttpUtility.HtmlAttributeEncode(managerID) + "\" name=\"" + HttpUtility.HtmlAttributeEncode(managerID) + "\" value=\"\" /> \n" +
					"<input type=\"hidden\" id=\"" + UploadResources.EventSrcKey + "\" name=\"" + UploadResources.EventSrcKey + "\" value=\"" + HttpUtility.HtmlAttributeEncode(uploadId) + "\" /> " + 
				"";

			// Only the IFrame type gets a real file input. Its trans class makes it fully
			// transparent and very large, and it sits at z-index 999 above the button's 0, so a
			// click on the visible button lands on the file input. Its change event reports the
			// chosen name to the parent through dialogSelect.
			if(uType == UploadType.IFrame){
				uploadLayerDIV += @"<input onkeypress=""return false;"" class=""trans"" onkeyup=""return false;"" type=""file"" size=""1"" name=""" + HttpUtility.HtmlAttributeEncode(ToUploadId(uploadId)) + @""" id=""" + HttpUtility.HtmlAttributeEncode(ToUploadId(uploadId)) 
					+ @"""  onchange=""dialogSelect(this);"" onclick='return handleClick();' title=""" + HttpUtility.HtmlAttributeEncode(tip.Trim()) + @""" />";
			}
			
			// The text box is disabled and ignores key events; initUpload hands it to the parent.
			if(showTextBox){
				uploadLayerDIV += "<input onkeypress=\"return false;\" onkeyup=\"return false;\" type=\"text\" id=\"" + HttpUtility.HtmlAttributeEncode(ToTextBoxId(uploadId)) + "\" value=\"\" disabled=\"true\" style=\"" + HttpUtility.HtmlAttributeEncode(textBoxStyle) + "\" />";
			}
			// Flash has its own button markup: the image alt is written only when text is not
			// blank, and the link uses an empty href. Every other type, Html5 included, takes the
			// else branch, which always writes an alt and uses href "#".
			if(uType == UploadType.Flash)
			{
				if(bType == ButtonType.ImageButton)
				{
					string alt = text.Trim() != "" ? "alt=\"" + HttpUtility.HtmlAttributeEncode(text) + "\""  : "";
					uploadLayerDIV += "<img class=\"btn\" " + alt + " id=\"" + HttpUtility.HtmlAttributeEncode(ToButtonId(uploadId)) + "\" src=\"" + HttpUtility.HtmlAttributeEncode(buttonImageUrl) + "\" style=\"" + HttpUtility.HtmlAttributeEncode(buttonStyle) + "\" title=\"" + HttpUtility.HtmlAttributeEncode(tip.Trim()) + "\" />";
				}
				else if (bType == ButtonType.HyperLink)
				{
					uploadLayerDIV += "<a href=\"\" class=\"btn\" id=\"" + HttpUtility.HtmlAttributeEncode(ToButtonId(uploadId)) + "\" style=\"" + HttpUtility.HtmlAttributeEncode(buttonStyle) + "\" title=\"" + HttpUtility.HtmlAttributeEncode(tip.Trim()) + "\">" + HttpUtility.HtmlEncode(text) + "</a>";
				}
				else
				{
				    uploadLayerDIV += "<input class=\"btn\" id=\"" + HttpUtility.HtmlAttributeEncode(ToButtonId(uploadId)) + "\" type=\"button\" value=\"" + HttpUtility.HtmlAttributeEncode(text) + "\" style=\"" + HttpUtility.HtmlAttributeEncode(buttonStyle) + "\" title=\"" + HttpUtility.HtmlAttributeEncode(tip.Trim()) + "\" />";
				}
			}
			else
			{
				if(bType == ButtonType.ImageButton)
				{
					uploadLayerDIV += "<img class=\"btn\" alt=\"" + HttpUtility.HtmlAttributeEncode(text) + "\" id=\"" + HttpUtility.HtmlAttributeEncode(ToButtonId(uploadId)) + "\" src=\"" + HttpUtility.HtmlAttributeEncode(buttonImageUrl) + "\" style=\"" + HttpUtility.HtmlAttributeEncode(buttonStyle) + "\" title=\"" + HttpUtility.HtmlAttributeEncode(tip.Trim()) + "\" />";
				}
				else if(bType == ButtonType.HyperLink)
				{
					uploadLayerDIV += "<a href=\"#\" class=\"btn\" id=\"" + HttpUtility.HtmlAttributeEncode(ToButtonId(uploadId)) + "\" style=\"" + HttpUtility.HtmlAttributeEncode(buttonStyle) + "\" title=\"" + HttpUtility.HtmlAttributeEncode(tip.Trim()) + "\">" + HttpUtility.HtmlEncode(text) + "</a>";
				}
				else
				{
					uploadLayerDIV += "<input class=\"btn\" id=\"" + HttpUtility.HtmlAttributeEncode(ToButtonId(uploadId)) + "\" type=\"button\" value=\"" + HttpUtility.HtmlAttributeEncode(text) + "\" style=\"" + HttpUtility.HtmlAttributeEncode(buttonStyle) + "\" title=\"" + HttpUtility.HtmlAttributeEncode(tip.Trim()) + "\" />";
				}
			}
			uploadLayerDIV += "</div>\n";
            form +=  uploadLayerDIV;

			// Html5 gets the plugin object as well as Flash. isOfd is passed as false, so the
			// wrapper here is the pwOverlay layer that covers the frame.
			if(uType == UploadType.Flash || uType == UploadType.Html5)
			{
				string strFile = 
							UploadMarkup.BuildFlashObjectHtml
							( postbackUrl
							, uploadId
							, managerID
							, filterDesc
							, filterExt
                            , autoPostBack
							, false
                            , pageKey
                            , viewState
							, encodedString 
							, isIE
                            , tip
                            );
				form += strFile;
			}

		    // Closes the 2880px positioning div opened at the end of the form header.
		    form += "</div>\n";

            // initUpload looks elements up by id and through the form, so it has to run after all
            // of them exist; placing the call at the end of the form ensures that.
            form +=
                "<script>initUpload();</script>\n";
        
		    form += "</form>\n";
		    form += "</body>\n";
		    form += "</html>";

            return form;
        }


        /// <summary>
        /// Builds a wrapper div with an object/embed pair for the pwUploadDlg.swf resource, plus
        /// two inline scripts. The first script creates window[&lt;id&gt;_Flash] as an empty
        /// object, and the second overwrites it with the plugin element, which pwBindFlash in the
        /// iframe script passes to the parent. Settings reach the movie as query parameters on its
        /// URL.
        /// </summary>
        internal static string BuildFlashObjectHtml(
            string postbackUrl, 
            string uploadId, 
            string managerID, 
            string filterDesc, 
            string filterExt,  
            bool autoPostBack, 
            bool isOfd,
            string pageKey,
            string viewState,
            string encodedString,
            bool isIE,
            string tooltip
            )
        {
            string mediaPath = "pwUploadDlg.swf";
            string lngFileName = "1";
            
            string path = UploadResources.GetString( mediaPath, null );
            // A '?' after the first character means the resource path already has a query string,
            // so the next parameter joins with '&'. A path with no '?', or with '?' at position 0,
            // gets '?'.
            if (path.IndexOf("?") > 0)
            {
                path += "&";
            }
            else
            {
                path += "?";
            }
            // A fresh GUID without dashes makes each rendered movie URL different.
            path += "rnd=" + Guid.NewGuid().ToString().Replace("-", "");

            path += "&lng=" + lngFileName;
			path += "&uploadID=" + ToUploadId(uploadId);
            path += "&filterDesc=" + filterDesc;
            path += "&filterExt=" + filterExt;
			path += "&autoPostback=" + autoPostBack.ToString().ToLower();
			path += "&isOFD=" + isOfd.ToString().ToLower();

            string argString = "";
            // Spaces are turned back into '+', restoring the '+' characters that the UrlDecode in
            // RenderUploadPage turned into spaces.
            argString += "pwFileUploadData=" + encodedString.Replace(" ", "+");

            // The postback URL becomes the movie's upload target. Its query part is fully
            // URL-encoded so that its '&' and '=' do not split the movie's own query, then an
            // encoded '&' is added for the data argument. For example, "up load.aspx?a=1&b=2"
            // gives "up%20load.aspx?a%3d1%26b%3d2%26". Without a '?', or with '?' first, only
            // spaces are encoded and a '?' is appended.
            int qpos = postbackUrl.IndexOf("?");
            if (qpos > 0)
            {
                string queryString = 
                    postbackUrl.Length - 1 == qpos ? "" : postbackUrl.Substring(qpos + 1, postbackUrl.Length - qpos - 1);
                queryString = System.Web.HttpUtility.UrlEncode(queryString);
                postbackUrl = postbackUrl.Substring(0, qpos).Replace(" ", "%20") + "?" + queryString;
                postbackUrl += System.Web.HttpUtility.UrlEncode("&");
            }
            else
            {
                postbackUrl = postbackUrl.Replace(" ", "%20") + "?";
            }

			// argString is encoded once more, so "pwFileUploadData=ab" becomes
			// "pwFileUploadData%3dab" after the target URL.
			path		+= "&uploadUrl=" + postbackUrl + System.Web.HttpUtility.UrlEncode(argString); 
            string flashVPMediaKey = ToFlashId(uploadId);
            string scriptKey = HttpUtility.JavaScriptStringEncode(flashVPMediaKey);
			string protocol = System.Web.HttpContext.Current.Request.Url.Scheme;
            string objectSrcHTML = 
                "<script language='javascript'>window['" + scriptKey + "'] = new Object();</script>";
			string namePart = "name=\"" + HttpUtility.HtmlAttributeEncode(flashVPMediaKey) + "\"";
			string pluginNamePart = "id=\"" + HttpUtility.HtmlAttributeEncode(flashVPMediaKey) + "\"";
			string scriptObject = "document.getElementById('" + scriptKey + "')";

			// The wrapper normally uses the pwOverlay class. For an OFD movie it is a zero-size
			// absolute box, or display:none on IE.
			string wrapClass = "class=\"pwOverlay\"";
			
			if(isOfd){
				wrapClass = "style=\"position:absolute;top:0;left:0;width:0;height:0;\"";
				if(isIE){
					wrapClass = "style=\"display:none;\"";
				}
			}

			// On IE the object carries the id, the embed carries the name, and the script reaches
			// the element through the form collection. Elsewhere the embed carries the id and
			// getElementById finds it.
			if(isIE){
				string tmp = namePart;
				namePart = pluginNamePart;
				pluginNamePart = tmp;
				scriptObject = "document.forms[0]['" + scriptKey + "']";
			}
            // Object and embed both get a 2880 by 2880 size, transparent wmode and sameDomain
            // script access. The path is HtmlAttributeEncoded because it holds '&' separators, and
            // the codebase and pluginspage URLs use the current request's scheme.
            return
				"<div " + wrapClass + " >" + objectSrcHTML + "<object " + namePart + 
					" classid=\"clsid:d27cdb6e-ae6d-11cf-96b8-444553540000\" codebase=\"" + protocol + 
					"://fpdownload.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=8,0,0,0\" " +
                    "width=\"2880\" height=\"2880\" align=\"l\" title=\"" + HttpUtility.HtmlAttributeEncode(tooltip) + "\">" +
					"<param name=\"allowScriptAccess\" value=\"sameDomain\" />" +
                    "<param name=\"swliveconnect\" value=\"true\">" +
                    "<param name=\"movie\" value=\"" + HttpUtility.HtmlAttributeEncode(path) + "\" />" +
					"<param name=\"salign\" value=\"tl\" />" +
					"<param name=\"menu\" value=\"false\" />" +
					"<param name=\"scale\" value=\"exactfit\" />" +
					"<param name=\"wmode\" value=\"transparent\" />" +
					"<param name=\"quality\" value=\"high\" />" +
						"<embed " + wrapClass + " " + pluginNamePart + " src=\"" + HttpUtility.HtmlAttributeEncode(path) + "\" quality=\"high\" align=\"middle\" allowScriptAccess=\"sameDomain\" " +
						"type=\"application/x-shockwave-flash\" swliveconnect=\"true\" pluginspage=\"" + protocol + "://www.macromedia.com/go/getflashplayer\" " +
						"width=\"2880\" height=\"2880\" wmode=\"transparent\" " +
						"title=\"" + HttpUtility.HtmlAttributeEncode(tooltip) + "\" /></object><script language='javascript'>window['" + scriptKey + 
                    "'] = " + scriptObject + ";</script></div>";
        }

        /// <summary>
        /// Copies one file entry of an UploadStatus into a PostedFile, converting its size and
        /// uploaded byte count with (int) casts.
        /// </summary>
        internal static PostedFile ToPostedFile (UploadStatus status, UploadStatus.UploadFile fileStatus)
        {
            return new PostedFile(
                fileStatus.FileName,
                fileStatus.SavedFullName,
                fileStatus.TempFullName,
                fileStatus.Id,
                (int) fileStatus.FileSize,
                (int) fileStatus.BytesUploaded,
                fileStatus.ControlID,
                fileStatus.ControlClientID
                );
        }
        /// <summary>
        /// Returns param unchanged when it passes, or an empty string when it fails, which
        /// RenderUploadPage treats as rejection. The check runs on a decoded, lower-cased copy with
        /// whitespace and NUL removed. For example, "%3Cb%3E" fails on '&lt;', and "Java Script:"
        /// fails because the space is stripped before the match.
        /// </summary>
        internal static string ValidateRawUrl(HttpContext context, string param)
        {
            //decode
            string res = context.Server.UrlDecode(param).ToLower();

            //remove all white spaces and breaks
            res = res.Replace(" ", "");
            res = res.Replace("\t", "");
            res = res.Replace("\r", "");
            res = res.Replace("\n", "");
            res = res.Replace("\0", "");
            // The C# literal here is the two-character text backslash-zero, not a NUL character;
            // real NULs are removed by the previous Replace.
            res = res.Replace("\\0", "");
            if (res.IndexOf("javascript:") >= 0 || res.IndexOf("<") >= 0
                    || res.IndexOf("<script") >= 0 || res.IndexOf("</script") >= 0)
            {
                return "";
            }

             // The original, undecoded value is returned, not the stripped copy used for the
             // check.
             return param;
        }
        #endregion
   }

}

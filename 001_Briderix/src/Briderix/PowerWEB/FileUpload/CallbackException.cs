using System;

namespace Briderix.PowerWEB.FileUpload
{
	/// <summary>
	///  Exception class for uploading manager callbacks.  Thrown when an exception occurs in a callback 
	/// code segment.
	/// </summary>
	public class CallbackException : Exception
    {
        /// <summary>
		/// default constructor
		/// </summary>
		/// <param name="ex">exception that is thrown</param>
		public CallbackException(Exception ex) 
			: base("Exception thrown in callback. Use InnerException property to evaluate the original exception.", ex) {}             
    }
}

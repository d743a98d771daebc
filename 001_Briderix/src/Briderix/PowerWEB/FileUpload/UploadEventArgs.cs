using System;
using System.Collections;
using System.IO;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel.Design;

namespace Briderix.PowerWEB.FileUpload
{
	/// <summary>
	/// Class encapsulation for one or more uploaded file.
	/// </summary>
	public class FileUploadEventArgs : EventArgs
	{
		/// <summary>
		/// The file is held by reference; handlers see the same PostedFile instance that was passed
		/// in.
		/// </summary>
		private PostedFile _objPostedFile = null;

		/// <summary>
		/// Class ctor. Build off of the posted files object.
		/// </summary>
		/// <param name="postedFile">Object contains information about one file.</param>
		public FileUploadEventArgs(PostedFile postedFile)
		{
			_objPostedFile = postedFile;
		}

		/// <summary>
		/// Read access to single uploaded file.
		/// </summary>
		public PostedFile PostedFile
		{
			get
			{
				return _objPostedFile;
			}
		}
	}

	/// <summary>
	/// Class encapsulation for an upload that threw an exception.
	/// </summary>
	public class FileUploadExceptionEventArgs : EventArgs
	{
		private UploadException _objUploadException = null;

		/// <summary>
		/// Class ctor. Build off of the posted files object
		/// with an exception.
		/// </summary>
		/// <param name="failedUpload">Object contains information about one file and exception thrown.</param>
		public FileUploadExceptionEventArgs(UploadException failedUpload)
		{
			// The exception keeps the file it failed on, so handlers reach both through this one
			// object.
			_objUploadException = failedUpload;
		}

		/// <summary>
		/// Read access to single uploaded file containing
		/// an exception.
		/// </summary>
		public UploadException FailedUpload
		{
			get
			{
				return _objUploadException;
			}
		}
	}

	/// <summary>
	/// Class encapsulation for an upload that has completed.
	/// </summary>
	public class UploadCompleteEventArgs : EventArgs
	{
		private UploadException[] _objFailedUploads = null;
		private PostedFile[] _objFiles = null;
		private double _dblAverageTransferSpeed = 0;
		private int _intRequestSize = 0;
		private TimeSpan _tsElapsedTime = TimeSpan.Zero;
		/// <summary>
		/// Sizes and byte counts are int, so a request above int.MaxValue bytes, about 2 GB, cannot
		/// be represented.
		/// </summary>
		private int _intBytesTransferred = 0;

		/// <summary>
		/// Class ctor.
		/// </summary>
		/// <param name="files">List of files successfully uploaded.</param>
		/// <param name="failedUploads">List of files which did not successfully upload.</param>
		/// <param name="averageTransferSpeed">The average bps (bits per second) from beginning to end of upload.</param>
		/// <param name="requestSize">The total size in bytes of the file upload.</param>
		/// <param name="elapsedTime">The total time that elapsed from beginning to end of the upload.</param>
		/// <param name="bytesTransferred">The total number of bytes that were actually transferred.</param>
		public UploadCompleteEventArgs(ArrayList files, ArrayList failedUploads, double averageTransferSpeed, int requestSize, TimeSpan elapsedTime, int bytesTransferred)
		{
			// Create arrays to hold the number of file contained in the arraylists
			_objFiles = new PostedFile[files.Count];
			// Both lists must be non-null; an empty list gives an empty array, never null. The
			// arrays are filled once here and never resized.
			_objFailedUploads = new UploadException[failedUploads.Count];

			// The figures are stored as given. Nothing checks that BytesTransferred stays within
			// RequestSize or that the speed matches bytes over time.
			_dblAverageTransferSpeed = averageTransferSpeed;
			_intBytesTransferred = bytesTransferred;
			_intRequestSize = requestSize;
			_tsElapsedTime = elapsedTime;

			// Populate the arrays;
			for (int i=0; i<files.Count; i++)
			{
				// Every item in files must be a PostedFile, or the cast throws
				// InvalidCastException.
				_objFiles[i] = (PostedFile ) files[i];
			}

			for (int i=0; i<failedUploads.Count; i++)
			{
				// failedUploads holds FileUploadExceptionEventArgs items, not UploadException
				// items. Each is unwrapped here, and any other item type makes the cast throw.
				_objFailedUploads[i] = ((FileUploadExceptionEventArgs ) failedUploads[i]).FailedUpload;
			}
		}

		/// <summary>
		/// Return the ElapsedTime the entire upload took.
		/// </summary>
		public TimeSpan ElapsedTime
		{
			get
			{
				return _tsElapsedTime;
			}
		}

		/// <summary>
		/// Return the size in bytes of the upload.
		/// </summary>
		public int RequestSize
		{
			get
			{
				return _intRequestSize;
			}
		}

		/// <summary>
		/// Return the bytes successfully transferred that
		/// uploaded successfully.
		/// </summary>
		public int BytesTransferred
		{
			get
			{
				return _intBytesTransferred;
			}
		}

		/// <summary>
		/// Return the list of failed uploads. This is a list of
		/// files contained in the upload request that were
		/// unsuccessful.
		/// </summary>
		public UploadException[] FailedUploads
		{
			get
			{
				// The internal array is returned directly, so a handler that changes an element
				// changes it for every later reader.
				return _objFailedUploads;
			}
		}

		/// <summary>
		/// Returns the files that were successfully uploaded.
		/// </summary>
		public PostedFile[] Files
		{
			get
			{
				return _objFiles;
			}
		}

		/// <summary>
		/// Returns the bits per second rate of the 
		/// upload mechanism. In otherwords, the 
		/// averaged performance it took for the control
		/// to upload all files.
		/// </summary>
		public double AverageTransferSpeed
		{
			// Bits per second, not bytes. Moving 1,000 bytes in 2 seconds gives 4,000.
			get
			{
				return _dblAverageTransferSpeed;
			}
		}
	}

	/// <summary>
	/// Call back event containing information about the
	/// progress of the upload. This class is delegated 
	/// to the progress event and as such is repeatedly
	/// outputted during the upload.
	/// </summary>
	public class UploadProgressEventArgs : EventArgs
	{
		private int _intFilesInRequest = 0;
		private int _intFilesTransferred = 0;
		private TimeSpan _tsElapsedTime = TimeSpan.Zero;
		private TimeSpan _tsEstimatedRemainingTime = TimeSpan.Zero;
		private int _intRequestSize = 0;
		private int _intBytesTransferred = 0;
		/// <summary>
		/// The identifier array is kept by reference and returned as is by Data; it is not copied.
		/// </summary>
		private byte[] _byteIdentifier = null;
		private double _dblAvgTransferSpeed = 0;
		private double _dblCurrentTransferSpeed = 0;
		private string _strFileName = null;
		private string _strFileUniqueID = null;
		private int _intFileSize = 0;
		private int _intFileBytesUploaded = 0;
		
		/// <summary>
		/// The empty default never survives construction, because the constructor always assigns
		/// controlID, even if it is null.
		/// </summary>
		private string _strControlID = "";

		/// <summary>
		/// Class ctor. Build the class using progress event
		/// values so an event can be properly fired to the user.
		/// </summary>
		/// <param name="filesInRequest">How many files are in the multipart mime upload request.</param>
		/// <param name="filesTransferred">How many files in the request have finished uploading.</param>
		/// <param name="elapsedTime">How much time has elapsed during the upload.</param>
		/// <param name="estimatedRemainingTime">The estimated amount of time left to complete the upload.</param>
		/// <param name="requestSize">The total size of the upload in bytes.</param>
		/// <param name="bytesTransferred">The number of bytes uploaded thus far.</param>
		/// <param name="data">Byte identifier.</param>
		/// <param name="averageTransferSpeed">The bits transferred per second from begin time to present time.</param>
		/// <param name="currentTransferSpeed">The bits transferred per second between progress events.</param>
		/// <param name="fileName">Current file being uploaded.</param>
		/// <param name="uniqueID">Provides a unique identifier for the current upload.</param>
		/// <param name="fileSize">Estimated size of the current file.</param>
		/// <param name="fileBytesUploaded">The bytes uploaded for the current file.</param>
		/// <param name="controlID">The id of the upload control.</param>
		public UploadProgressEventArgs(int filesInRequest, int filesTransferred, TimeSpan elapsedTime, TimeSpan estimatedRemainingTime, int requestSize, int bytesTransferred, byte[] data, double averageTransferSpeed, double currentTransferSpeed, string fileName, string uniqueID, int fileSize, int fileBytesUploaded,string controlID)
		{
			_intFilesInRequest = filesInRequest;
			_intFilesTransferred = filesTransferred;
			_tsElapsedTime = elapsedTime;
			_tsEstimatedRemainingTime = estimatedRemainingTime;
			_intBytesTransferred = bytesTransferred;
			_intRequestSize = requestSize;
			_byteIdentifier = data;
			_dblAvgTransferSpeed = averageTransferSpeed;
			_dblCurrentTransferSpeed = currentTransferSpeed;
			_strFileName = fileName;
   			_strFileUniqueID = uniqueID;
			_intFileSize = fileSize;
			// The per-file figures describe only the file being uploaded now. The request-wide
			// counts are BytesTransferred and RequestSize.
			_intFileBytesUploaded = fileBytesUploaded;
			_strControlID = controlID;
		}

		/// <summary>
		/// Read access to the id of the upload control
		/// </summary>
		public string ControlID
		{
			get
			{
				return _strControlID;
			}
		}

		/// <summary>
		/// Read access to unique file id.
		/// </summary>
		public string UniqueID
		{
			get
			{
				return _strFileUniqueID;
			}
		}

		/// <summary>
		/// Read access to filename.
		/// </summary>
		public string FileName
		{
			get
			{
				return _strFileName;
			}
		}

		/// <summary>
		/// Read access to files in multipart request.
		/// </summary>
		public int FilesInRequest
		{	
			get
			{
				return _intFilesInRequest;
			}
		}
		/// <summary>
		/// Read access to files successfully completed.
		/// </summary>
		public int FilesTransferred
		{	
			get
			{
				return _intFilesTransferred;
			}
		}
		/// <summary>
		/// Read access to elapsed time of upload.
		/// </summary>
		public TimeSpan ElapsedTime
		{	
			get
			{
				return _tsElapsedTime;
			}
		}
		/// <summary>
		/// Read access to ETA to completion of upload.
		/// </summary>
		public TimeSpan EstimatedRemainingTime
		{	
			get
			{
				return _tsEstimatedRemainingTime;
			}
		}
		/// <summary>
		/// Read access to full size of request in bytes.
		/// </summary>
		public int RequestSize
		{	
			get
			{
				return _intRequestSize;
			}
		}
		/// <summary>
		/// Read access to bytes uploaded thus far for
		/// the entire request, not just the single file.
		/// </summary>
		public int BytesTransferred
		{	
			get
			{
				return _intBytesTransferred;
			}
		}
		/// <summary>
		/// Read access to unique id of the upload.
		/// </summary>
		public byte[] Data
		{	
			get
			{
				return _byteIdentifier;
			}
		}
		/// <summary>
		/// Read access to the estimated size of the
		/// current file.
		/// </summary>
		public int EstimatedFileSize
		{	
			get
			{
				// This is an estimate. The exact size is only known after the file has been
				// processed, so it may differ from the final byte count.
				return _intFileSize;
			}
		}

		/// <summary>
		/// Read access to the estimated size of the
		/// current file.
		/// </summary>
		[Obsolete("Because exact file size cannot be determined until after the file has been processed, the property has been renamed EstimatedFileSize.")]
		public int FileSize
		{
			get
			{
				// Returns the same field as EstimatedFileSize; it is kept only so older callers
				// still compile, with a warning.
				return _intFileSize;
			}
		}

		/// <summary>
		/// The bytes uploaded for this particular file
		/// in the request.
		/// </summary>
		public int FileBytesUploaded
		{
			get
			{
				return _intFileBytesUploaded;
			}
		}
		/// <summary>
		/// Read access to BPS of upload.
		/// </summary>
		public double AverageTransferSpeed
		{	
			get
			{
				return _dblAvgTransferSpeed;
			}
		}
		/// <summary>
		/// Read access to BP of period being evealuated.
		/// Ex: 1 sec could be averaged at "10" even if only 
		/// "8" was transferred in the last second, but "12" was
		/// transferred in the previous second, thus averaging 10.
		/// </summary>
		public double CurrentTransferSpeed
		{
			get
			{
				// Measured only between two progress events, so it moves more than
				// AverageTransferSpeed, which covers the whole upload so far.
				return _dblCurrentTransferSpeed;
			}
		}
	}

	/// <summary>
	/// System.Exception wrapper containing the file
	/// that attempted upload when the expcetion was
	/// thrown.
	/// </summary>
	public class UploadException : System.Exception
	{
		private PostedFile _objFailedUpload = null;

		/// <summary>
		/// Class ctor. Build exception but pass in the file that
		/// caused the exception and the pipeline exception.
		/// </summary>
		/// <param name="failedFile">File in the request the exception was thrown against.</param>
		/// <param name="pipelineException">The exception that was thrown against this.</param>
		public UploadException(PostedFile failedFile, Exception pipelineException) : base(pipelineException.Message, pipelineException)
		{
			_objFailedUpload = failedFile;
		}

		/// <summary>
		/// Read access to the file that was being
		/// uploaded when the exception was thrown.
		/// </summary>
		public PostedFile FailedFile
		{
			get
			{
				// May be null if the exception was built without a file; the constructor does not
				// check it.
				return _objFailedUpload;
			}
		}
	}
}

using System;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;
using System.Web;
using System.Web.Caching;
using System.Collections;
using System.Configuration;
using System.Web.UI;
using Briderix.PowerWEB.FileUpload;

namespace Designers
{
	internal class UploadStatus
	{
		#region Public Instance Members
		public string CacheKey;
		public string[] AllowedExtensions;
		public long MaxFileSize;
		public long MaxRequestSize;
		public string SavePath;
		public string TempPath;
		public FileExistsBehavior ExistsBehavior;
		public string RenamePattern;
		public long TotalBytes;
		public long TotalBytesUploaded;
		public int ReservedCount;
		public ArrayList Files;
		public ArrayList CompletedFileIds;
		public ArrayList FailedFileIds;
		public Exception LastException;
		#endregion Public Instance Members

		#region Private Instance Members
		private DateTime m_StartTime;
		private bool m_bCancelled;
		private bool m_bFailed;
		private bool m_bComplete;
		private int m_nCompletedFileCount;
		private int m_nFailedFileCount;
		internal bool isStopped;
		#endregion Private Instance Members

		#region Instance Constructors
		public UploadStatus(string fieldData)
		{
			// set start time
			m_StartTime = System.DateTime.Now;
			// not cancelled by default
			m_bCancelled = false;
			// default file count is 0
			m_nCompletedFileCount = 0;
			// not complete by default
			m_bComplete = false;
			// not failed by default
			m_bFailed = false;
			// default bytes uploaded is 0
			TotalBytes = 0;
			TotalBytesUploaded = 0;
			// process OK - decompose field data and populate manager
			fieldData = fieldData.Replace("\r\n", "");
			fieldData = FixFormData(fieldData);
			string[] parts = fieldData.Split('|');
			Files = new ArrayList();
			CompletedFileIds = new ArrayList();
			FailedFileIds = new ArrayList();
			isStopped = false;
			try
			{
				CacheKey = parts[0];
				// is id same length as guid string?
				if (CacheKey.Length != System.Guid.NewGuid().ToString().Length)
					throw new Exception();
				System.Web.UI.LosFormatter f = new System.Web.UI.LosFormatter(true, CacheKey);
				string s = (string)f.Deserialize(parts[1]);
				string[] nodes = s.Split('|');
				if (nodes[0].Trim() != "")
					AllowedExtensions = nodes[0].Split(',');
				if (AllowedExtensions != null)
				{
					for (int i = 0; i < AllowedExtensions.Length; i++)
					{
						AllowedExtensions[i] = AllowedExtensions[i].Trim().ToLower();
						if (AllowedExtensions[i].StartsWith("."))
							AllowedExtensions[i] = AllowedExtensions[i].Substring(1, AllowedExtensions[i].Length-1);
					}
				}
				MaxFileSize = Int64.Parse(nodes[1]);
				MaxRequestSize = Int64.Parse(nodes[2]);
				SavePath = nodes[3];
				TempPath = nodes[4];
				ExistsBehavior = (FileExistsBehavior)System.Enum.Parse(typeof(FileExistsBehavior), nodes[5], true);
				RenamePattern = nodes[6];
				StoreInCache();
			}
			catch
			{
				throw new MalformedIdentifierException("Malformed PowerWEB File Upload identifier data.");
			}
		}
		#endregion Instance Constructors
		
		#region Properties
		public bool Failed
		{
			get { return m_bFailed; }
		}

		public bool Cancelled
		{
			get { return m_bCancelled; }
		}
		#endregion Properties

		#region Public Instance Methods
		public void Cancel()
		{
			// lock object
			lock (this) 
			{
				try 
				{
					foreach(UploadFile fileInfo in Files)
					{
						((UploadFileHandle)fileInfo).Cancel();
					}
					m_bCancelled = true;
				} 
				catch {}
			}
		}  

		internal UploadFile AddFile()
		{
			UploadFileHandle newHmFile = null;
			// lock object
			lock (this) 
			{
				newHmFile = new UploadFileHandle(TempPath, SavePath, ExistsBehavior, RenamePattern);
				Files.Add(newHmFile);
			}
			return newHmFile;
		}

		internal UploadFile FindFileById(string Id)
		{
			foreach(UploadFile file in this.Files)
			{
				if (file.Id == Id)
					return file;
			}
			return null;  			
		}

		public void WriteSegment(byte[] bytes, int start, long count, UploadFile fileInfo)
		{
			byte[] b = new byte[count];
			Array.Copy(bytes, start, b, 0, (int)count);
			WriteData(b, fileInfo);
		}

		public void WriteData(byte[] bytes, UploadFile fileInfo)
		{
			try
			{
				// just return if failed or cancelled
				if (Failed || Cancelled)
					return;

				if (fileInfo != null)
				{
					// check limits
					if ((MaxRequestSize > 0) && ((TotalBytesUploaded + bytes.Length) > (MaxRequestSize*1024)))
						fileInfo.Exception = new Exception(ResourceText.GetString("MaxRequestSizeExceeded"));
					else if ((MaxFileSize > 0) && ((fileInfo.BytesUploaded + bytes.Length) > (MaxFileSize*1024)))
						fileInfo.Exception = new Exception(ResourceText.GetString("MaxFileSizeExceeded"));
					if (fileInfo.Exception != null)
						throw fileInfo.Exception;
					// lock object 
					lock (fileInfo) 
					{
						// add bytes to file
						fileInfo.WriteBytes(bytes);
						// add to total bytes counter
						TotalBytesUploaded += bytes.Length;
					}
				}
				StoreInCache();
			}
			catch (Exception ex)
			{
				// clean up
				if (fileInfo != null)
					FailFile(fileInfo);
				// mark this manager as failed
				m_bFailed = true;
				// store exception
				LastException = ex;
				// insert this progress object into the cache 
				StoreInCache();
			}
		}

		public byte[] ReadBufferedData(UploadFile fileInfo)
		{
			if (fileInfo != null)
			{
				byte[] bytes = null;
				// lock object 
				lock (fileInfo) 
				{
					// retrieve bytes from fileInfo
					bytes = fileInfo.TakeBufferedBytes();
				}
				StoreInCache();
				return bytes;
			}
			return null;
		}
		public void SetFileSize(UploadFile fileInfo, long count)
		{
			if (fileInfo != null)
			{
				// lock object 
				lock (fileInfo) 
				{
					(fileInfo as UploadFileHandle).SetFinalSize(count);
				}
			}
		}
		
		public void FinishFile(UploadFile fileInfo)
		{
			CloseFileTruncated(fileInfo, false);
		}
		public void CloseFileTruncated(UploadFile fileInfo, bool truncated)
		{
			CloseFile(fileInfo, truncated, false);
		}
		public void CloseFile(UploadFile fileInfo, bool truncated, bool deleteFile)
		{
			try
			{
				if (fileInfo != null)
				{
					// lock object 
					lock (fileInfo) 
					{
						(fileInfo as UploadFileHandle).CloseUpload(truncated, deleteFile);
						CompletedFileIds.Add(fileInfo.Id);
						m_nCompletedFileCount++;
					}
				}
			}
			catch (Exception ex)
			{
				LastException = ex;
			}
		}

		public void FailFile(UploadFile fileInfo)
		{
			CloseFile(fileInfo, true, true);
			if (fileInfo != null)
			{
				// lock object 
				lock (fileInfo) 
				{
					FailedFileIds.Add(fileInfo.Id);
					m_nFailedFileCount++;
				}
			}
		}
		#endregion Public Instance Methods

		#region Public Properties
		public int CompletedFileCount
		{
			get { return m_nCompletedFileCount; }
		}

		public int FailedFileCount
		{
			get { return m_nFailedFileCount; }
		}

		public string EncodedString
		{
			get 
			{
				// encode string
				return EncodeIdentifier(CacheKey, AllowedExtensions, MaxFileSize, MaxRequestSize, SavePath, TempPath, ExistsBehavior, RenamePattern);
			}
		}

		public bool Complete
		{
			get { return this.m_bComplete; }
			set { this.m_bComplete = value; }
		}

		public void RemoveFile(UploadFile fileInfo)
		{
			if (!fileInfo.Complete)
				CloseFileTruncated(fileInfo, true);
			this.Files.Remove(fileInfo);
		}

		/// <summary>
		/// Method to remove all files.
		/// </summary>
		public void Dispose()
		{
			lock (this) 
			{
				UploadFile fileInfo = null;
				while (Files.Count > 0)
				{
					fileInfo = (UploadFile)Files[0];
					this.RemoveFile(fileInfo);
				}
				HttpContext.Current.Cache.Remove(this.CacheKey);
			}
		}

		private void StoreInCache()
		{
			lock(this)
			{
				// Mono's cache fails to insert a NotRemovable item again under its key, so the old entry goes first.
				HttpContext.Current.Cache.Remove(CacheKey);
				HttpContext.Current.Cache.Insert  
					(
					CacheKey, 
					this,
					null, 
					DateTime.MaxValue, 
					UploadCacheTimeout,
					System.Web.Caching.CacheItemPriority.NotRemovable, 
					null
					);
			}			
		}

		public TimeSpan TimeElapsed
		{
			get
			{
				long endTicks = System.DateTime.Now.Ticks;
				long startTicks = m_StartTime.Ticks;
				return new System.TimeSpan(endTicks-startTicks);
			}
		}

		public int BytesPerSecond
		{
			get
			{
				TimeSpan span = this.TimeElapsed;
				if (span == null)
					return 0;
				if (span.TotalSeconds == 0)
					return 0;				
				return Convert.ToInt32(this.TotalBytesUploaded / span.TotalSeconds);
			}
		}
		public TimeSpan TimeRemaining
		{
			get
			{
				long bytesRemaining = TotalBytes - this.TotalBytesUploaded;
				if (bytesRemaining > 0)
				{
					TimeSpan secondsRemaining = TimeSpan.Zero;
					if (this.BytesPerSecond > 0)
						secondsRemaining = new TimeSpan(0, 0, 0, (int)(bytesRemaining / this.BytesPerSecond));
					return secondsRemaining;
				}
				else 
					return new TimeSpan(0);
			}
		}

		private static TimeSpan UploadCacheTimeout
		{
			get
			{
				TimeSpan cacheTimeout = new TimeSpan(0, 0, 10, 0, 0);
				string assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
				string sCacheTimeout = System.Configuration.ConfigurationSettings.AppSettings[assemblyName + ".UploadCacheTimeout"];
				try
				{
					if (sCacheTimeout!=null && sCacheTimeout!="")
					{
						int nCache = Int32.Parse(sCacheTimeout);
						cacheTimeout = new TimeSpan(0, 0, nCache, 0, 0);
					}
				}
				catch {}
				return cacheTimeout;
			}
		}
		#endregion Public Properties

		#region Public Static Methods
		public static void RemoveFromCache(string uploadId)
		{
			HttpContext.Current.Cache.Remove(uploadId);
		}

		public static string CreateEmptyIdentifier()
		{
			return EncodeIdentifier(null, 0, 0, null, null, Briderix.PowerWEB.FileUpload.FileExistsBehavior.Rename, null);
		}

		public static string EncodeIdentifier(string[] allowedExtensions, long maxFileSize, long maxRequestSize, string savePath, string tempPath, FileExistsBehavior fileExistsBehavior, string renamePattern)
		{
			return EncodeIdentifier(Guid.NewGuid().ToString(), allowedExtensions, maxFileSize, maxRequestSize, savePath, tempPath, fileExistsBehavior, renamePattern);
		}

		private static string EncodeIdentifier(string id, string[] allowedExtensions, long maxFileSize, long maxRequestSize, string savePath, string tempPath, FileExistsBehavior fileExistsBehavior, string renamePattern)
		{
			string data = id + "|";
			if (allowedExtensions == null)
				allowedExtensions = new String[]{""};
			string sData = string.Join(",", allowedExtensions) + "|" + maxFileSize.ToString() + "|" + maxRequestSize.ToString() + "|" + savePath + "|" + tempPath + "|" + fileExistsBehavior.ToString() + "|" + renamePattern;
			System.Web.UI.LosFormatter f = new System.Web.UI.LosFormatter(true, id);
			System.IO.StringWriter stringWriter = new System.IO.StringWriter();
			f.Serialize(stringWriter, sData);
			sData = stringWriter.ToString();

			data = data + sData;
			return data;
		}

		public static UploadStatus FindInCache(string Id)
		{
			return 	(UploadStatus)HttpContext.Current.Cache.Get(Id);
		}

		public static string ParseCacheKey(string fieldData)
		{
			string[] parts;
			string result;
			try
			{
				fieldData = FixFormData(fieldData);
				parts = fieldData.Split('|');	
				result = parts[0].Trim();
			}
			catch
			{
				result = null;
			}
			return result;
		}

		private static string FixFormData(string fieldData)
		{
			// replace %20s with actual spaces
			if (fieldData.IndexOf("%20") >= 0)
				fieldData = fieldData.Replace("%20", " ");
			// replace spaces with plus signs
			if (fieldData.IndexOf(" ") >= 0)
				fieldData = fieldData.Replace(" ", "+");
			return fieldData;
		}

		public static void CancelUpload(string Id)
		{
			UploadStatus status = FindInCache(Id);
			if (status != null)
				status.Cancel();

		}  
		#endregion Public Static Methods

		#region UploadFile Class
		/// <summary>
		/// Internal class for representing an uploaded file.
		/// </summary>
		internal class UploadFile
		{
			#region Private Instance Members
			private Stream mStream = null;

			// file variables 
			private BinaryWriter fileWriter = null;
			private string savedFileName = null;
			private string m_Id = null;
			private string fileName = null;
			private string fileExtension = null;
			private long bytesCollected = 0;
			private long m_FileSize = 0;
			private long bytesStreamed = 0;
			private string tempFileName = null;
			private string m_SaveDirectory = null;
			private string m_TempDirectory = null;
			private bool m_Complete = false;
			private bool m_Truncated = false;
			private bool m_Cancelled = false;
			private string m_SavedFilePath = null;
			private string m_TempFullName = null;
			private bool m_CompleteEventRaised = false;
			private bool m_FailedEventRaised = false;
			private FileExistsBehavior m_SaveConflictBehavior = FileExistsBehavior.Rename;
			private string m_RenamePattern = null;
			private string m_baseName = "";
			public string OriginalSourcePath;
			private string m_ControlID;
			private string m_ControlClientID;
			private Exception anException = null;
			#endregion Private Instance Members

			#region Public Properties
			/// <summary>
			/// ID of postback control with which this upload is associated, if any.
			/// </summary>
			public string ControlID
			{
				get { return m_ControlID; }
				set { m_ControlID = value; }
			}
			/// <summary>
			/// Gets client ID of this upload's associated control.
			/// </summary>
			internal string ControlClientID
			{
				get { return m_ControlClientID; }
				set { m_ControlClientID = value; }
			}

			/// <summary>
			/// Flag indicating if "Complete" event was raised, if applicable.
			/// </summary>
			public bool CompleteEventRaised
			{
				get{ return m_CompleteEventRaised;}
				set{ m_CompleteEventRaised = value;}
			}
			/// <summary>
			/// Flag indicating if "Failed" event was raised, if applicable.
			/// </summary>
			public bool FailedEventRaised
			{
				get{ return m_FailedEventRaised;}
				set{ m_FailedEventRaised = value;}
			}

			/// <summary>
			/// If upload failed, the Exception that was encountered can be telling as to the cause.
			/// </summary>
			public Exception Exception
			{
				get { return anException; }
				set 
				{ 
					anException = value; 
					try
					{
						if (fileWriter != null)
							fileWriter.Close();
						if (mStream != null)
							mStream.Close();
					}
					catch{}
				}
			}
			#endregion Public Properties

			private DateTime _startTime = DateTime.MinValue;
			
			#region Instance Constructors
			public UploadFile(string tempPath, string savePath, FileExistsBehavior existsBehavior, string renamePattern)
			{
				savedFileName = null;
				m_Complete = false; 
				m_Cancelled = false; 
				m_Truncated = false; 
				anException = null;
				m_CompleteEventRaised = false;
				m_FailedEventRaised = false;
				bytesStreamed = 0;
				m_FileSize = 0;
				m_Id = System.Guid.NewGuid().ToString();
				tempFileName = m_Id + ".tmp";
				// ensure no ending backslashes or spaces on paths
				savePath = (savePath==null)?"":savePath.Trim();
				tempPath = (tempPath==null)?"":tempPath.Trim();
				// store overwrite behavior
				m_SaveConflictBehavior = existsBehavior;
				this.m_RenamePattern = renamePattern;
				// validate save path
				if (savePath != "")
				{
					if (!savePath.StartsWith(@"\\"))
					{
						// handle mapping for non-UNC paths
						if (!(savePath.Length > 2 && savePath.Substring(1, 2) == @":\"))
						{
							try {savePath=HttpContext.Current.Server.MapPath(savePath);} catch{}
						}
					}
					if (!Directory.Exists(savePath))
					{
						try {Directory.CreateDirectory(savePath);}
						catch{Exception = new ArgumentException(ResourceText.GetString("SavePathNotFound"));}
					}
					if (Exception==null)
					{
						// set save directory var with trailing slash
						this.m_SaveDirectory = (savePath.EndsWith(@"\"))?savePath:savePath + @"\";
					}
				}
				//validate temp path
				if (tempPath != "")
				{
					try {tempPath=HttpContext.Current.Server.MapPath(tempPath);} catch{}
					if (!Directory.Exists(tempPath))
					{
						try {Directory.CreateDirectory(tempPath);}
						catch{Exception = new ArgumentException(ResourceText.GetString("TempPathNotFound"));}
					}
					if (Exception==null)
					{
						// set temp directory var
						this.m_TempDirectory = (tempPath.EndsWith(@"\"))?tempPath:tempPath + @"\";
					}
				}
			}
			#endregion Instance Constructors

			#region File Methods
			public long FileSize
			{
				get { return m_FileSize; }
			}

			protected void SetFileSize(long size)
			{
				m_FileSize = size;
			}

			///<summary>
			/// Internal method to close temp file and close BinaryWriter.
			/// </summary>
			protected void Abort()
			{
				m_Cancelled = true;
				// close binarywriter and filestream on temp file
				try
				{
					if (fileWriter != null)
						fileWriter.Close();
					if (mStream != null)
						mStream.Close();
					if (!this.Complete)
					{
						if (System.IO.File.Exists(this.TempFilePath))
							System.IO.File.Delete(this.TempFilePath);
						if (System.IO.File.Exists(this.SavedFullName))
							System.IO.File.Delete(this.SavedFullName);
					}
				}
				catch (Exception ex)
				{
					this.Exception = ex;
				}
			}
			#endregion File Methods

			#region Public Properties
			public string Id
			{
				get { return m_Id; }
			}

			public bool Cancelled
			{
				get { return m_Cancelled; }
			}

			internal DateTime StartTime
			{
				get { return _startTime; }
			}
			public int BytesPerSecond
			{
				get
				{
					double elapsed = this.TimeElapsed.TotalSeconds;
					try
					{
						if (elapsed <= 0)
							return 0;				
						return ((int)this.BytesUploaded/Convert.ToInt32(elapsed));
					}
					catch
					{
						return 0;
					}
				}
			}

			public TimeSpan TimeElapsed
			{
				get
				{
					return new System.TimeSpan(System.DateTime.Now.Ticks-_startTime.Ticks);
				}
			}
			public long BytesUploaded
			{
				get { return this.bytesCollected; }
			}

			public bool Complete
			{
				get { return m_Complete; }
			}

			public bool Truncated
			{
				get { return this.m_Truncated; }
			}
			/// <summary>
			/// Method to "close" an open file.
			/// </summary>
			protected void CloseFile(bool truncated, bool deleteFile)
			{
				// just get out of here if completed
				if (m_Complete == true)
					return;
				try
				{
					// flip complete flag
					m_Complete = true;
					// mark as file as truncated if not normal complete
					this.m_Truncated = truncated;
					// set final size
					if (!truncated)
						m_FileSize = this.BytesUploaded;
					// close filewriters
					fileWriter.Close();
					if (this.m_SaveDirectory != null)
					{
						if (this.m_TempDirectory == null)
						{
							// only saving save directory; no temp directory is set
							if (deleteFile)
								File.Delete(m_SavedFilePath);
						}
						else
						{
							// saving both save and temp directories 
							m_SavedFilePath = this.SaveFilePath;
							if (deleteFile)
								File.Delete(this.TempFilePath);
							else
								File.Move(this.TempFilePath, m_SavedFilePath);
						}
						mStream = null;
					}
				}
				catch (Exception ex)
				{
					this.Exception = ex;
				}		
			}

			/// <summary>
			/// Returns saved temp filename without temp directory path.
			/// </summary>
			public string TempFullName
			{
				get { return m_TempFullName; }
			}
			/// <summary>
			/// Returns file name without directory path of saved file.
			/// </summary>
			public string SavedFullName
			{
				get { return m_SavedFilePath; }
			}
			public string SourcePath
			{
				get	{return OriginalSourcePath;	}
				set
				{
					try
					{
						if (OriginalSourcePath==null)
						{
							this.OriginalSourcePath=value;
							// parse out filename and path
							this.ParseSourcePath(OriginalSourcePath);
							// get BinaryWriter
							fileWriter = this.CreateBinFileWriter();
						}
					}
					catch(Exception ex)
					{
						this.Exception = ex;
					}
				}
			}

			/// <summary>
			/// Create appropriate file writer objects.
			/// </summary>
			/// <returns></returns>
			private BinaryWriter CreateBinFileWriter()
			{
				try
				{
					if (m_SaveDirectory != null && (this.m_SaveConflictBehavior==FileExistsBehavior.Fail && System.IO.File.Exists(this.SaveFilePath)))
						throw new Exception ("File Exists and cannot be overwritten per UploadManager.FileExistsBehavior!");
					BinaryWriter bw;
					if (this.m_TempDirectory != null)
					{
						this.m_TempFullName = this.TempFilePath;
						// create file writer for temp dir
						mStream = this.CreateFileStream(this.m_TempFullName);
						bw = new BinaryWriter(mStream);
					}
					else if (m_SaveDirectory != null)
					{
						// create file writer for save directory
						if (m_SavedFilePath == null || m_SavedFilePath == "")
						{
							this.savedFileName = this.SaveFilePath;
							m_SavedFilePath = savedFileName;
						}
						mStream = this.CreateFileStream(this.savedFileName);
						bw = new BinaryWriter(mStream);
					}
					else
					{
						mStream = new MemoryStream();
						bw = new BinaryWriter(mStream);
					}
					return bw;
				}
				catch(Exception ex)
				{
					this.Exception = ex;
					return null;
				}
			}

			private FileStream CreateFileStream(string fileFullPath)
			{
				return new FileStream(fileFullPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
			}

			private string TempFilePath
			{
				get
				{
					return this.m_TempDirectory + tempFileName;
				}
			}

			string GetConflictFileName(bool usePattern, int version)
			{
				if (usePattern)
				{
					// no pattern, or one without the sequence number, takes the default pattern
					string pattern = (m_RenamePattern != null && m_RenamePattern.IndexOf("%n%") >= 0) ? m_RenamePattern : "%f%(%n%)%x%";
					string s = pattern.Replace("%f%", m_baseName);
					if (version > 0)
						s = s.Replace("%n%", version.ToString().PadLeft(3, '0'));
					else
						s = s.Replace("%n%", "");			
					if (fileExtension != null && fileExtension != "")
						s = s.Replace("%x%", "." + fileExtension);	
					else
						s = s.Replace("%x%", "");				
					return s;
				}
				else
				{
					return 	m_baseName + ((fileExtension != null && fileExtension != "")?"." + fileExtension:"");
				}
			}

			private string SaveFilePath
			{
				get
				{
					// build incomplete flag to add to path (if necessary)
					string incompleteFlag = (this.Truncated)?".incomplete":"";
					string directory = (this.Truncated && this.m_TempDirectory != null && (this.m_TempDirectory.Trim() != ""))?this.m_TempDirectory:this.m_SaveDirectory;
					string savedFilePath =  directory + this.GetConflictFileName(false, 0) + incompleteFlag;

					switch (this.m_SaveConflictBehavior)
					{
						case FileExistsBehavior.Fail:
							// check for existence of file - return Exception for failure
							if (File.Exists(savedFilePath))
							{
								Exception = new Exception ("Destination file already exists and cannot be overwritten.  UploadManager.FileExistsBehavior is set to Fail under this condition.");
							}
							break;
						case FileExistsBehavior.Overwrite:
							// check for existing file - remove if it exists since we want to overwrite it
							try
							{
								if (File.Exists(savedFilePath))
									File.Delete(savedFilePath);
							}
							catch (Exception ex)
							{
								Exception = new Exception("Destination file already exists and cannot be overwritten.  The current application either lacks sufficient permissions, or the file is in use.", ex);
							}
							break;
						case FileExistsBehavior.Rename:
							int nCounter = 1;
							savedFilePath = directory + this.GetConflictFileName(false, 0) + incompleteFlag;
							while (File.Exists(savedFilePath))
							{
								savedFilePath = directory + this.GetConflictFileName(true, nCounter) + incompleteFlag;
								nCounter++;
							}
							break;
					}
					return savedFilePath;
				}
			}

			/// <summary>
			/// Method to add file bytes to stream.
			/// </summary>
			/// <param name="bytes">Bytes to be added to temp file from stream.</param>
			internal void WriteBytes(byte[] bytes)
			{
				try
				{
					if (mStream != null)
					{
						lock (this) 
						{
							if (this._startTime == DateTime.MinValue)
								this._startTime = DateTime.Now;
							// write bytes to filewriter
							fileWriter.Write(bytes);
							// increment total bytes
							bytesCollected = bytesCollected + bytes.Length;
							bytesStreamed = bytesStreamed + bytes.Length;
						}
					}
				}
				catch (Exception ex)
				{
					this.Exception=ex;
					this.CloseFile(true, false);
				}
			}

			/// <summary>
			/// Method to take array of bytes from stream and move them to memory, deleting them from the stream.
			/// </summary>
			/// <returns>Byte array retrieved from stream.</returns>
			internal byte[] TakeBufferedBytes()
			{
				if (this.bytesStreamed <= 0)
					return null;
				byte[] bytes = new byte[bytesStreamed];
				MemoryStream ms;
				try
				{
					lock (this) 
					{
						if (this.mStream == null)
							bytes = ReadBytesFromFile();
						if (this.mStream is MemoryStream)
						{
							if (this.mStream.CanSeek)
							{
								mStream.Position = 0;
								this.mStream.Read(bytes, 0, (int)this.bytesStreamed);
								ms = new MemoryStream();
								this.fileWriter = new BinaryWriter(ms);
								this.mStream = ms;
							}
							else
							{
								bytes = ((MemoryStream)this.mStream).ToArray();
								this.mStream = null;
							}
						}
						else
							bytes = ReadBytesFromFile();
					}
					// reset byte count
					this.bytesStreamed = 0;
					return bytes;
				}
				catch (Exception ex)
				{
					Exception = ex;
					return null;
				}
			}

			private byte[] ReadBytesFromFile()
			{
				if (this.bytesStreamed <= 0)
					return null;
				byte[] bytes = new byte[bytesStreamed];
				string fn = this.TempFilePath;
				if (!System.IO.File.Exists(fn))
				{
					if (this.m_SavedFilePath != null && this.Complete)
						fn = this.SavedFullName;
					else
						fn = (savedFileName != null)?savedFileName:this.SaveFilePath;
				}
				if (!File.Exists(fn))
					return null;
				// write out what the open file writer still buffers
				if (this.mStream != null && this.mStream.CanWrite)
					this.fileWriter.Flush();
				FileStream fs = new FileStream(fn, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				BinaryReader br = new BinaryReader(fs);
				fs.Position = bytesCollected - bytesStreamed;
				bytes = br.ReadBytes((int)this.bytesStreamed);
				br.Close();
				// delete temp file if writing to disk and not uploading to memory
				if (this.m_TempDirectory != null && this.m_SaveDirectory == null && Complete)
					System.IO.File.Delete(this.TempFilePath);
				return bytes;

			}
			/// <summary>
			/// Method to parse incoming sourcePath into file path and file name when multipart headers are streamed.
			/// </summary>
			/// <param name="sourcePath">Full path to source file (including filename)</param>
			private void ParseSourcePath(string sourcePath)
			{
				this.OriginalSourcePath = sourcePath;
				this.m_baseName = "";
				if (this.OriginalSourcePath != null && this.OriginalSourcePath!="")
				{
					// standardize path slashes
					string tmp = this.OriginalSourcePath.Replace(@"\", @"/");
					// split source with front slash
					string[] tmp2 = tmp.Split('/');
					// set file name as last string in split
					fileName = tmp2[tmp2.Length-1];
					this.m_baseName = fileName;
					// split filename at extension
					int index = fileName.LastIndexOf(".");
					if (index != -1 && index < fileName.Length-1)
					{
						fileExtension = fileName.Substring(index+1, fileName.Length - (index+1));
						this.m_baseName = fileName.Substring(0, index);
					}
				}
			}

			/// <summary>
			/// File name of file that has been uploaded, without path.
			/// </summary>
			public string FileName
			{
				get{return fileName;}
			}
			/// <summary>
			/// Extension of file that has been uploaded.
			/// </summary>
			public string Extension
			{
				get{return fileExtension;}
			}
			#endregion
		}
		#endregion

		#region UploadFileHandle Class
		private class UploadFileHandle : UploadFile
		{
			public UploadFileHandle(string tempPath, string savePath, FileExistsBehavior existsBehavior, string renamePattern) : base (tempPath, savePath, existsBehavior, renamePattern)
			{
			}

			public void Cancel()
			{
				this.Abort();
			}

			public void CloseUpload(bool truncated, bool deleteFile)
			{
				this.CloseFile(truncated, deleteFile);
			}
			public void CloseWithTruncation(bool truncated)
			{
				this.CloseFile(truncated, false);
			}
			public void CloseNormally()
			{
				this.CloseWithTruncation(false);
			}
			
			public void SetFinalSize(long count)
			{
				this.SetFileSize(count);
			}
		}
		#endregion
	}

	internal class MalformedIdentifierException : ArgumentException 
	{
		public MalformedIdentifierException(string message) : base(message) {}
	}
}

namespace Briderix.PowerWEB.FileUpload
{
    /// <summary>
    /// One file of an upload as the page's handlers see it: built from the stored file's status.
    /// </summary>
    public class PostedFile
    {
        private string fileName;
        private string uniqueID;
        private int fileSize;
        private int bytesUploaded;
        private string controlID;
        private string controlClientID;

        /// <param name="id">The id of the stored file, read back as UniqueID.</param>
        public PostedFile(string fileName, string savedFullName, string tempFullName, string id, int fileSize, int bytesUploaded, string controlID, string controlClientID)
        {
            this.fileName = fileName;
            this.uniqueID = id;
            this.fileSize = fileSize;
            this.bytesUploaded = bytesUploaded;
            this.controlID = controlID;
            this.controlClientID = controlClientID;
        }

        public string FileName
        {
            get { return fileName; }
        }

        public string UniqueID
        {
            get { return uniqueID; }
        }

        public int FileSize
        {
            get { return fileSize; }
        }

        public int BytesUploaded
        {
            get { return bytesUploaded; }
        }

        public string ControlID
        {
            get { return controlID; }
        }

        public string ControlClientID
        {
            get { return controlClientID; }
        }
    }
}

namespace DravaNo
{
    public class CaptchaImage
    {
        #region Declarations

        private System.Drawing.Graphics m_graph;
        private System.Drawing.Bitmap m_img;
        #endregion

        #region Public Members
        /// <summary>
        /// Only a codeCount of 7 or 8 has its own case. Every other value falls to the default and
        /// returns the initial value.
        /// </summary>
        public string CreateRandomCode(int codeCount)
        {
            string strRandomCode = "";
            switch (codeCount)
            {
                case 7:
                    {
                        strRandomCode = "";
                        break;
                    }
                case 8:
                    {
                        strRandomCode = "";
                        break;
                    }
                default:
                    break;
            }
            return strRandomCode;
        }

        /// <summary>
        /// Creates the image.
        /// </summary>
        /// <param name="strRandomCode">The random code.</param>
        /// <param name="strFilePath">The file path.</param>
        /// <param name="intHeight">Height of the img.</param>
        /// <param name="intWidth">Width of the img.</param>
        public void CreateImage(string strRandomCode, string strFilePath, int intHeight, int intWidth)
        {
        }
        #endregion
    }
}

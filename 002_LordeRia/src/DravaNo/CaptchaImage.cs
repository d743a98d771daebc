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
        /// A random code of codeCount characters: only a codeCount of 7 or 8 has its own case. Every
        /// other value falls to the default and returns the initial value, "".
        /// </summary>
        public string CreateRandomCode(int codeCount)
        {
            string strRandomCode = "";
            switch (codeCount)
            {
                case 7:
                    {
                        strRandomCode = RandomCharacters(7);
                        break;
                    }
                case 8:
                    {
                        strRandomCode = RandomCharacters(8);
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
            System.Random objRandom = new System.Random();
            m_img = new System.Drawing.Bitmap(intWidth, intHeight);
            using (m_graph = System.Drawing.Graphics.FromImage(m_img))
            using (System.Drawing.Font objFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, intHeight / 2f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel))
            {
                m_graph.Clear(System.Drawing.Color.White);
                // Noise lines, then each character at its own slot with a small random offset.
                for (int i = 0; i < 10; i++)
                {
                    m_graph.DrawLine(System.Drawing.Pens.Silver, objRandom.Next(intWidth), objRandom.Next(intHeight), objRandom.Next(intWidth), objRandom.Next(intHeight));
                }
                float fltSlot = (float)intWidth / System.Math.Max(strRandomCode.Length, 1);
                for (int i = 0; i < strRandomCode.Length; i++)
                {
                    m_graph.DrawString(strRandomCode[i].ToString(), objFont, System.Drawing.Brushes.DarkBlue, i * fltSlot + objRandom.Next(3), intHeight / 4f + objRandom.Next(-3, 4));
                }
            }
            m_img.Save(strFilePath, System.Drawing.Imaging.ImageFormat.Jpeg);
            m_img.Dispose();
        }
        #endregion

        /// <summary>
        /// A random code of the given length, from letters and digits that cannot be mistaken for each other.
        /// </summary>
        private string RandomCharacters(int intLength)
        {
            const string strCharacters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            byte[] bytRandom = new byte[intLength];
            using (System.Security.Cryptography.RandomNumberGenerator objRng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                objRng.GetBytes(bytRandom);
            }
            char[] chrCode = new char[intLength];
            for (int i = 0; i < intLength; i++)
            {
                chrCode[i] = strCharacters[bytRandom[i] % strCharacters.Length];
            }
            return new string(chrCode);
        }
    }
}

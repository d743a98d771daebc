/*
 * Holds a page's width and height from the constructor, with all four margins starting at zero for
 * callers to set.
 */
namespace EvbeVex.PDF
{
    internal class PdfPageInfo
    {
        public float page_width;
        public float page_height;
        public float margin_top;
        public float margin_bottom;
        public float margin_left;
        public float margin_right;
        public PdfPageInfo(float width, float height)
        {
            page_width = width;
            page_height = height;
            margin_top = 0F;
            margin_bottom = 0F;
            margin_left = 0F;
            margin_right = 0F;

        }
    }
}

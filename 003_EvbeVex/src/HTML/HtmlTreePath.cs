/*
 * Keeps the chain of open HtmlTagNode ancestors as a stack: AddToEnd pushes, and DeleteFromEnd
 * pops and ignores an empty path.
 */
using System;
using System.Collections;

namespace EvbeVex.HTML
{
    internal class HtmlTreePath
    {
        public ArrayList Path;

        public HtmlTreePath()
        {
            Path = new ArrayList();
        }

        public void AddToEnd(HtmlTagNode lastparent)
        {
            Path.Add(lastparent);
        }

        public void DeleteFromEnd()
        {
            if (Path.Count > 0)
            {
                Path.RemoveAt(Path.Count - 1);
            }
        }

        /// <summary>
        /// Searches from the innermost node outward, comparing names case-insensitively, and
        /// returns the index of the nearest match or -1; e.g. path [html, body, div] seeking "BODY"
        /// gives 1.
        /// </summary>
        public int InThePath(string seekingname)
        {
            for (int i = Path.Count - 1; i >= 0; i--)
            {
                if (seekingname.ToLower() == ((HtmlTagNode)Path[i]).name.ToLower())
                {
                    return i;
                }
            }
            return -1;
        }
    }
}

/*
 * Holds the node tree being built and a marker, the node that the next node goes after or under.
 * AddNode chooses by the marker's state: a closed marker gets the new node as a following sibling,
 * and an open one gets it as its last child. Tag nodes become the new marker and are pushed onto
 * ancestry; text nodes never are. CloseNode walks the marker upward, closing open nodes and
 * popping ancestry once per node closed, until it closes one with the given name.
 */
using System;
using System.Collections.Generic;

namespace EvbeVex.HTML
{
    internal class HtmlTreeManager
    {
        /// <summary>
        /// The last id handed out. GetNewId increments before returning, so added nodes get 1, 2, 3
        /// and so on.
        /// </summary>
        public int id_max;
        public HtmlTagNode root;
        public HtmlTagNode marker;
        public string htmlsource;
        internal HtmlTreePath ancestry;
        public HtmlTreeManager()
        {
            root = new HtmlTagNode("");
            marker = root;
            id_max = 0;
            htmlsource = "";
            ancestry = new HtmlTreePath();
        }
        public int GetNewId()
        {
            id_max++;
            return id_max;
        }
        public void AddAfter(HtmlCustomNode htmlnode)
        {
            htmlnode.id = GetNewId();
            htmlnode.level = marker.level;
            System.Collections.ArrayList items = ((HtmlTagNode)marker.parent).Childs;
            items.Add(htmlnode);
            htmlnode.parent = marker.parent;
            htmlnode.previous = marker;
            marker.next = htmlnode;
            if (htmlnode is HtmlTextNode)
            {
                // A text node holds no children, so the marker moves up to the parent, and the
                // next node is appended as the parent's child.
                marker = (HtmlTagNode)htmlnode.parent;
            }
            else
            {
                marker = (HtmlTagNode)htmlnode;
            }
        }
        public void AddBefore(HtmlCustomNode htmlnode)
        {
            htmlnode.id = GetNewId();
            htmlnode.level = marker.level;
            System.Collections.ArrayList items = ((HtmlTagNode)marker.parent).Childs;
            // Inserts directly before marker's own position, linked after the sibling before it.
            int at = items.IndexOf(marker);
            items.Insert(at, htmlnode);
            if (at > 0)
            {
                htmlnode.previous = (HtmlCustomNode)items[at - 1];
                htmlnode.previous.next = htmlnode;
            }
            htmlnode.parent = marker.parent;
            htmlnode.next = marker;
            marker.previous = htmlnode;
            if (!(htmlnode is HtmlTextNode))
            {
                marker = (HtmlTagNode)htmlnode;
            }
        }
        public void AddChild(HtmlCustomNode htmlnode)
        {
            htmlnode.id = GetNewId();
            htmlnode.level = marker.level + 1;
            System.Collections.ArrayList items = marker.Childs;
            if (items.Count > 0)
            {
                ((HtmlCustomNode)items[items.Count - 1]).next = htmlnode;
            }
            items.Add(htmlnode);
            htmlnode.parent = marker;
            if (!(htmlnode is HtmlTextNode))
            {
                marker = (HtmlTagNode)htmlnode;
            }
        }
        public void AddNode(HtmlCustomNode htmlnode)
        {
            if (marker.closed)
            {
                this.AddAfter(htmlnode);
            }
            else
            {
                this.AddChild(htmlnode);
            }
            if (htmlnode is HtmlTagNode)
            {
                ancestry.AddToEnd(marker);
            }
        }
        /// <summary>
        /// Example with body, p and b open: "/p" closes b, pops it and moves up to p, then closes
        /// p, pops it and stops with the marker on the closed p. The next node therefore becomes
        /// p's sibling. A name with no open match closes every open node until the marker reaches a
        /// node with id 0, which no added node has.
        /// </summary>
        public void CloseNode(string tagname)
        {
            //remove /sign
            tagname = tagname.Remove(0, 1);
            bool Finished = false;
            while (marker.id != 0 && !Finished)
            {
                if (marker.closed)
                {
                    marker = (HtmlTagNode)marker.parent;
                }
                else
                {
                    this.marker.Close();
                    if (marker.name.ToLower() != tagname.ToLower())
                    {
                        marker = (HtmlTagNode)marker.parent;
                    }
                    else
                    {
                        Finished = true;
                    }
                    ancestry.DeleteFromEnd();
                }
            }
        }

    }
}

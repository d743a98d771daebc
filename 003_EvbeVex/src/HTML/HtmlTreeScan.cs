using System;

namespace EvbeVex.HTML
{
	#region enums

	internal enum eHtmlTreeScanType {
		Initial,
		Pre,
		Post,
		Object,
		End
	}
	internal enum eHtmlTreeScanDirection
	{
		MoveToChild,
		MoveToParent,
		MoveToNext,
		Stop
	};

	#endregion

	#region HtmlTreeScan

	/// <summary>
	/// Class to manage to the tree scan
	/// </summary>
	internal class HtmlTreeScan
	{
		private int				startlevel;
		public HtmlCustomNode	cursor;
		public eHtmlTreeScanDirection direction;
		public HtmlTreePath ancestry;

		/// <summary>
		/// Constructor
		/// </summary>
		public HtmlTreeScan()
		{
			this.startlevel = 0;
			direction = eHtmlTreeScanDirection.MoveToChild;
			ancestry = new HtmlTreePath();
		}
		
		/// <summary>
		/// set the start node of scan
		/// </summary>
		public void Start(HtmlCustomNode startnode)
		{
		   startlevel = startnode.level;
		   cursor = startnode;
		   direction = eHtmlTreeScanDirection.MoveToChild;
		}

		/// <summary>
		/// scan the tree
		/// </summary>
		public eHtmlTreeScanDirection Next()
		{
			// child branch if node, may be childs, is not just move to parent
			if ((cursor is HtmlTagNode) && (direction != eHtmlTreeScanDirection.MoveToParent) && (((HtmlTagNode)cursor).Childs.Count > 0))
			{
				ancestry.AddToEnd((HtmlTagNode)cursor);
				cursor =  (HtmlCustomNode)((HtmlTagNode)cursor).Childs[0];
				direction = eHtmlTreeScanDirection.MoveToChild;
				return direction;
			}
			else
			{
				// if next element at this level, ok; the start node's own siblings lie outside the scan
				if (cursor.next != null && cursor.level > startlevel)
				{
					cursor = cursor.next;
					direction = eHtmlTreeScanDirection.MoveToNext;
					return direction;
				}
				else
				// if next element not found and not at below out node, move to parent
				{
					// Climbs back up only while above the level just below the start node. At that
					// level it stops instead of walking beyond the start node's subtree.
					if (cursor.level > startlevel + 1)
					{
						cursor = cursor.parent;
						direction = eHtmlTreeScanDirection.MoveToParent;
						ancestry.DeleteFromEnd();
						return direction;
					}
					cursor = cursor.parent;
					direction = eHtmlTreeScanDirection.Stop;
					ancestry.DeleteFromEnd();
					return direction;
				}
			}
		}
	}
	#endregion
}

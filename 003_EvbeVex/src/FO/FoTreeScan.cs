using System.Collections;

namespace EvbeVex.FO
{
	internal enum eFoTreeScanDirection
	{
		MoveToChild,
		MoveToParent,
		Stop
	}

	/// <summary>
	/// Walks an FO tree in document order. Entering a node, whether a first child or the next
	/// sibling, is reported as MoveToChild; coming back up to a node whose children are done, as
	/// MoveToParent. Nodes put in queue are entered next, in their order, before the walk goes on
	/// from the last of them.
	/// </summary>
	internal class FoTreeScan
	{
		private int startlevel;
		public FoCustomNode cursor;
		public eFoTreeScanDirection direction;
		public ArrayList queue;

		public FoTreeScan()
		{
			startlevel = 0;
			direction = eFoTreeScanDirection.MoveToChild;
			queue = new ArrayList();
		}

		public void Start(FoCustomNode startnode)
		{
			startlevel = startnode.level;
			cursor = startnode;
			direction = eFoTreeScanDirection.MoveToChild;
		}

		public eFoTreeScanDirection Next()
		{
			if (queue.Count > 0)
			{
				cursor = (FoCustomNode)queue[0];
				queue.RemoveAt(0);
				direction = eFoTreeScanDirection.MoveToChild;
			}
			else if (cursor is FoTagNode && direction != eFoTreeScanDirection.MoveToParent && ((FoTagNode)cursor).Childs.Count > 0)
			{
				cursor = (FoCustomNode)((FoTagNode)cursor).Childs[0];
				direction = eFoTreeScanDirection.MoveToChild;
			}
			else if (cursor.next != null && cursor.level > startlevel)
			{
				cursor = cursor.next;
				direction = eFoTreeScanDirection.MoveToChild;
			}
			else if (cursor.level > startlevel + 1)
			{
				cursor = cursor.parent;
				direction = eFoTreeScanDirection.MoveToParent;
			}
			else
			{
				cursor = cursor.parent;
				direction = eFoTreeScanDirection.Stop;
			}
			return direction;
		}
	}
}

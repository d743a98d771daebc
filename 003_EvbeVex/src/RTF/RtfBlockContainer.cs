/*
 * Holds a tree of RTF blocks in childs, each child linked back through parent_block.
 * BlockAsByteClass renders the children in order into this block's text, and the base class then
 * wraps it with the brace pair from BlockBegin and BlockEnd.
 */
using System;
using System.Collections;

namespace EvbeVex.RTF
{
	/// <summary>Block container</summary>
	internal class RtfBlockContainer : RtfBlock
	{
		public ArrayList childs; // Array with subblocks.
		public RtfTextFormat text_format;

		public RtfBlockContainer(RtfTextFormat tf)
		{
			childs = new ArrayList();
			text_format = tf;
		}
		
		/// <summary>
		/// The sub-block shares this container's text_format instance, so format changes made
		/// through it also apply here.
		/// </summary>
		public RtfBlockContainer AddSubBlock(string prefix)
		{
			RtfBlockContainer rb = new RtfBlockContainer(text_format);
			rb.prefix.Add(prefix);
			rb.parent_block = this;
			childs.Add(rb);
			return rb;
		}

		/// <summary>
		/// Unlike AddSubBlock, this block gets its own RtfTextFormat built from the current one.
		/// </summary>
		public RtfBlockContainer AddBlock()
		{
			RtfBlockContainer rb = new RtfBlockContainer(new RtfTextFormat(text_format));
			rb.parent_block = this;
			childs.Add(rb);
			return rb;
		}

		public void AddText(string text)
		{
			RtfBlock rb = new RtfBlock(text);
			// border case problem.

			if (prefix.len > 0 && childs.Count == 0)
			{
 				rb.prefix.Add(" ");
			}
			
			rb.parent_block = this;
			childs.Add(rb);

			text_format.block_has_text = true;
		}

		public override string BlockBegin()
		{
			return "{";
		}
		
		public override string BlockEnd()
		{
			return "}";
		}

		public override ByteClass BlockAsByteClass()
		{
			// Children are rendered before the base call, so the wrapped text already holds them.
			for (int i = 0; i < childs.Count; i++)
			{
				text.Add(((RtfBlock)childs[i]).BlockAsByteClass());	
			}
			
			return base.BlockAsByteClass();	
		}
	}
}

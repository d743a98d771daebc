/*
 * Name the part of a CSS rule or an HTML tag currently being read.
 */
namespace EvbeVex.HTML
{
	internal enum ReadNow
	{
		selector = 0,
		property_name = 1,
		property_value = 2
	}

	internal enum eRead
	{
		tagname = 0,
		attributename = 1,
		attributevalue = 2
	}
}

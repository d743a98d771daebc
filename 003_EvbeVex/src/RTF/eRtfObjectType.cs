/*
 * Kinds of object an RTF document is built from, from custom content to document info.
 */
namespace EvbeVex.RTF
{
	internal enum eRtfObjectType
	{
		Custom = 0,
		Document = 1,
		Color = 2,
		Font = 3,
		Style = 4,
		Info = 5
	}
}

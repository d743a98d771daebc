/*
 * Public choices of paper size and orientation, each ending with an Auto value.
 */
namespace EvbeVex
{
	public enum ePageFormat
	{
		A0 = 0,
		A1 = 1,
		A2 = 2,
		A3 = 3,
		A4 = 4,
		A5 = 5,
		A6 = 6,
		B4 = 7,
		B5 = 8,
		B6 = 9,
		Folio = 10,
		Letter = 11,
		Legal = 12,
		Statement = 13,
		Executive = 14,
		Auto = 15
	}

	public enum ePageOrientation
	{
		Portrait = 0,
		Landscape = 1,
		Auto = 2
	}
}

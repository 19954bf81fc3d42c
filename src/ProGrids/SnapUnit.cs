/*
 * Enumerates seven length units, from millimeter up to parsec.
 */
namespace ProGrids
{
	public enum SnapUnit
	{
		Meter, Centimeter, Millimeter, Inch, Foot, Yard, Parsec
	}
}

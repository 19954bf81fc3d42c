/*
 * Lists the three axes and their negative directions.
 */
namespace ProGrids
{
	public enum Axis
	{
		X, Y, Z, NegX, NegY, NegZ
	}
}

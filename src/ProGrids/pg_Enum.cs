using UnityEngine;

namespace ProGrids
{
	public static class pg_Enum
	{
		/// Zeroes the component of the vector along the given axis.
		public static Vector3 InverseAxisMask(Vector3 v, Axis axis)
		{
			// A negative axis uses the same mask as its positive axis, and any other Axis value
			// returns the vector unchanged. For example, (2, 3, 4) on X gives (0, 3, 4).
			switch(axis)
			{
				case Axis.X:
				case Axis.NegX:
					return Vector3.Scale(v, new Vector3(0f, 1f, 1f));

				case Axis.Y:
				case Axis.NegY:
					return Vector3.Scale(v, new Vector3(1f, 0f, 1f));

				case Axis.Z:
				case Axis.NegZ:
					return Vector3.Scale(v, new Vector3(1f, 1f, 0f));

				default:
					return v;
			}
		}

		/// Keeps only the component of the vector along the given axis.
		public static Vector3 AxisMask(Vector3 v, Axis axis)
		{
			// For example, (2, 3, 4) masked on Y gives (0, 3, 0). Unlisted axes return the whole
			// vector.
			switch(axis)
			{
				case Axis.X:
				case Axis.NegX:
					return Vector3.Scale(v, new Vector3(1f, 0f, 0f));

				case Axis.Y:
				case Axis.NegY:
					return Vector3.Scale(v, new Vector3(0f, 1f, 0f));

				case Axis.Z:
				case Axis.NegZ:
					return Vector3.Scale(v, new Vector3(0f, 0f, 1f));

				default:
					return v;
			}
		}

		/// Size of one snap unit in meters.
		public static float SnapUnitValue(SnapUnit su)
		{
			// An unknown unit falls back to one meter.
			switch(su)
			{
				case SnapUnit.Meter:
					return 1f;
				case SnapUnit.Centimeter:
					return 0.01f;
				case SnapUnit.Millimeter:
					return 0.001f;
				case SnapUnit.Inch:
					return 0.025399987f;
				case SnapUnit.Foot:
					return 0.3048f;
				case SnapUnit.Yard:
					return 0.9144f;
				case SnapUnit.Parsec:
					return 5f;
				default:
					return 1f;
			}
		}
	}
}

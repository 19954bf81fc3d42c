/*
 * Adds small helpers for Transform arrays, Vector3 and Camera.
 */
using UnityEngine;
using ProGrids;

namespace ProGrids
{
	public static class PGExtensions
	{
		public static bool Contains(this Transform[] t_arr, Transform t)
		{
			for(int i = 0; i < t_arr.Length; i++)
				if(t_arr[i] == t)
					return true;

			return false;
		}

		public static float Sum(this Vector3 v)
		{
			return v[0] + v[1] + v[2];
		}

		public static bool InFrustum(this Camera cam, Vector3 point)
		{
			Vector3 screenPoint = cam.WorldToViewportPoint(point);
			// Viewport x and y run from 0 to 1 across the view and z is the depth in front of the
			// camera, so a point behind the camera fails the test.
			return ( screenPoint.x >= 0 && screenPoint.x <= 1
				   && screenPoint.y >= 0 && screenPoint.y <= 1
				   && screenPoint.z >= 0);
		}
	}
}

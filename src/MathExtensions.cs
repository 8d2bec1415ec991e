using UnityEngine;

using System.Linq;	

public static class MathExtensions 
{	
	/// <summary>
	/// Returns a position along the spline given a start position, two control points and an end point
	/// </summary>
	public static Vector3 GetSplinePoint (float p_T, 
		 ref Vector3 p_P0, 
		 ref Vector3 p_P1,
		 ref Vector3 p_P2,
		 ref Vector3 p_P3
	     , bool p_Debug = false) 
	{
		// Catmull-Rom in Hermite form: the curve runs from P1 at t=0 to P2 at t=1, with P0 and P3
		// only setting the tangents.
		float l_T2 = p_T * p_T;
		float l_T3 = p_T * p_T * p_T;

		//The graph coefficient
		float l_S = 0.5f;

		//equation normally has
		//slope m = l_S (p2 - p0) / (x2 - x0)

		//since we are using unitary vectors m = 1 * (p2 - p0) / 2

		Vector3 l_M1 = l_S * (p_P2 - p_P0);
		Vector3 l_M2 = l_S * (p_P3 - p_P1);

		// Hermite basis: at t=0.5, A=B=0.5, C=0.125, D=-0.125.
		float l_A = 2.0f * l_T3 - 3.0f * l_T2 + 1;
		float l_B = -2.0f * l_T3 + 3.0f * l_T2;
		float l_C = l_T3 - 2.0f * l_T2 + p_T;
		float l_D = l_T3 - l_T2;

		return l_A * p_P1 + l_B * p_P2 + l_C * l_M1 + l_D * l_M2;
	}

	/// <summary>
	/// Return a position along the spline given the start index, and the distancefactor(x/length)
	/// CAUTION:CAN BE TWEAKED WITH NON-MONOTONIC NODES
	/// </summary>
	public static Vector3 GetSplinePoint(Vector3[] p_Positions, int p_SegmentIndex, float currentEdgeFactor, bool p_Debug = false)
	{
		
		Vector3 p0 = p_Positions[Mathf.Max(0, p_SegmentIndex - 1)];
		Vector3 p1 = p_Positions[p_SegmentIndex];
		Vector3 p2 = p_Positions[p_SegmentIndex+1];
		Vector3 p3 = p_Positions[Mathf.Min(p_Positions.Length-1, p_SegmentIndex+2)];
		
		return GetSplinePoint(currentEdgeFactor, ref p0, ref p1, ref p2, ref p3, p_Debug);
	}

	/// <summary>
    /// Returns a rotation between two given rotations at a given position
	/// </summary>
	public static Vector4 GetSplineRotation (float p_T, 
		ref Vector4 p_P0, 
		ref Vector4 p_P1,
		ref Vector4 p_P2,
		ref Vector4 p_P3,
        bool p_Normalize) 
	{
		float l_T2 = p_T * p_T;
		float l_T3 = p_T * p_T * p_T;
		
		//The graph coefficient
		float l_S = 0.5f;
		
		//equation normally has
		//slope m = l_S (p2 - p0) / (x2 - x0)
		
		//since we are using unitary vectors m = 1 * (p2 - p0) / 2
		
        // q and -q are the same rotation; flipping each point onto the same hemisphere as the one
        // before keeps the blend from taking the long way round.
        if (p_Normalize)
        {
            if (Vector4.Dot(p_P0, p_P1) < 0.0f)
                p_P1.Set(-p_P1.x, -p_P1.y, -p_P1.z, -p_P1.w);

            if (Vector4.Dot(p_P1, p_P2) < 0.0f)
                p_P2.Set(-p_P2.x, -p_P2.y, -p_P2.z, -p_P2.w);

            if (Vector4.Dot(p_P2, p_P3) < 0.0f)
                p_P3.Set(-p_P3.x, -p_P3.y, -p_P3.z, -p_P3.w);
        }

		Vector4 l_M1 = l_S * (p_P2 - p_P0);
		Vector4 l_M2 = l_S * (p_P3 - p_P1);
		
		float l_A = 2.0f * l_T3 - 3.0f * l_T2 + 1;
		float l_B = -2.0f * l_T3 + 3.0f * l_T2;
		float l_C = l_T3 - 2.0f * l_T2 + p_T;
		float l_D = l_T3 - l_T2;
		
		return l_A * p_P1 + l_B * p_P2 + l_C * l_M1 + l_D * l_M2;
	}

	/// <summary>
	/// Process Spline for rotation
	/// </summary>
	public static Quaternion GetSplineRotation(Quaternion[] p_Rotations, int p_SegmentIndex, float p_T)
	{
		
		//get the positions of your 4 points
		Vector4 p0 = ConvertVector4(p_Rotations[Mathf.Max(0, p_SegmentIndex - 1)]);
		Vector4 p1 = ConvertVector4(p_Rotations[p_SegmentIndex]);
		Vector4 p2 = ConvertVector4(p_Rotations[p_SegmentIndex+1]);
		Vector4 p3 = ConvertVector4(p_Rotations[Mathf.Min(p_Rotations.Length-1, p_SegmentIndex+2)]);
		
		// Normalised, so the result is a unit quaternion.
		Vector4 l_Rotation = GetSplineRotation(p_T, ref p0, ref p1, ref p2, ref p3, true).normalized;
		
		return new Quaternion(l_Rotation.x, 
		                      l_Rotation.y,
		                      l_Rotation.z,
		                      l_Rotation.w);
	}
	
	/// <summary>
	/// Maps a distance fraction along a segment to a curve parameter using the cumulative lengths
	/// table; p_SubLengths needs at least p_SubLengthCount + 1 entries.
	/// </summary>
	public static float GetSplineNormalizedFactor(float[] p_SubLengths, int p_SubLengthCount, float p_SegmentFactor)
	{
		//need to find out the lenght where the position of the bunny lies within
		//Since the segment length will always be same we are finding the subSegment where
		//the bunny exists
		int l_SegmentStartIndex = 0;
		
		// The entry at p_SubLengthCount is the total length, used as the segment length.
		float l_LengthOfCurrentSegment = p_SubLengths[p_SubLengthCount];

		//need to go to the point we need to travel in the segment
		float l_AccLength = p_SegmentFactor * l_LengthOfCurrentSegment;
		
		//travel through all the subsegments
		while(l_SegmentStartIndex + 1 < p_SubLengthCount && 
		      p_SubLengths[l_SegmentStartIndex + 1] <= l_AccLength)
		{
			l_SegmentStartIndex++;
		}
		
		//Need to find the normalized factor of the subsegment the bunny exists now
		float l_SubSegmentNormalizedeFactor = Mathf.Clamp01((l_AccLength - p_SubLengths[l_SegmentStartIndex]) 
		                                                    / (p_SubLengths[l_SegmentStartIndex + 1] - p_SubLengths[l_SegmentStartIndex]));
		
		// E.g. with 4 sub-lengths, halfway through sub-segment 1 gives lerp(0.25, 0.5, 0.5) =
		// 0.375.
		float l_CurrentBunnyTempFactor =                                          
			Mathf.Lerp((float)l_SegmentStartIndex / p_SubLengthCount, (float)(l_SegmentStartIndex + 1) / p_SubLengthCount, 
			           l_SubSegmentNormalizedeFactor);

        return l_CurrentBunnyTempFactor;
	}
	
	public static float[] CalculateSplineSegmentLengths(int p_SubLengthCount, Vector3[] p_Positions, int p_SegmentIndex)
	{
		// Two entries beyond the count: index p_SubLengthCount holds the full length, and the last
		// samples at t > 1 past P2.
		float[] l_Lengths = new float[p_SubLengthCount + 2];
		l_Lengths[0] = 0;

        Vector3 l_Previous = p_Positions[p_SegmentIndex];

		for (int i = 1; i < l_Lengths.Length; i++)
		{
			float currentSegmentFactor = (float)i/p_SubLengthCount;
			Vector3 current = GetSplinePoint(p_Positions, p_SegmentIndex, currentSegmentFactor);
			l_Lengths[i] = l_Lengths[i - 1] + (l_Previous - current).magnitude;
			l_Previous = current;
		}
		return l_Lengths;
	}

	public static Vector4 ConvertVector4(Quaternion q)
	{
		return new Vector4(q.x,q.y,q.z,q.w);
	}
	
	//Normalize given angle between 180 and -180
	public static float NormalizeAngle(this float p_Value)
	{
        while(p_Value > 180.0f)
            p_Value -= 360.0f;
        while (p_Value < -180.0f)
            p_Value += 360.0f;
		return p_Value;
	}
}

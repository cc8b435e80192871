/*
 * Turns each direct child whose name starts with an underscore into a Keypoint that describes one
 * cross-section of a tube, taken in child order. The first pass only collects the children, so the
 * second pass can read each keypoint's previous and next neighbour. The second pass computes
 * widened edge points, a drop size and direction, the running path distance and a weight parsed
 * from the child's name. Keypoint is a struct, so each entry is copied, filled and then written
 * back into the list.
 */
using Beldero.Utils;
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class PipeCreator : MonoBehaviour
{
	public struct Keypoint
	{
		public Transform child;
		public bool isFirst;
		public bool isLast;
		public bool isBone;
		
		public Vector3 pL;
		public Vector3 pR;
		
		public float kL;
		public float kR;
		
		public float dropScale;
		public float dropScaleK;
		public float dropSize;
		public Vector3 dropDir;
		public float distance;
		public float weight;
	}
	
	public float Thickness = 10f;
	
	public float Inflation;
	
	public bool isBallon = false;
	
	public bool isLinear = false;
	
	public List<Keypoint> GatherKeypoints()
	{
		float half_thickness = Thickness * 0.5f;
		
		Transform root = transform;
		List<Keypoint> result = new List<Keypoint>();
		
		for(int ci = 0; ci < root.childCount; ci++)
		{
			Transform child = root.GetChild(ci);
			if(!child.name.StartsWith("_"))
				continue;
			
			Keypoint key = new Keypoint();
			key.child = child;
			result.Add(key);
		}
		
		float totalDistance = 0f;
		
		for(int ki = 0; ki < result.Count; ki++)
		{
			Keypoint key = result[ki];
			Transform child = key.child;
			
			// These are the points half the thickness to the left and right in the child's space,
			// expressed in this object's local space, so the child's rotation and scale shape the
			// section.
			Vector3 L = root.InverseTransformPoint(child.TransformPoint(Vector3.left * half_thickness));
			Vector3 R = root.InverseTransformPoint(child.TransformPoint(Vector3.right * half_thickness));
			
			float inflationW = Mathf.Max(Inflation * child.localScale.z, .01f);
			
			Vector3 center = (L + R) * .5f;
			Vector3 vl = L - center;
			Vector3 vr = R - center;
			
			// Example: with Thickness 10, Inflation 2 and an unscaled child, each half grows from
			// 5 to 7, which gives kL = kR = 2/7.
			vl = vl.normalized * (vl.magnitude + inflationW);
			vr = vr.normalized * (vr.magnitude + inflationW);
			
			L = center + vl;
			R = center + vr;
			
			float kL = inflationW / vl.magnitude;
			float kR = inflationW / vr.magnitude;
			
			bool isFirst = (ki == 0);
			bool isLast = (ki == result.Count - 1);
			
			key.isFirst = isFirst;
			key.isLast = isLast;
			
			key.isBone = isFirst 
				|| isLast 
				|| child.name.EndsWith("!");
			
			key.pL = L;
			key.pR = R;
			key.kL = kL;
			key.kR = kR;
			key.dropScale = Mathf.Clamp01(child.localScale.y);
			// With dropScale 1 and kL = kR = 2/7 this gives 5/7, so dropSize = 14 × 5/7 = 10, the
			// width before inflation.
			key.dropScaleK = key.dropScale * ((1 - kL + (1 - kR)) * .5f);
			key.dropSize = (vl.magnitude + vr.magnitude) * key.dropScaleK;
			
			// Neighbour indices are clamped, so the first keypoint is its own previous and the
			// last is its own next, which makes v1 or v2 zero there.
			Keypoint prev = result[Mathf.Max(ki - 1, 0)];
			Keypoint cur = key;
			Keypoint next = result[Mathf.Min(ki + 1, result.Count - 1)];
			
			Vector3 v1 = prev.child.localPosition - cur.child.localPosition;
			Vector3 v2 = next.child.localPosition - cur.child.localPosition;
			
			if(result.Count > 1)
			{	
				if(isBallon)
				{
					// A balloon section points from the previous towards the next keypoint, and
					// its edges are rebuilt perpendicular to that direction in the XY plane,
					// keeping their lengths.
					key.dropDir =  (v2 - v1);
					
					Vector3 c2 = Vector3.Cross(key.dropDir, Vector3.forward).normalized;
					
					key.pL = center + c2 * vl.magnitude;
					key.pR = center - c2 * vr.magnitude;
				}
				else 
				if(isFirst)
					key.dropDir = Vector3.Cross(Vector3.Cross(v2, vr), vr).normalized;
				else if(isLast)
					key.dropDir = Vector3.Cross(Vector3.Cross(v1, vr), vr).normalized;
				else 
					key.dropDir = Vector3.zero;
			}
			
			// Adding the distance to the previous keypoint gives the path length from the first
			// keypoint, which gets 0.
			totalDistance += v1.magnitude;
			key.distance = totalDistance;
			
			
			// Example: "_0.5!" parses to 0.5, "_-0.25" becomes 0.75, and a name with no number
			// gives -1.
			string wstr = child.name.Replace("_", string.Empty).Replace("!", string.Empty).Replace(" ", string.Empty);
			float weight = 0f;
			if(float.TryParse(wstr, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out weight))
			{
				if(weight < 0f)
					weight = 1f + weight;
				key.weight = Mathf.Clamp01(weight);
			}
			else
				key.weight = -1f;
			
			result[ki] = key;
		}
		
		return result;
	}
}

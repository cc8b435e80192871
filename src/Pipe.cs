using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pipe of a PipeSystem chain, on the object that carries its PipeCreator: the path the water runs along and the
/// water material's values. Drawing the pipe and its water is the renderer's work.
/// </summary>
public class Pipe : MonoBehaviour
{
	[System.Serializable]
	public class FlowEnd
	{
		public Pipe pipe;
	}

	public FlowEnd flowEnd1 = new FlowEnd();
	public Material WaterMaterial;
	public bool isBallon { get { return GetComponent<PipeCreator>().isBallon; } }
	public float ManualSegmentStart;
	public float ManualStartOffset;
	public float ManualSegmentFinish;
	public float ManualFinishOffset;

	public float ProgressMin { get; private set; }
	public float ProgressMax { get; private set; }
	public IList<Vector4> path_points = new List<Vector4>();

	/// <summary>
	/// Builds path_points from PipeCreator's keypoints: x, y the centre of each section in local space, z its half
	/// width, w the progress there, counted on from progress in world length. Straight runs between sections get a
	/// point every resolution. progress and pos come out at the pipe's end (pos in world space); the manual segment
	/// is the whole pipe.
	/// </summary>
	public void Build(float resolution, ref double progress, ref Vector3 pos)
	{
		List<PipeCreator.Keypoint> keys = GetComponent<PipeCreator>().GatherKeypoints();
		
		path_points.Clear();
		ProgressMin = (float)progress;
		
		for(int ki = 0; ki < keys.Count; ki++)
		{
			Vector4 p1 = Section(keys[ki]);
			if(ki == 0)
			{
				p1.w = (float)progress;
				path_points.Add(p1);
				continue;
			}
			
			Vector4 p0 = Section(keys[ki - 1]);
			float length = transform.TransformVector(new Vector3(p1.x - p0.x, p1.y - p0.y)).magnitude;
			int steps = Mathf.Max(1, Mathf.CeilToInt(length / resolution));
			for(int s = 1; s <= steps; s++)
			{
				Vector4 p = Vector4.Lerp(p0, p1, (float)s / steps);
				p.w = (float)(progress + length * s / steps);
				path_points.Add(p);
			}
			progress += length;
		}
		
		ProgressMax = (float)progress;
		ManualSegmentStart = ProgressMin;
		ManualSegmentFinish = ProgressMax;
		
		if(path_points.Count > 0)
		{
			Vector4 end = path_points[path_points.Count - 1];
			pos = transform.TransformPoint(new Vector3(end.x, end.y));
		}
	}
	
	private static Vector4 Section(PipeCreator.Keypoint key)
	{
		Vector3 center = (key.pL + key.pR) * .5f;
		return new Vector4(center.x, center.y, (key.pR - key.pL).magnitude * .5f, 0f);
	}

	public void SetWaterParams(Texture tex, float scale, Color tint)
	{
		WaterMaterial.SetTexture("_WaterTex", tex);
		WaterMaterial.SetFloat("_WaterTexScale", scale);
		WaterMaterial.SetColor("_WaterColor", tint);
	}

	public void SetPipeColorization(float value)
	{
		WaterMaterial.SetFloat("_Colorization", value);
	}

	public void SetWave(float ampl, float time)
	{
		WaterMaterial.SetFloat("_WaveAmpl", ampl);
		WaterMaterial.SetFloat("_WaveTime", time);
	}

	/// <summary>The whole system's progress; the shader fills the pipe up to it, inflation ahead of the water front.</summary>
	public void SetAbsoluteProgress(float progress, float inflation)
	{
		WaterMaterial.SetFloat("_Progress", progress);
		WaterMaterial.SetFloat("_Inflation", inflation);
	}
}

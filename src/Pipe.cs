using System.Collections.Generic;
using UnityEngine;

/// <summary>One pipe of a PipeSystem chain (declared; the Pipes issue fills it).</summary>
public class Pipe : MonoBehaviour
{
	[System.Serializable]
	public class FlowEnd
	{
		public Pipe pipe;
	}

	public FlowEnd flowEnd1 = new FlowEnd();
	public Material WaterMaterial;
	public bool isBallon;
	public float ManualSegmentStart;
	public float ManualStartOffset;
	public float ManualSegmentFinish;
	public float ManualFinishOffset;

	public float ProgressMin { get; private set; }
	public float ProgressMax { get; private set; }
	public IList<Vector4> path_points = new List<Vector4>();

	public void Build(float resolution, ref double progress, ref Vector3 pos)
	{
	}

	public void SetWaterParams(Texture tex, float scale, Color tint)
	{
	}

	public void SetPipeColorization(float value)
	{
	}

	public void SetWave(float ampl, float time)
	{
	}

	public void SetAbsoluteProgress(float progress, float inflation)
	{
	}
}

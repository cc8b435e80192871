/*
 * Moves a flow along a chain of Pipe components linked through flowEnd1, measured as a single
 * progress value across the whole chain. Awake loads the water frames and parses the text events.
 * Start builds each pipe in order, accumulates progress into TotalLength, adds start and finish
 * markers for balloon pipes and sorts all events. Each Update either advances progress at
 * FlowSpeed or, inside a manual segment, lets the mouse drag it along the path. It then fires
 * every event crossed since the previous frame: unnamed markers switch manual mode and named
 * events are broadcast.
 */
using Beldero.Utils;

using System;
using System.Globalization;
using System.Linq;

using UnityEngine;
using System.Collections.Generic;

public class PipeSystem : MonoBehaviour
{
	public class ProgressEvent
	{
		public string name;
		public float progress;
		public bool isOn;
		public bool isOff;
		
		/// <summary>
		/// Example: progress 50, name "door" and isOn set give "(50 &lt;door)".
		/// </summary>
		public override string ToString()
		{
			string progressStr = progress.ToString();
			string nameStr = name;
			if(isOn)
				nameStr = "<" + nameStr;
			if(isOff)
				nameStr += ">";
			return string.Format("({0} {1})", progressStr, nameStr);
		}
	}
	
	/// <summary>
	/// This is the message key "PipeSystem_ProgressEvent", which listeners subscribe to through
	/// Messenger.
	/// </summary>
	public static readonly string progressEventType = typeof(PipeSystem).Name + "_" + typeof(ProgressEvent).Name;
	
	public bool AutoManualSegment = true;
	
	private List<Pipe> pipes = new List<Pipe>();
	
	public Pipe StartingPipe;
	/// <summary>
	/// Общая длина всех труб. Вычисляется во время сборки системы автоматически.
	/// </summary>
	public float TotalLength { get; private set; }
	
	
	[Header("Flow Options")]
	
	public float PipeProgress;
	
	/// <summary>
	/// Stops the flow.
	/// </summary>
	public bool StopFlow;
	
	/// <summary>
	/// Each entry: progress and event name separated by a space
	/// </summary>
	public string[] ProgressEventsInfo;
	/// <summary>
	/// The list is sorted by progress in InitPipeLine, and NextEventID indexes the first event not
	/// yet passed going forward.
	/// </summary>
	public List<ProgressEvent> ProgressEvents { get; private set; }
	
	/// <summary>
	/// Real size (in virtual pixels) of spatial resolution across the pipe length
	/// </summary>
	public float ActualSpatialResolution
	{
		get
		{
			float value = SpatialResolution;
			// Converts millimetres to pixels, so 2 mm at 40 pixels per cm gives 8.
			if(SpatialResolutionInMm)
				value *= PlatformUtils.PixelsPerCm / 10f;
			return value;
		}
	}
	
	public bool SpatialResolutionInMm = true;
	public float SpatialResolution = 2;
	
	
	public float InflationLength = 100;
	public float InflationLengthBallon = 10;
	
	public float ManualStartOffset = 10;
	public float ManualFinishOffset = -10;
	
	public float WaveAmpl = 1f;
	public float WaveFreq = 1f;
	
	public float FlowSpeed = 100f;
	
	public float InteractionRadius = 50f;
	public float LossRadiusScale = 1.5f;
	public float RetreatDelay = 1f;
	public float RetreatSpeed = 50f;
	
	public bool forceBrodcastFSM = true;
	
	private float PrevProgress;
	private int NextEventID;

	/// <summary>
	/// These hold the bounds of the current manual segment and are set by ProcessEvent when a
	/// segment is entered.
	/// </summary>
	private float ManualMin = -1;
	private float ManualMax = -1;
	
	// будут меняться по событиям
	private bool ManualFlow;
	private bool ManualHold;
	private float ManualHoldTime;
	private bool MousePosInitialized;
	
	private Vector2 PrevMousePos = Vector2.zero;
	
	private ProgressEvent GetProgressEvent(int i)
	{
		if(i < 0 || i >= ProgressEvents.Count)
			return null;
		return ProgressEvents[i];
	}
	
	/// <summary>
	/// Returns -1 before any event has been passed, so backward motion triggers nothing at the
	/// start.
	/// </summary>
	private float PrevEventProgress {	get	{
			int i = Mathf.Clamp(NextEventID, 0, ProgressEvents.Count);
			
			if(i == 0)
				return -1;
			
			return GetProgressEvent(i - 1).progress;
	}}

	
	/// <summary>
	/// Returns float.MaxValue once every event has been passed, so forward motion triggers nothing
	/// more.
	/// </summary>
	private float NextEventProgress {	get {
			int i = Mathf.Clamp(NextEventID, 0, ProgressEvents.Count);
			
			if(i == ProgressEvents.Count)
				return float.MaxValue;
			
			return GetProgressEvent(i).progress;
	}}
	
	
	[Header("Visual Options")]
	public float PipeColorization;
	
	public Color WaterColorTint = Color.white;
	public float WaterTexScale = 20;
	public float WaterTexFPS = 15;
	
	public Material WaterMaterial;
	
	public string WaterTexPath = string.Empty;
	
	private Texture2D[] water_frames;
	private int water_frame_id;
	
	public Texture current_tex { get { return water_frames[water_frame_id]; } }
	
	private float water_frame_next_time = -1;
	
	private void UpdateWaterFrames()
	{
		// Wave phase in radians, cycling from 0 to 2π WaveFreq times per second.
		float wave_time = Time.time * WaveFreq % 1f * Mathf.PI * 2;
		
		foreach(Pipe pipe in pipes)
		{
			pipe.SetWaterParams(current_tex, WaterTexScale, WaterColorTint);
			
			pipe.SetPipeColorization(PipeColorization);
			pipe.SetWave(WaveAmpl, wave_time);
			pipe.SetAbsoluteProgress(PipeProgress, pipe.isBallon ? InflationLengthBallon : InflationLength);
		}
		
		// Advances at most one frame per call, at roughly WaterTexFPS.
		if(Time.time > water_frame_next_time)
		{
			water_frame_id = (water_frame_id + 1) % water_frames.Length;
			water_frame_next_time = Time.time + 1f/WaterTexFPS;
		}
	}
	
	private static Texture2D[] LoadFrames(string path, bool compress = false)
	{
		UnityEngine.Object[] src = Resources.LoadAll(path, typeof(Texture2D));
		
		Texture2D[] tex = new Texture2D[src.Length];
		for(int i = 0; i < src.Length; i++)
		{
			tex[i] = src[i] as Texture2D;
		}
		
		return tex;
	}
	
	private void Awake()
	{
		water_frames = LoadFrames(WaterTexPath);
		
		ParseProgressEvents();
	}
	
	/// <summary>
	/// Each entry has the form "progress name", so "120 &lt;door" gives progress 120, name "door"
	/// and isOn. A "&lt;" or "&gt;" anywhere in the name sets its flag and is removed, so "120
	/// &lt;" alone yields an unnamed marker like the ones InitPipeLine adds for balloon pipes.
	/// </summary>
	private void ParseProgressEvents()
	{
		ProgressEvents = new List<ProgressEvent>();
		
		if(ProgressEventsInfo != null)
		{
			char[] split = new char[] { ' ' };
			foreach(string info in ProgressEventsInfo)
			{
				string[] pair = info.Trim().Split(split, StringSplitOptions.RemoveEmptyEntries);
				if(pair.Length < 2)
					continue;
				
				float progress;
				if(!float.TryParse(pair[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out progress))
					continue;
				
				string name = pair[1];
				if(string.IsNullOrEmpty(name))
					continue;
				
				bool isOn = name.Contains("<");
				bool isOff = name.Contains(">");
				
				name = name.Replace("<", string.Empty).Replace(">", string.Empty);
				
				AddProgressEvent(progress, isOn, isOff, name);
			}
		}
	}

	/// <summary>
	/// Negative progress is dropped. An unnamed event is kept only when exactly one of isOn and
	/// isOff is set, because ProcessEvent reads that flag to open or close a manual segment.
	/// </summary>
	private void AddProgressEvent(float progress, bool isOn, bool isOff, string name = null)
	{
		if(progress < 0)
			return;
		
		if(string.IsNullOrEmpty(name))
			name = null;
		
		if(name == null && isOn == isOff)
			return;
		
		ProgressEvent evt = new ProgressEvent();
		evt.name = name;
		evt.progress = progress;
		evt.isOn = isOn;
		evt.isOff = isOff;
		
		ProgressEvents.Add(evt);
	}
	
	private void InitPipeLine()
	{
		if(StartingPipe == null)
			return;
		
		double progressMin = 0;
		Vector3 pos = Vector3.zero;
		
		// Build takes progressMin and pos by reference and moves them on, so after the loop
		// progressMin holds the chain's total length.
		for(Pipe pipe = StartingPipe; pipe != null; pipe = pipe.flowEnd1.pipe)
		{
			pipes.Add(pipe);
			
			if(pipe.WaterMaterial == null)
				pipe.WaterMaterial = WaterMaterial;
			
			pipe.Build(ActualSpatialResolution, ref progressMin, ref pos);
			
			// The start marker has isOff and the finish marker has isOn; ProcessEvent reads these
			// going forward as entering and leaving manual flow. For example, ManualSegmentStart
			// 300 with offsets 0 and 10 places the start at 310.
			if(pipe.isBallon && AutoManualSegment)
			{
				AddProgressEvent(pipe.ManualSegmentStart + pipe.ManualStartOffset + ManualStartOffset, 
				                 false, true, null);
				AddProgressEvent(pipe.ManualSegmentFinish + pipe.ManualFinishOffset + ManualFinishOffset, 
				                 true, false, null);
			}
		}
		
		TotalLength = (float)progressMin;
		
		// Sorting happens after every marker is added, because event firing walks the list by
		// index. List.Sort is not stable, so events with equal progress may end up in any order.
		ProgressEvents.Sort((a, b) => a.progress.CompareTo(b.progress));
	}
	
	
	public Vector3 PointAtProgress(float progress)
	{
		int pipe_id = 0;
		return PointAtProgress(progress, ref pipe_id);
	}
	
	/// <summary>
	/// i is both the search start and the found pipe index, so passing the previous result back
	/// helps consecutive lookups. The pipe is chosen by how far progress lies outside its
	/// [ProgressMin, ProgressMax], which is zero inside.
	/// </summary>
	public Vector3 PointAtProgress(float progress, ref int i)
	{
		// Определяем сегмент, через который проходит точка с данным прогрессом
		i = CollectionsUtils.IndexOfLocalMinimum(
			pipes, 
			_pipe => 
			{ 
				float p0 = _pipe.ProgressMin;
				float p1 = _pipe.ProgressMax;
				
				if(progress < p0)
					return Mathf.Abs(progress - p0);
				
				if(progress > p1)
					return Mathf.Abs(progress - p1);
				
				return 0f;
			},
			i
		);
		
		Pipe pipe = pipes[i];
		
		float min = pipe.ProgressMin;
		float max = pipe.ProgressMax;
		float delta = max - min;
		delta = delta > float.Epsilon ? 1f / delta : 1f;
		
		// Определяем точку на пути сегмента
		int lastPoint = pipe.path_points.Count - 1;
		float fraction = Mathf.Clamp01((progress - min) * delta);
		
		// Guesses the point by treating the points as evenly spread, then refines to the point
		// whose w, its progress, is nearest. For example, a range of 100–200 with 11 points and
		// progress 150 starts at point 5.
		int pointid = Mathf.RoundToInt(fraction * lastPoint);
		
		pointid = CollectionsUtils.IndexOfLocalMinimum(
			pipe.path_points,
			pp => Mathf.Abs(progress - pp.w),
			pointid
		);
		
		
		int id0, id1;
		Vector4 _p = pipe.path_points[pointid];
		// Picks the pair of points that brackets progress. Vector4.Lerp clamps its factor, so
		// progress beyond an end point returns that end point.
		if(_p.w <= progress)
		{
			id0 = pointid;
			id1 = Mathf.Min(pointid + 1, lastPoint);
		}
		else
		{
			id0 = Mathf.Max(pointid - 1, 0);
			id1 = pointid;
		}
		
		Vector4 p0 = pipe.path_points[id0];
		Vector4 p1 = pipe.path_points[id1];
		
		min = p0.w;
		max = p1.w;
		delta = max - min;
		delta = delta > float.Epsilon ? 1f / delta : 1f;
		fraction = (progress - min) * delta;
		
		
		// Transform incline and pos to UnityWord
		Vector4 p = Vector4.Lerp(p0, p1, fraction);
		Vector3 p3 = pipe.transform.TransformPoint(new Vector3(p.x, p.y));
		// The returned z is not depth but p.z scaled to world units by the pipe's transform.
		float p4 = pipe.transform.TransformDirection(Vector3.right * p.z).magnitude;
		return new Vector3(p3.x, p3.y, p4);
	}
	
	/// <summary>
	/// Tries one step back and one step forward within the manual bounds, and returns whichever
	/// gives a head point nearer to mp than the current head pp. It prefers the step back on a tie,
	/// and sets moved to false when neither is nearer, which ends the search loop in UpdateFlow.
	/// </summary>
	private float ClosestNextProgress(Vector2 mp, Vector2 pp, float progress, float step, ref int pipe_i, out bool moved)
	{
		float _prev_progress = Mathf.Clamp(progress - step, ManualMin, ManualMax);
		float _next_progress = Mathf.Clamp(progress + step, ManualMin, ManualMax);
		
		Vector2 p_prev = PointAtProgress(_prev_progress, ref pipe_i);
		Vector2 p_next = PointAtProgress(_next_progress, ref pipe_i);

		float l = (mp - pp).sqrMagnitude;
		float ln = (mp - p_prev).sqrMagnitude;
		float lp = (mp - p_next).sqrMagnitude;
		moved = true;
		
		if(ln < l && ln <= lp)
			return _prev_progress;
		
		if(lp < l && lp <= ln)
			return _next_progress;
		
		moved = false;
		return progress;
	}
	
	private void UpdateFlow()
	{
		MouseEmulator me = MonoBehaviourSingleton<MouseEmulator>.Instance;
		Vector2 MousePos = me.GetPos();
		Vector2 MouseMove = MousePos - PrevMousePos;
		
		if(!StopFlow)
		{
			float lossRadius = LossRadiusScale * InteractionRadius;
			
			if(ManualFlow)
			{
				PipeProgress = Mathf.Clamp(PipeProgress, ManualMin, ManualMax);
				int preview_pipe_i = 0;
				Vector2 pp = PointAtProgress(PipeProgress, ref preview_pipe_i);
				
				if(me.GetButtonDown(0))
				{
					if(!MousePosInitialized)
					{
						MousePosInitialized = true;
						PrevMousePos = MousePos;
						MouseMove = Vector2.zero;
					}
					
					// Holding starts only if the press lands within InteractionRadius of the flow
					// head.
					if((MousePos - pp).magnitude <= InteractionRadius)
						ManualHold = true;
				}
				else
				if(me.GetButtonUp(0))
				{
					ManualHold = false;
					MousePosInitialized = false;
				}
				
				if(ManualHold)
				{
					// если движемся быстро  - промежуточные отрезки пропускаются
					// пример: если много разрешения, то 
					// при быстром движении назад-вперед
					// мы можем пропустить несколько событий
					int samples = Mathf.CeilToInt(MouseMove.magnitude / ActualSpatialResolution);
					// Example: a 25 pixel move at resolution 8 gives 4 samples at t = 0, 1/3, 2/3
					// and 1 along the mouse path. At each sample the head is stepped along the
					// pipe for as long as it keeps getting closer.
					int lastSample = Mathf.Max(samples - 1, 1);
					for(int j = 0; j < samples; j++)
					{
						float j_to_ab = (float)j / lastSample;
						Vector2 _mouse_p = Vector2.Lerp(PrevMousePos, MousePos, j_to_ab);
						
						// проверяем возможность (или невозможность)
						// срабатывания события
						bool continue_search = true;
						while(continue_search)
						{
							PipeProgress = ClosestNextProgress(
								_mouse_p, pp,
								PipeProgress, 
								ActualSpatialResolution, 
								ref preview_pipe_i, out continue_search
							);
							
							// it is OPTIMIZATION!!!!!
							if(continue_search)
								pp = PointAtProgress(PipeProgress, ref preview_pipe_i);
						}
					}
					
					// также потоку не воспрещается дополнительно двигаться по инерции
					if((MousePos - pp).magnitude < lossRadius)
						ManualHoldTime = Time.time;
				}
				
				// ManualHoldTime is refreshed only while holding with the mouse within lossRadius
				// of the head, which is 75 with the defaults. After RetreatDelay seconds without a
				// refresh, holding ends and progress slides back against the flow direction at
				// RetreatSpeed.
				if(Time.time > ManualHoldTime + RetreatDelay)
				{
					ManualHold = false;
					PipeProgress -= Time.deltaTime * RetreatSpeed * Mathf.Sign(FlowSpeed);
				}
				
				PipeProgress = Mathf.Clamp(PipeProgress, ManualMin, ManualMax);
				
				// разрешим проходить за торцы участков, для имтации заворота
				float offset = ActualSpatialResolution * .5f;
				// Within half a step of the far bound, progress jumps half a step past it. Events
				// fire only when progress is strictly beyond them, so this lets the closing marker
				// at the bound be crossed.
				if(FlowSpeed > 0)
				{
					if(PipeProgress >= ManualMax - offset)
						PipeProgress = ManualMax + offset;
				}
				else
				{
					if(PipeProgress <= ManualMin + offset)
						PipeProgress = ManualMin - offset;
				}
			}
			else
			{
				PipeProgress += Time.deltaTime * FlowSpeed;
				
				MousePosInitialized = false;
			}
			
			PipeProgress = Mathf.Clamp(PipeProgress, 0, TotalLength + InflationLength);
			
			// разница между прошлым и теперешним прогрессом
			float progressDelta = PipeProgress - PrevProgress;
			
			// задержка между скоростью обработки сообщений и скоростью обновления визуальных каналов
			while(true)
			{
				// Fires one event per pass. ProcessEvent may reset PipeProgress to a manual bound
				// and the loop re-reads it each pass, so entering a manual segment stops further
				// events in the same frame. Going back, the index is stepped first and the event
				// is replayed with forward set to false.
				if(progressDelta > 0)
				{
					// если прогресс больше, чем призошедшие события 
					if(PipeProgress > NextEventProgress)
					{
						ProcessEvent(NextEventID, true);
						NextEventID = Mathf.Clamp(NextEventID + 1, 0, ProgressEvents.Count);
					}
					else
						break;
				}
				else if(progressDelta < 0)
				{
					// если прогресс меньше, чем призошедшие события 
					if(PipeProgress < PrevEventProgress)
					{
						NextEventID = Mathf.Clamp(NextEventID - 1, 0, ProgressEvents.Count);
						ProcessEvent(NextEventID, false);
					}
					else
						break;
				}
				else
					break;
			}
			
			PrevProgress = PipeProgress;
		}
		
		// This is updated even while StopFlow is set, so the next frame's MouseMove starts from
		// the current position.
		PrevMousePos = MousePos;
	}
	
	
	
	
	// Forward Manual Flow   : from Start to Finish
	// Backward Manual Flow  : then Finish to Start
	
	private ProgressEvent FindManualFlowEvent(int i, bool forward, bool expected_value)
	{
		// Scans from the neighbour of i in the given direction for an unnamed marker whose flag
		// (isOn going forward, isOff going backward), once inverted, equals expected_value.
		int dir = forward ? 1 : -1;
		i += dir;
		while(i >= 0 && i < ProgressEvents.Count)
		{
			ProgressEvent evt = ProgressEvents[i];
			if(evt.name == null)
			{
				bool invValue = forward ? evt.isOn : evt.isOff;
				if((!invValue) == expected_value)
					return evt;
			}
			
			i += dir;
		}
		
		return null;
	}
	
	private void ProcessEvent(int i, bool forward)
	{
		ProgressEvent evt = GetProgressEvent(i);
		
		if(evt.name == null)
		{
			// Going forward, an isOff marker asks to enter manual flow, and going backward an isOn
			// marker does. Entering needs a partner marker further along to bound the segment,
			// while leaving always happens.
			bool needFlowOn = !(forward ? evt.isOn : evt.isOff);
			
			ProgressEvent pair = FindManualFlowEvent(i, forward, !needFlowOn);
			
			if(pair != null || !needFlowOn)
			{	
				ManualFlow = needFlowOn;
				
				if(ManualFlow)
				{
					// Example: markers at 310 and 590 crossed forward give bounds 310–590 with
					// progress 310, and crossed backward at 590 they give the same bounds with
					// progress 590.
					if(forward)
					{
						ManualMin = evt.progress;
						ManualMax = pair.progress;
						PipeProgress = ManualMin;
					}
					else
					{
						ManualMin = pair.progress;
						ManualMax = evt.progress;
						PipeProgress = ManualMax;
					}
					
					PipeProgress = Mathf.Clamp(PipeProgress, ManualMin, ManualMax);
					
					ManualHold = false;
					ManualHoldTime = Time.time;
				}
			}
			
			return;
		}
		
		// If Messenger has an entry for the key, the event goes to Messenger and, when
		// forceBrodcastFSM is set, also to PlayMaker; otherwise it goes only to PlayMaker.
		if(Messenger.eventTable.ContainsKey(progressEventType))
		{
			Messenger.Broadcast<ProgressEvent>(progressEventType, evt);
			
			if(forceBrodcastFSM)
				PlayMakerFSM.BroadcastEvent(evt.name);
		}
		else 
		{
			// Broadcast it as PlayMakerFSM event
			PlayMakerFSM.BroadcastEvent(evt.name);
		}
		return;
	}
	
	/// <summary>
	/// Start runs after Awake has created ProgressEvents, so the balloon markers can be added
	/// before the sort.
	/// </summary>
	private void Start()
	{
		InitPipeLine();
		UpdateWaterFrames();
	}
	
	private void Update()
	{
		UpdateFlow();
		UpdateWaterFrames();
	}
}

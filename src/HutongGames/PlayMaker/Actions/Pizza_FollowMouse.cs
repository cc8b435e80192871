/*
 * Drives a PlayMaker state in which a held mouse drags a game object along the straight line
 * through point1 and point2, growing it while the button is down. OnEnter places the entry and
 * exit points on a circle around the world origin whose radius is half the owner's mesh-bounds
 * width, and sends WrongEnterPoint if the mouse starts far from both. Each OnUpdate projects the
 * mouse onto the line with UrovnenieIndex and moves the object to that projection minus an offset
 * captured once per press. It also writes the mouse's approach speed into speedAnim and sends Cut
 * when the object reaches the end opposite its start. Five updates must pass after entry, or after
 * TriggetEnter was false, before any movement or cut happens.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("FF2_Custom")]
	public class Pizza_FollowMouse: FsmStateAction
	{
		[RequiredField]
		public FsmOwnerDefault movementGO;	//основной GameObject, двигающийся по сплайну
		public FsmGameObject animation;		//анимация, которая будет проигрываться в пути
		public FsmInt Iteration;			//значение, которое меняет на ненулевое случае, если происходит резка по линии, внутренней или внешней по отношению к оси (ось это диаметр диска)
		public FsmInt distancePoint;		//значение, показывающее, от какого края начат срез
		public FsmFloat angle;				//если мы вырезаем линией наклоненной под локальным радиусом окружности, то этот параметр характеризует угол наклона линии среза
		public FsmFloat needDistance;		//расстояние нужной от места, которое может пропустить игрок до сплайна
		public FsmFloat speedAnim;			//значение для ускорения указанной анимации
		public FsmFloat scaleMultiplier;	//на сколько раз будет увеличен игровой объект, двигающийся по сплайну
		public FsmFloat ScaleTime;			//время, которое тратется на увеличение игрового объекта, двигающегося по сплайну
		public FsmFloat divideKoef;			//параметр определяющий, при какой дистанции от точки входа в сплайн указанная анимация будет иметь минимальное дефолтное значение 1
		public FsmFloat z;					//z-координата игрового объекта, двигающегося по сплайну
		public FsmVector3 point1;			//точка, определяющая центр сплайна (круга в нашем случае)
		public FsmVector3 point2;			//аналогично
		public FsmVector3 StartPos;			//стартовая позиция игрового объекта, двигающегося по сплайну
		public FsmBool TriggetEnter;		//в случае, если курсор зашел в круг или стал рядом с кругом в округе
		public FsmBool resetZ;				//возвращать ли z-координату стартовой позиции при отпускании среза
		public FsmBool OnMouseDown;
		public FsmEvent WrongEnterPoint;	//срез не верен при неверной начальной позиции курсора
		public FsmEvent Cut;				//срез
		public FsmEvent onMouseUp;			//отпускание среза

		private Transform _transfGO;
		private Vector3 _colliderCenter;
		private Vector3 scale;		
		private Vector3 _delta;	// offset from delta to track
		private Vector3 _startPos;
		private Vector3 InPos;
		private Vector3 OutPos;
		private float currentTime;
		private float storeResult;	
		private float lerpTime;
		private float storeResultY;
		private float storeResultX;
		private float storeResultY1;
		private float storeResultX1;
		private float mouseX;
		private float mouseY;
		private float divideKoeftemp;
		private float distance;			//дистанция от точки до сплайна
		private float tempX;
		private float tempY;
		private float tempC;
		private float i1;
		private float i2;
		private float i3;
		private float ii1;
		private float ii2;
		private float ii3;
		private float radius;
		private float[] formulaParams;	//массив, в котором хранятся параметры для определения дистанции
		private float[] tempForformula;	
		private int frame;
		/// <summary>
		/// Counts updates up to 5 as a warm-up; it is reset to 0 whenever TriggetEnter is false.
		/// </summary>
		private int deepEnterIndex;
		private bool firstFrame;		//первый отклик листенкра

		public Pizza_FollowMouse()
		{
			// Makes z a none-able variable; left as None, the object keeps its starting z.
			z = new FsmFloat { UseVariable = true};
		}

		public override void OnEnter()
		{
			currentTime = 0f;		
			storeResult = 0f;
			lerpTime = 0f;
			storeResultY = 0f;
			storeResultX = 0f;
			storeResultY1 = 0f;
			storeResultX1 = 0f;
			mouseX = 0f;
			mouseY = 0f;
			divideKoeftemp = 0f;
			distance = 0f;
			tempX = 0f;
			tempY = 0f;
			tempC = 0f;
			i1 = 0f;
			i2 = 0f;
			i3 = 0f;
			ii1 = 0f;
			ii2 = 0f;
			ii3 = 0f;
			radius = 0f;
			firstFrame = false;
			_delta = Vector3.zero;
			// Iterations 1 and 2 flip the sign of speedAnim, so the same mouse motion plays the
			// animation backwards.
			if (Iteration.Value == 1 || Iteration.Value == 2)
			{
				divideKoeftemp = -divideKoef.Value;
			}
			else
			{
				divideKoeftemp = divideKoef.Value;
			}
			// For angle 0 and radius 5, InPos is (5,0,0) and OutPos is (-5,0,0).
			radius = base.Owner.GetComponent<MeshRenderer>().bounds.size.x / 2;
			float inY = radius * Mathf.Sin(angle.Value * Mathf.Deg2Rad);
			float inX = radius * Mathf.Cos(angle.Value * Mathf.Deg2Rad);
			float outY = radius * Mathf.Sin((angle.Value + 180) * Mathf.Deg2Rad);
			float outX = radius * Mathf.Cos((angle.Value + 180) * Mathf.Deg2Rad);
			mouseX = Camera.main.ScreenToWorldPoint (new Vector3 (InputMT.mousePosition.x, 0, 0)).x;
			mouseY = Camera.main.ScreenToWorldPoint (new Vector3 (0, InputMT.mousePosition.y, 0)).y;
			Vector3 mousePos = new Vector3 (mouseX, mouseY, 0);
			InPos = new Vector3(inX, inY, 0);
			OutPos = new Vector3(outX, outY, 0);
			// The test is skipped when OnMouseDown was set beforehand; the flag is cleared right
			// after, so it only waives this entry.
			if (!OnMouseDown.Value && Vector3.Distance(mousePos, InPos) > needDistance.Value && Vector3.Distance(mousePos, OutPos) > needDistance.Value)
			{
				Fsm.Event(WrongEnterPoint);
			}
			OnMouseDown.Value = false;
			storeResult = lerpTime = currentTime = 0f;
			deepEnterIndex = 0;
			frame = 0;
			// Clamping keeps ScaleTime non-negative and scaleMultiplier at least 1, so holding
			// never shrinks the object.
			if (this.ScaleTime.Value < 0f)
			{
				this.ScaleTime.Value = 0f;
			}
			_transfGO = Fsm.GetOwnerDefaultTarget (movementGO).transform;
			scale = _transfGO.localScale;
			_startPos = _transfGO.position;
			if (scaleMultiplier.Value < 1)
			{
				scaleMultiplier.Value = 1;
			}
		}

		public override void OnUpdate()
		{
			if (InputMT.GetMouseButtonDown (0))
			{
				firstFrame = true;
				scale = _transfGO.localScale;
			}
			if (InputMT.GetMouseButton (0))
			{
				if (deepEnterIndex >= 5)
				{
					// Captured once per press after warm-up, the offset keeps the object at its
					// current distance from the projection instead of snapping onto it; at exactly
					// (-1000,-1000,0) no offset is kept.
					if (_transfGO.position != new Vector3(-1000, -1000, 0))
					{
						if (firstFrame)
						{
							formulaParams = UrovnenieIndex();
							_delta = new Vector3(formulaParams[3], formulaParams[4], _transfGO.position.z) - _transfGO.position;
							firstFrame = false;
						}
					}
					else 
					{
						_delta = Vector3.zero;
					}
				}
				// Two mouse sample slots alternate by frame; either way distance is the older
				// sample's distance from point1*1.5 minus the newer one's, positive when
				// approaching. Going from 3 to 2 units with divideKoef 0.5 gives speedAnim 2, or
				// -2 under Iteration 1 or 2.
				if (frame == 0)
				{
					float mouseX = InputMT.mousePosition.x;
					float mouseY = InputMT.mousePosition.y;
					storeResultY = Camera.main.ScreenToWorldPoint (new Vector3 (0, mouseY, 0)).y;
					storeResultX = Camera.main.ScreenToWorldPoint (new Vector3 (mouseX, 0, 0)).x;
					float DT1 = Vector3.Distance (new Vector3 (storeResultX, storeResultY, 0), point1.Value*1.5f);
					float DT = Vector3.Distance (new Vector3 (storeResultX1, storeResultY1, 0), point1.Value*1.5f);
					distance = -DT1+DT;
					speedAnim.Value = distance/divideKoeftemp;
					this.mouseX = storeResultX;
					this.mouseY = storeResultY;
				}
				else
				{
					float mouseX = InputMT.mousePosition.x;
					float mouseY = InputMT.mousePosition.y;
					storeResultY1 = Camera.main.ScreenToWorldPoint (new Vector3 (0, mouseY, 0)).y;
					storeResultX1 = Camera.main.ScreenToWorldPoint (new Vector3 (mouseX, 0, 0)).x;
					float DT1 = Vector3.Distance (new Vector3 (storeResultX, storeResultY, 0), point1.Value*1.5f);
					float DT = Vector3.Distance (new Vector3 (storeResultX1, storeResultY1, 0), point1.Value*1.5f);
					distance = DT1-DT;
					speedAnim.Value = distance/divideKoeftemp;
					this.mouseX = storeResultX1;
					this.mouseY = storeResultY1;
				}
				// Before entry the speed is zeroed and the warm-up and offset capture start over.
				if (!TriggetEnter.Value)
				{
					speedAnim.Value = 0;
					firstFrame = true;
					deepEnterIndex = 0;
				}
				// With scale 1, multiplier 2 and ScaleTime 0.5, after 0.25 s the scale is 1.5;
				// Mathf.Lerp clamps lerpTime past 1.
				currentTime += Time.deltaTime;
				lerpTime = currentTime / ScaleTime.Value;
				storeResult = Mathf.Lerp( scale.x, scale.x * scaleMultiplier.Value, lerpTime);
				_transfGO.localScale = new Vector3(storeResult, storeResult, scale.z);
				formulaParams = UrovnenieIndex();
				// Perpendicular distance from the stored mouse point to the line A*x+B*y+C=0 held
				// in slots 0 to 2.
				distance = Mathf.Abs(formulaParams[0] * this.mouseX + formulaParams[1] * this.mouseY + formulaParams[2]) / Mathf.Sqrt(Mathf.Pow(formulaParams[0], 2) + Mathf.Pow(formulaParams[1], 2));
				// TriggetEnter latches true here, so later frames stay in this branch even if the
				// mouse drifts off the line.
				if (distance < needDistance.Value || TriggetEnter.Value)
				{
					animation.Value.GetComponent<Animation> ().enabled = true;
					if (deepEnterIndex >= 5)
					{
						// The start side is picked once per cut: near OutPos gives 1, near InPos
						// gives 2; if both are near, the first wins.
						if (Vector3.Distance(new Vector3(StartPos.Value.x, StartPos.Value.y, 0), OutPos) < 100 && distancePoint.Value == 0)
						{
							distancePoint.Value = 1;
						}
						if (Vector3.Distance(new Vector3(StartPos.Value.x, StartPos.Value.y, 0), InPos) < 100 && distancePoint.Value == 0)
						{
							distancePoint.Value = 2;
						}
						formulaParams = UrovnenieIndex();	
						// The object moves only while the target stays within 1.05 radius of the
						// owner in XY; otherwise it stays put and speedAnim is zeroed.
						if (Vector3.Distance(new Vector3(formulaParams[3], formulaParams[4], z.IsNone ? _startPos.z : z.Value) - _delta, new Vector3(Owner.transform.position.x, Owner.transform.position.y, z.IsNone ? _startPos.z : z.Value)) <= (radius*1.05f))
						{
							_transfGO.position = new Vector3(formulaParams[3], formulaParams[4], z.IsNone ? _startPos.z : z.Value) - _delta;
						}
						else
						{
							speedAnim.Value = 0;
						}
						// Cut fires when the object comes within 200 units of the end opposite its
						// start, then distancePoint clears so the next cut picks its side again.
						switch (distancePoint.Value)
						{
						case 0:
							{
								break;
							}
						case 1:
							{
								if (Vector3.Distance(new Vector3(_transfGO.position.x, _transfGO.position.y, 0), InPos) < 200f)
								{
									Fsm.Event(Cut);
									distancePoint.Value = 0;
								}
								break;
							}
						case 2:
							{ 
								if (Vector3.Distance(new Vector3(_transfGO.position.x, _transfGO.position.y, 0), OutPos) < 200f)
								{
									Fsm.Event(Cut);
									distancePoint.Value = 0;
								}
								break;
							}
						}
					}
					TriggetEnter.Value = true;
				}
				else
				{
					animation.Value.GetComponent<Animation> ().enabled = false;
				}
			}
			if (InputMT.GetMouseButtonUp (0))
			{
				this.mouseX = Camera.main.ScreenToWorldPoint(new Vector3(InputMT.mousePosition.x, 0, 0)).x;
				this.mouseY = Camera.main.ScreenToWorldPoint(new Vector3(0, InputMT.mousePosition.y, 0)).y;
				Vector3 mousePos = new Vector3 (this.mouseX, this.mouseY, 0);
				// Releasing during warm-up within 10 units of either end point deactivates the
				// animation object.
				if (deepEnterIndex < 5)
				{
					if (Vector3.Distance(mousePos, InPos) < 10f || Vector3.Distance(mousePos, OutPos) < 10f)
					{
						animation.Value.SetActive(false);
					}
				}
				if (resetZ.Value)
				{
					_transfGO.position = new Vector3(_transfGO.position.x, _transfGO.position.y, _startPos.z);
				}
				// When onMouseUp is set, scale is not restored here but in OnExit.
				if (onMouseUp != null)
				{
					Fsm.Event (onMouseUp);
				}
				else
				{
					_transfGO.localScale = new Vector3(scale.x, scale.y, scale.z);
				}
			}
			// Frame toggles 0/1 each update and the warm-up counter stops at 5.
			if (frame == 0)
			{
				frame++;
			}
			else
			{
				frame = 0;
			}
			if (deepEnterIndex < 5)
			{
				deepEnterIndex++;
			}
		}
		
		/// <summary>
		/// Builds the line through point1 and point2 as A*x+B*y+C=0 with A=y2-y1 and B=x1-x2, then
		/// the perpendicular through mouseX, mouseY, and solves both for its foot, returning {A, B,
		/// C, footX, footY}. The solve divides by x1-x2, so the points need different x. Points
		/// (0,0) and (10,0) with mouse (3,4) give A=0, B=10, C=0, foot (3,0) and distance 4.
		/// </summary>
		private float[] UrovnenieIndex() //расчет коэффициентов для дистанции по формулам
		{	
			i2 = point1.Value.x - point2.Value.x;
			i1 = -(point1.Value.y - point2.Value.y);
			i3 = -(-point2.Value.x * (point1.Value.y - point2.Value.y) - -point2.Value.y * (point1.Value.x - point2.Value.x));
			ii1 = i2;
			ii2 = -i1;
			ii3 = -mouseX * i2 + i1 * mouseY;
			tempX = i1 * (-ii2 / ii1) + i2;
			tempC = -(i3 + i1 * (-ii3 / ii1));
			tempY = tempC / tempX;
			tempX = -(ii3 + ii2 * tempY) / ii1;
			return new float [] {i1, i2, i3, tempX, tempY};
		}

		/// <summary>
		/// Restores the scale captured at entry or at the last press.
		/// </summary>
		public override void OnExit()
		{
			_transfGO.localScale = new Vector3(scale.x, scale.y, scale.z);
		}
	}
}

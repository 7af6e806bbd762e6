using UnityEngine;

namespace Base
{
	/// <summary>
	/// Base transition.
	/// </summary>
	public class BaseTransition : BaseMonoBehaviour 
	{
		/// <summary>
		/// The transition in type.
		/// </summary>
		public enum TransitionInType
		{		
			fade,
			left,
			right,
			down,
			up,
			front,
			back,
			grow,
			rotateX,
			rotateY,
			rotateZ
		}

		/// <summary>
		/// The transition out type.
		/// </summary>
		public enum TransitionOutType
		{
			fade,
			left,
			right,
			down,
			up,
			front,
			back,
			shrink,			
			rotateX,
			rotateY,
			rotateZ
		}

		/// <summary>
		/// The transition in auto start.
		/// </summary>
		public bool transitionInAutoStart;

		/// <summary>
		/// The transition in available.
		/// </summary>
		public bool transitionInAvailable;

		/// <summary>
		/// The transition in wait.
		/// </summary>
		public float transitionInWait;

		/// <summary>
		/// The transition In time.
		/// </summary>
		public float transitionInTime = 0.5f;

		/// <summary>
		/// The type of the transition in.
		/// </summary>
		public TransitionInType transitionInType;

		/// <summary>
		/// The on transition in.
		/// </summary>
		[HideInInspector]
		public bool onTransitionIn;

		/// <summary>
		/// The transition out auto start.
		/// </summary>
		public bool transitionOutAutoStart;	

		/// <summary>
		/// The transition out available.
		/// </summary>
		public bool transitionOutAvailable;	

		/// <summary>
		/// The transition out wait.
		/// </summary>
		public float transitionOutWait;

		/// <summary>
		/// The transition out time.
		/// </summary>
		public float transitionOutTime = 0.5f;

		/// <summary>
		/// To destroy the object when the transition out ends or not.
		/// </summary>
		public bool transitionOutDestroy;

		/// <summary>
		/// The type of the transition out.
		/// </summary>
		public TransitionOutType transitionOutType;

		/// <summary>
		/// The on transition out.
		/// </summary>
		[HideInInspector]
		public bool onTransitionOut;

		/// <summary>
		/// The position change.
		/// </summary>
		protected bool posChange;

		/// <summary>
		/// The alpha change.
		/// </summary>
		protected bool alphaChange;

		/// <summary>
		/// The angle change.
		/// </summary>
		protected bool angleChange;

		/// <summary>
		/// The scale change.
		/// </summary>
		protected bool scaleChange;

		/// <summary>
		/// The time.
		/// </summary>
		protected float time;

		/// <summary>
		/// To use the scaled time or the unscaled.
		/// </summary>
		public bool useScaledTime = true;

		/// <summary>
		/// The original data.
		/// </summary>
		protected ObjectData originalData = new ObjectData();

		/// <summary>
		/// The other data.
		/// </summary>
		protected ObjectData otherData = new ObjectData();

		/// <summary>
		/// The transition move.
		/// </summary>
		protected float transitionMove = 10;

		/// <summary>
		/// The object data.
		/// </summary>
		protected class ObjectData
		{
			/// <summary>
			/// Snapshot of one pose: local Euler angles, world position, local scale and alpha.
			/// </summary>
			public Vector3 angle = Vector3.zero;
			public Vector3 pos = Vector3.zero;
			public Vector3 scale = Vector3.one;
			public float alpha = 1.0f;
		}

		#region Static functions

		/// <summary>
		/// Starts the transition in.
		/// </summary>
		/// <param name="g">G.</param>
		/// <param name="type">Type.</param>
		/// <param name="wait">Wait.</param>
		/// <param name="time">Time.</param>
		public static BaseTransition StartTransitionIn(GameObject g, TransitionInType type, 
			float wait, float time)
		{
			BaseTransition component = g.GetComponent<BaseTransition>();
			if (component == null)
			{
				component = g.AddComponent<BaseTransition>();
			}

			// A transition in that is already running keeps its own settings; the arguments are
			// ignored and the running component is returned.
			if (!component.onTransitionIn)
			{
				component.transitionInTime = time;
				component.transitionInType = type;
				component.transitionInWait = wait;
				component.StartTransitionIn();
			}

			return component;
		}

		/// <summary>
		/// Starts the transition out.
		/// </summary>
		/// <param name="g">G.</param>
		/// <param name="type">Type.</param>
		/// <param name="wait">Wait.</param>
		/// <param name="time">Time.</param>
		/// <param name="destroy">If set to <c>true</c> destroy.</param>
		public static BaseTransition StartTransitionOut(GameObject g, TransitionOutType type, float wait, 
			float time, bool destroy)
		{
			BaseTransition component = g.GetComponent<BaseTransition>();
			if (component == null)
			{
				component = g.AddComponent<BaseTransition>();
			}

			// A transition out that is already running keeps its own settings, including the
			// destroy flag; the arguments are ignored.
			if (!component.onTransitionOut)
			{
				component.transitionOutTime = time;
				component.transitionOutType = type;
				component.transitionOutWait = wait;
				component.transitionOutDestroy = destroy;
				component.StartTransitionOut();
			}

			return component;
		}
		#endregion

		#region Unity Functions

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start()
		{
			// A transition started from code before Start wins over the auto-start flags. Auto in
			// takes priority, and an auto out is then chained when the in ends.
			if (!onTransitionIn && !onTransitionOut)
			{
				if (transitionInAutoStart)
				{
					StartTransitionIn();
				}
				else
				{
					if (transitionOutAutoStart)
					{
						StartTransitionOut();
					}
				}
			}
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update()
		{
			// If both flags are set, only the out transition advances.
			if (onTransitionOut)
			{
				UpdateTransitionOut();
			}
			else
			{
				if (onTransitionIn)
				{
					UpdateTransitionIn();
				}
			}
		}
		#endregion

		#region Transitions Functions

		/// <summary>
		/// Starts the transition in.
		/// </summary>
		public void StartTransitionIn()
		{						
			if (!onTransitionIn)
			{
				// A running out transition is undone first, so the saved original is the resting
				// pose rather than a partly faded or moved one.
				if (onTransitionOut)
				{
					RestoreOriginalData();
					onTransitionOut = false;
				}
				// An object hidden by a finished out transition is reactivated here.
				gameObject.SetActive(true);
				// Cleared so Start does not start the transition a second time.
				transitionInAutoStart = false;
				onTransitionIn = true;

				SaveOriginalData();
				InitOtherData();
				// An object with no alpha has nothing to fade back to, so the target becomes fully
				// opaque.
				if (GetColorAlpha() <= 0.0f)
				{
					originalData.alpha = 1.0f;
				}

				// For a transition in, otherData is the start state and originalData the end
				// state; the object is put in the start state at once.
				otherData.alpha = 0.0f;
				ChangeColorAlpha(0.0f, false);
				alphaChange = true;

				time = 0.0f;
				posChange = scaleChange = angleChange = false;

				switch (transitionInType)
				{
					case TransitionInType.left:
						// The object is shifted transitionMove units, 10 by default, and that
						// shifted position becomes the start, so left slides in from the positive
						// x side.
						ChangePosX(transform.position.x + transitionMove, false);
						otherData.pos.x = transform.position.x;
						posChange = true;
						break;

					case TransitionInType.right:
						ChangePosX(transform.position.x - transitionMove, false);
						otherData.pos.x = transform.position.x;
						posChange = true;
						break;

					case TransitionInType.up:
						ChangePosY(transform.position.y - transitionMove, false);
						otherData.pos.y = transform.position.y;
						posChange = true;
						break;

					case TransitionInType.down:
						ChangePosY(transform.position.y + transitionMove, false);
						otherData.pos.y = transform.position.y;
						posChange = true;
						break;

					case TransitionInType.front:
						ChangePosZ(transform.position.z - transitionMove, false);
						otherData.pos.z = transform.position.z;
						posChange = true;
						break;

					case TransitionInType.back:
						ChangePosZ(transform.position.z + transitionMove, false);
						otherData.pos.z = transform.position.z;
						posChange = true;
						break;

					case TransitionInType.grow:
						ChangeScale(0, 0, 0, false);
						otherData.scale.x = transform.localScale.x;
						otherData.scale.y = transform.localScale.y;
						otherData.scale.z = transform.localScale.z;
						scaleChange = true;
						break;

					case TransitionInType.rotateX:
						// The start angle is stored before the change and not read back, because
						// localEulerAngles returns angles within 0 to 360 and the lerp would then
						// span no turn.
						otherData.angle.x = transform.localEulerAngles.x - 360;
						ChangeRotX(transform.localEulerAngles.x - 360, false);
						angleChange = true;
						break;

					case TransitionInType.rotateY:
						otherData.angle.y = transform.localEulerAngles.y - 360;
						ChangeRotY(transform.localEulerAngles.y - 360, false);
						angleChange = true;
						break;

					case TransitionInType.rotateZ:
						otherData.angle.z = transform.localEulerAngles.z - 360;
						ChangeRotZ(transform.localEulerAngles.z - 360, false);
						angleChange = true;
						break;
				}
			}
		}

		/// <summary>
		/// Updates the transition in.
		/// </summary>
		protected virtual void UpdateTransitionIn()
		{
			// time counts from the start of the wait, so the animation fills the span from wait to
			// wait plus duration.
			time += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
			// Checked before the interpolating branch, so a zero duration ends here without
			// dividing by zero, and the end pose is snapped exactly.
			if (time >= transitionInWait + transitionInTime)
			{
				RestoreOriginalData();
				onTransitionIn = false;
				if (transitionOutAutoStart)
				{
					StartTransitionOut();
				}
			}
			else if (time >= transitionInWait)
			{
				// SmoothStep eases both ends: with wait 0.2, duration 0.5 and time 0.45 the raw
				// rate 0.5 stays 0.5, while a raw 0.25 becomes 0.15625.
				float rate = Mathf.SmoothStep(0,1,((time - transitionInWait)/transitionInTime));
				if (alphaChange)
				{
					ChangeColorAlpha(Mathf.Lerp(otherData.alpha, originalData.alpha, rate), false);
				}
				if (scaleChange)
				{
					ChangeScale(Vector3.Lerp(otherData.scale, originalData.scale, rate), false);
				}
				if (angleChange)
				{
					ChangeRot(Vector3.Lerp(otherData.angle, originalData.angle, rate), false);
				}
				if (posChange)
				{
					ChangePos(Vector3.Lerp(otherData.pos, originalData.pos, rate), false);
				}
			}
		}

		/// <summary>
		/// Starts the transition out.
		/// </summary>
		public virtual void StartTransitionOut()
		{
			// Runs only when the object is active and no out transition is already running; an
			// inactive object is left as it is.
			if (!onTransitionOut || !gameObject.activeSelf)
			{
				if (gameObject.activeSelf)
				{
					transitionOutAutoStart = false;
					// A running in transition is jumped to its end pose first, so that pose is the
					// one saved.
					if (onTransitionIn)
					{
						RestoreOriginalData();
					}
					onTransitionOut = true;		
					onTransitionIn = false;

					time = 0.0f;
					alphaChange = true;
					posChange = scaleChange = angleChange = false;

					SaveOriginalData();
					InitOtherData();

					// For a transition out, originalData is the start and otherData the end;
					// nothing moves until the first update after the wait.
					otherData.alpha = 0.0f;
					switch (transitionOutType)
					{
						case TransitionOutType.left:
							// Left ends transitionMove units toward negative x, the opposite of
							// where a left transition in starts.
							otherData.pos.x = transform.position.x - transitionMove;
							posChange = true;
							break;

						case TransitionOutType.right:
							otherData.pos.x = transform.position.x + transitionMove;
							posChange = true;
							break;

						case TransitionOutType.up:
							otherData.pos.y = transform.position.y + transitionMove;
							posChange = true;
							break;

						case TransitionOutType.down:
							otherData.pos.y = transform.position.y - transitionMove;
							posChange = true;
							break;

						case TransitionOutType.back:
							otherData.pos.z = transform.position.z + transitionMove;
							posChange = true;
							break;

						case TransitionOutType.front:
							otherData.pos.z = transform.position.z - transitionMove;
							posChange = true;
							break;

						case TransitionOutType.shrink:
							otherData.scale = Vector3.zero;
							scaleChange = true;
							break;

						case TransitionOutType.rotateX:
							// A full turn of -360 degrees; the lerp uses these raw values, so the
							// turn is not lost to angle wrapping.
							otherData.angle.x = transform.localEulerAngles.x - 360;
							angleChange = true;
							break;

						case TransitionOutType.rotateY:
							otherData.angle.y = transform.localEulerAngles.y - 360;
							angleChange = true;
							break;

						case TransitionOutType.rotateZ:
							otherData.angle.z = transform.localEulerAngles.z - 360;
							angleChange = true;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Updates the transition out.
		/// </summary>
		protected virtual void UpdateTransitionOut()
		{
			time += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
			if (time >= transitionOutTime + transitionOutWait)
			{
				// Restoring before deactivating leaves the hidden object with its original pose
				// and alpha, ready for the next transition in.
				RestoreOriginalData();
				gameObject.SetActive(false);
				onTransitionOut = false;

				if (transitionOutDestroy)
				{
					// Destroy runs after deactivation, so the object never shows its restored
					// pose.
					Destroy(gameObject);
				}
			}
			else if (time >= transitionOutWait)
			{
				float rate = Mathf.SmoothStep(0, 1, ((time - transitionOutWait) / transitionOutTime));
				if (alphaChange)
				{
					ChangeColorAlpha(Mathf.Lerp(originalData.alpha, otherData.alpha, rate), false);
				}
				if (scaleChange)
				{
					ChangeScale(Vector3.Lerp(originalData.scale, otherData.scale, rate), false);
				}
				if (angleChange)
				{
					ChangeRot(Vector3.Lerp(originalData.angle, otherData.angle, rate), false);
				}
				if (posChange)
				{
					ChangePos(Vector3.Lerp(originalData.pos, otherData.pos, rate), false);
				}
			}
		}

		/// <summary>
		/// Saves the original data.
		/// </summary>
		protected virtual void SaveOriginalData()
		{
			originalData.angle = transform.localEulerAngles;
			originalData.pos = transform.position;
			originalData.scale = transform.localScale;
			originalData.alpha = GetColorAlpha();
		}

		/// <summary>
		/// Inits the other data.
		/// </summary>
		protected virtual void InitOtherData()
		{
			// Starting as a copy of the current state means only the channel a transition sets
			// differs, so the other channels stay constant during the lerp.
			otherData.angle = transform.localEulerAngles;
			otherData.pos = transform.position;
			otherData.scale = transform.localScale;
			otherData.alpha = GetColorAlpha();
		}

		/// <summary>
		/// Restores the original data.
		/// </summary>
		protected virtual void RestoreOriginalData()
		{
			// Only the channels the current transition touched are written back.
			if (angleChange)
			{
				ChangeRot(originalData.angle, false);
			}
			if (posChange)
			{
				ChangePos(originalData.pos, false);
			}
			if (scaleChange)
			{
				ChangeScale(originalData.scale, false);
			}
			if (alphaChange)
			{
				ChangeColorAlpha(originalData.alpha, false);
			}
		}
		#endregion
	}
}

using UnityEngine;
using UnityEngine.UI;
using System;

namespace Base
{
	/// <summary>
	/// Base simple effects ui.
	/// </summary>
	public class BaseSimpleEffectsUI : BaseMonoBehaviour 
	{
		/// <summary>
		/// Effect ui type.
		/// </summary>
		public enum EffectUIType
		{
			fadeout,
			fadein,
			flash,
			pulse,
			spin,
			shake
		}

		/// <summary>
		/// The use scaled time.
		/// </summary>
		public bool useScaledTime;

		/// <summary>
		/// The auto start.
		/// </summary>
		public bool autoStart;

		/// <summary>
		/// The auto start effect.
		/// </summary>
		public EffectUIType autoStartEffect;

		/// <summary>
		/// The auto start count.
		/// </summary>
		public int autoStartCount = 1;

		/// <summary>
		/// The auto start time.
		/// </summary>
		public float autoStartTime = 1.0f;		

		/// <summary>
		/// The original angle.
		/// </summary>
		protected float originalAngle;

		/// <summary>
		/// The original position.
		/// </summary>
		protected Vector2 originalPos = Vector2.zero;

		/// <summary>
		/// The original scale.
		/// </summary>
		protected Vector2 originalScale = Vector2.one;

		/// <summary>
		/// The original alpha.
		/// </summary>
		protected float originalAlpha;

		/// <summary>
		/// The count.
		/// </summary>
		protected int count;

		/// <summary>
		/// The infinite.
		/// </summary>
		protected bool infinite;

		/// <summary>
		/// The first.
		/// </summary>
		protected bool first;

		/// <summary>
		/// The remaining time.
		/// </summary>
		protected float remainingTime;

		/// <summary>
		/// The time.
		/// </summary>
		protected float time;

		/// <summary>
		/// The end func.
		/// </summary>
		protected Action endFunc;

		/// <summary>
		/// The on effect.
		/// </summary>
		protected bool onEffect;

		/// <summary>
		/// The type of the effect.
		/// </summary>
		protected EffectUIType effectType;

		/// <summary>
		/// The rect transform.
		/// </summary>
		protected RectTransform rectTransform;

		/// <summary>
		/// The canvas group.
		/// </summary>
		protected CanvasGroup canvasGroup;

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

		#region Unity Functions

		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected void Awake()
		{
			rectTransform = GetComponent<RectTransform>();

			// Alpha effects act on a CanvasGroup, so one is added when missing; later code never
			// checks it for null.
			canvasGroup = GetComponent<CanvasGroup>();
			if (canvasGroup == null)
			{
				canvasGroup = gameObject.AddComponent<CanvasGroup>();
			}
		}

		/// <summary>
		/// Start this instance.
		/// </summary>
		protected void Start()
		{
			if (autoStart)
			{
				StartEffect(autoStartEffect, autoStartCount, autoStartTime);
			}
		}
		#endregion

		#region Effects functions
		/// <summary>
		/// Starts the effect.
		/// </summary>
		/// <param name="g">The game object.</param>
		/// <param name="type">Type.</param>
		/// <param name="count">Count.</param>
		/// <param name="time">Time.</param>
		/// <param name="endFunction">End function.</param>
		public static BaseSimpleEffectsUI StartEffect(GameObject g, EffectUIType type, int count, float time, 
			Action endFunction = null)
		{
			// An existing effect component is reused, so a new effect on the same object replaces
			// the running one instead of stacking a second component.
			BaseSimpleEffectsUI effect = g.GetComponent<BaseSimpleEffectsUI>();
			if (effect == null)
			{
				effect = g.AddComponent<BaseSimpleEffectsUI>();
			}
			effect.StartEffect(type, count, time, endFunction);

			return effect;
		}

		/// <summary>
		/// Starts the effect.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="count">Count.</param>
		/// <param name="time">Time.</param>
		/// <param name="endFunction">End function.</param>
		public virtual void StartEffect(EffectUIType type, int count, float time, 
			Action endFunction = null)
		{
			// Stop first restores what a running effect changed, so SaveOriginal captures the
			// resting state rather than a half-faded or mid-pulse one.
			Stop();

			// SaveOriginal also sets onEffect, which is what makes Update run the effect.
			SaveOriginal();
			this.effectType = type;
			this.count = count;
			this.time = time;
			// A count of zero means repeat until Stop is called.
			this.infinite = (count == 0);
			this.first = true;
			this.endFunc = endFunction;

			alphaChange = posChange = scaleChange = angleChange = false;

			switch (this.effectType)
			{
				case EffectUIType.fadein:
					this.alphaChange = true;
					this.remainingTime = time;

					// An invisible object has no alpha to fade back to, so the target becomes
					// fully opaque.
					if (this.canvasGroup.alpha <= 0.0f)
					{
						this.originalAlpha = 1.0f;
					}
					canvasGroup.alpha = 0.0f;
					break;
				case EffectUIType.fadeout:
					this.alphaChange = true;
					this.remainingTime = time;
					break;
				case EffectUIType.flash:
					this.alphaChange = true;
					// Flash and pulse run in half-cycles of time/2 each, one going out and one
					// coming back.
					this.remainingTime = time / 2.0f;
					break;
				case EffectUIType.pulse:
					this.scaleChange = true;
					this.remainingTime = time / 2.0f;
					break;
				case EffectUIType.shake:
					this.posChange = true;
					// Shake has no cycles, so its whole duration is time times count; with count 0
					// this is 0 and only the infinite flag keeps it going.
					this.remainingTime = time * count;
					break;
				case EffectUIType.spin:
					this.angleChange = true;
					this.remainingTime = time;
					break;
			}
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		protected virtual void Update()
		{
			if (onEffect)
			{
				// Remaining time is reduced before the branches, so the frame that crosses zero
				// ends the effect instead of applying another step.
				remainingTime -= useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
				switch (effectType)
				{
					case EffectUIType.fadein:
						if (remainingTime > 0.0f)
						{
							// The rate originalAlpha/time reaches the target in time seconds; a
							// target of 1 and a time of 0.5 gives 2 per second. Stop then snaps
							// alpha to exactly originalAlpha.
							canvasGroup.alpha += (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * 
								(originalAlpha / time);
						}
						else
						{
							Stop();
							if (endFunc != null)
							{
								endFunc();
							}
						}
						break;
					case EffectUIType.fadeout:
						if (remainingTime > 0.0f)
						{
							canvasGroup.alpha -= (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * 
								(originalAlpha / time);
						}
						else
						{
							// Zeroing the saved alpha makes Stop's restore leave the object
							// invisible instead of snapping it back.
							originalAlpha = 0.0f;
							Stop();
							if (endFunc != null)
							{
								endFunc();
							}
						}
						break;
					case EffectUIType.flash:
						if (remainingTime <= 0.0f)
						{
							// The first half ends at half the original alpha, the second restores
							// it, and only the second half counts one flash.
							if (first)
							{								
								canvasGroup.alpha = originalAlpha / 2.0f;
							}
							else
							{							
								canvasGroup.alpha = originalAlpha;
								count--;
							}

							if (count > 0 || infinite)
							{
								first = !first;
								remainingTime = time / 2.0f;
							}
							else
							{
								Stop();
								if (endFunc != null)
								{
									endFunc();
								}
							}						
						}
						else
						{						
							// Half the alpha over half the time: an original of 1 and a time of 1
							// gives 1 per second, so 0.5 is lost in 0.5 s.
							float alphaDelta = (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * (originalAlpha / 2.0f / (time / 2.0f));
							canvasGroup.alpha += (first ? -alphaDelta : alphaDelta);
						}
						break;
					case EffectUIType.pulse:
						if (remainingTime <= 0.0f)
						{
							if (first)
							{
								// A pulse peaks at 9/8 of the saved scale; the second half returns
								// to it and counts one pulse.
								rectTransform.localScale = new Vector3(originalScale.x * 9.0f / 8.0f,
									originalScale.y * 9.0f / 8.0f, rectTransform.localScale.z);
							}
							else
							{
								rectTransform.localScale = new Vector3(originalScale.x,
									originalScale.y, rectTransform.localScale.z);
								count--;
							}

							if (count > 0 || infinite)
							{
								first = !first;
								remainingTime = time / 2.0f;
							}
							else
							{
								Stop();
								if (endFunc != null)
								{
									endFunc();
								}
							}						
						}
						else
						{						
							// One eighth of the scale over time/2: a scale of 1 and a time of 1
							// gives 0.25 per second, reaching 1.125 after 0.5 s.
							Vector2 deltaPulse = (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * (originalScale / 8.0f / (time / 2.0f));
							rectTransform.localScale = new Vector3(rectTransform.localScale.x + (first ? deltaPulse.x : -deltaPulse.x),
								rectTransform.localScale.y + (first ? deltaPulse.y : -deltaPulse.y), rectTransform.localScale.z);
						}
						break;
					case EffectUIType.shake:
						if (remainingTime > 0.0f || infinite)
						{
							// Each frame picks a fresh offset in [-1, 1] world units on x and y
							// around the saved position, so offsets never accumulate.
							rectTransform.position = new Vector3(originalPos.x + UnityEngine.Random.value * 2.0f - 1.0f, 
								originalPos.y + UnityEngine.Random.value * 2.0f - 1.0f, rectTransform.position.z);
						}
						else
						{
							Stop();
							if (endFunc != null)
							{
								endFunc();
							}
						}
						break;
					case EffectUIType.spin:
						if (remainingTime <= 0.0f)
						{
							// Each full turn snaps back to the saved angle, so rounding does not
							// build up across turns, and counts one spin.
							rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, 
								rectTransform.localEulerAngles.y, originalAngle);
							count--;

							if (count > 0 || infinite)
							{
								remainingTime = time;
							}
							else
							{
								Stop();
								if (endFunc != null)
								{
									endFunc();
								}
							}						
						}
						else
						{
							// Turns 360 degrees around z every time seconds.
							rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, 
								rectTransform.localEulerAngles.y, transform.localEulerAngles.z + 
								(useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * 360.0f / time);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Saves the original.
		/// </summary>
		protected virtual void SaveOriginal()
		{
			originalAngle = rectTransform.localEulerAngles.z;
			originalPos = rectTransform.position;
			originalScale = rectTransform.localScale;		
			originalAlpha = canvasGroup.alpha;		

			onEffect = true;
		}

		/// <summary>
		/// Restores the original.
		/// </summary>
		protected virtual void RestoreOriginal()
		{
			// Only the channels the current effect touched are restored, so the others keep
			// whatever was set elsewhere.
			if (alphaChange)
			{
				canvasGroup.alpha = originalAlpha;
			}
			if (scaleChange)
			{
				rectTransform.localScale = new Vector3(originalScale.x, originalScale.y, rectTransform.localScale.z);
			}
			if (angleChange)
			{
				rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, 
					rectTransform.localEulerAngles.y, originalAngle);
			}
			if (posChange)
			{
				rectTransform.position = new Vector3(originalPos.x, originalPos.y, rectTransform.position.z);
			}
		}

		/// <summary>
		/// Stop this instance.
		/// </summary>
		public virtual void Stop()
		{
			// Guarded so a repeated Stop does not write back stale saved values.
			if (onEffect)
			{
				RestoreOriginal();
				onEffect = false;
			}
		}
		#endregion
	}
}

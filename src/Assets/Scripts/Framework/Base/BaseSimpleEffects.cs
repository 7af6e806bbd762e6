using System;
using UnityEngine;

/// <summary>
/// Base version for our base effects. Stuff with transform and alpha in 3D
/// </summary>
namespace Base
{
    /// <summary>
    /// Runs one effect at a time from Update. Starting another stops the current one first and
    /// restores what it changed.
    /// </summary>
    public class BaseSimpleEffects : BaseMonoBehaviour
    {
		// effects we have
        public enum EffectType
        {
            fadeout,
            fadein,
            flash,
            pulse,
            spinX,
            spinY,
            spinZ,
            shake
        }
	
		// autostart this effect on start()
		public bool autoStart = false;			
		public EffectType autoStartEffect;		// autoStart effect to use
		public int autoStartCount = 1;			// count of subsequent flashes, pulses or shakes (0 = infinite)
		public float autoStartTime = 1f;		// time for each operation
		
		protected Vector3 originalAngle = Vector3.zero;
		protected Vector3 originalPos = Vector3.zero;
		protected Vector3 originalScale = Vector3.one;
		protected float originalAlpha = 1f;
		protected int count;
		protected bool infinite;
		protected bool first;
		protected float remainingTime;
		protected float time;
		protected Action endFunc;
		protected bool onEffect;
		protected EffectType effectType;
		protected bool posChange; 
		protected bool alphaChange; 
		protected bool angleChange; 
		protected bool scaleChange;
		public bool useScaledTime = true;		
	
		// init
		protected virtual void Start()
		{
			if(autoStart)
				StartEffect(autoStartEffect, autoStartCount, autoStartTime);
		}

		public static BaseSimpleEffects StartEffect(GameObject g, EffectType type, int count, float time, Action endFunction = null)
		{
			// Reuses an existing component, so a GameObject holds one running effect at a time.
			var eff = g.GetComponent<BaseSimpleEffects>();
			if(eff == null) 
				eff = g.AddComponent<BaseSimpleEffects>();
			eff.StartEffect(type, count, time, endFunction);
			return eff;
		}

		// create effect given effect type, count ( of successive repetitions of effect (flash, pulse, shake), time (of one repetition)
		// and function to execute at the end of the effect (run possibly by a 2D sprite or something that doesn't have coroutines)
		public virtual void StartEffect(EffectType type, int count, float time, Action endFunction = null)
		{
			// Stop must come first. It restores the previous effect's changes using the previous
			// flags, so SaveOriginal records the untouched state rather than a mid-effect one.
			// SaveOriginal also turns onEffect on.
			Stop();
			SaveOriginal();
			
			effectType = type;		
			this.count = count;		// how many ok ok ?		
			this.time = time;		// time for each one
			// Count 0 repeats until Stop is called.
			this.infinite = (count == 0); // infinite control until we call stop
			this.first = true;		// not first time running the shit
			endFunc = endFunction;	// the function to run at the end
			// Flags are cleared only after Stop, so Stop still saw the previous effect's flags.
			alphaChange = posChange = scaleChange = angleChange = false;	// initialize not doing anything
			
			// depending on type turn module to On and init internal variables, execute functions if needed
			switch(effectType)
			{
				case EffectType.fadein:		// fadein alpha from 0 to 1 (or to the initial alpha if it's not 0)
					alphaChange = true;
					remainingTime = time;
					// Fades up to the current alpha, or to 1 when the object starts fully
					// transparent.
					if(this.GetColorAlpha() <= 0f) originalAlpha = 1f;
					ChangeColorAlpha(0f);
				break;
				case EffectType.fadeout:	// we change alpha so restore initial alpha
					alphaChange = true;
					remainingTime = time;
				break;
				case EffectType.flash:		// we ping pong alpha from initial to half to initial for "time" seconds. at the end restore alpha
					alphaChange = true;
					// Each half of a flash takes time/2, so one down-and-up cycle takes time.
					remainingTime = time / 2;
				break;
				case EffectType.pulse:		// pulse size 12.5% up and back to normal for "time" seconds
					scaleChange = true;
					remainingTime = time/2;		
				break;
				case EffectType.shake:		// shake position around the original for "time" seconds per count
					posChange = true;
					// Shake lasts time*count in total. With count 0 this is 0, but infinite keeps
					// it going.
					remainingTime = time * count;
				break;
				case EffectType.spinX:		// spin from current pos to +- 360 and finally set orig angle
					angleChange = true;
					remainingTime = time;
				break;
				case EffectType.spinY:		// spin from current pos to +- 360 and finally set orig angle
					angleChange = true;
					remainingTime = time;
				break;
				case EffectType.spinZ:		// spin from current pos to +- 360 and finally set orig angle
					angleChange = true;
					remainingTime = time;
				break;
			}
		}
	
		// run effects
		protected virtual void Update()
	    {
			if(onEffect)
			{
				remainingTime -= useScaledTime?Time.deltaTime:Time.unscaledDeltaTime;
				switch(effectType)
				{
					case EffectType.fadein:		// fadein alpha from 0 to 1 (or to the initial alpha if it's not 0)
						if(remainingTime > 0)
						{
							// A rate of originalAlpha/time reaches the target after time seconds.
							// Stop then snaps alpha exactly to originalAlpha.
							ChangeColorAlpha(GetColorAlpha() + (useScaledTime?Time.deltaTime:Time.unscaledDeltaTime) * (originalAlpha / time));
						}
						else 
						{
							// Stop runs before endFunc, so a callback that starts a new effect is
							// not undone by this effect's restore.
							Stop();
							if(endFunc != null)
								endFunc();
						}
					break;
					case EffectType.fadeout:	// fade alpha from initial to 0
						if(remainingTime > 0)
						{
							ChangeColorAlpha(GetColorAlpha() - (useScaledTime?Time.deltaTime:Time.unscaledDeltaTime) * (originalAlpha / time));
						}
						else 
						{
							// Without this, the restore in Stop would snap alpha back to its
							// starting value.
							originalAlpha = 0f;		// we are fading out, so restore alpha to 0 to stop showing 3d text container
							Stop();
							if(endFunc != null)
								endFunc();
						}
					break;
					case EffectType.flash:		// ping pong alpha from initial to half to initial
						if(remainingTime <= 0)
						{
							// The first half ends at half alpha. The second half ends at full
							// alpha and uses one count, so count is whole cycles.
							if(first) ChangeColorAlpha(originalAlpha / 2);
							else 
							{
								ChangeColorAlpha(originalAlpha);
								count--;
							}
							
							// infinite, ok we just repeat and no check
							if(count > 0 || infinite)
							{
								first = !first;			// next, next
								remainingTime = time/2;
							}
							else	// that was it, stop shit
							{	
								Stop();
								if(endFunc != null) 
									endFunc();
							}
						}
						else
						{
							// Half of originalAlpha over time/2 seconds. Example: alpha 1 and time
							// 1 change alpha by 1 per second, so 0.5 per half.
							float alphaDelta = (useScaledTime?Time.deltaTime:Time.unscaledDeltaTime) * ((originalAlpha / 2) / (time / 2));
							ChangeColorAlpha(GetColorAlpha() + ((first)?-alphaDelta:alphaDelta));
						}
					break;
					case EffectType.pulse:		// pulse size from x% up/down to normal for "time" seconds
						if(remainingTime <= 0)
						{
							// 9/8 is the 12.5% peak.
							if(first)
								ChangeScale(originalScale * (9f/8f));
							else 
							{
								ChangeScale(originalScale);
								count--;
							}
							
							// infinite, ok we just repeat and no check
							if(count > 0 || infinite)
							{
								first = !first;			// next, next
								remainingTime = time/2;
							}
							else	// that was it, stop shit
							{
								Stop();
								if(endFunc != null) 
									endFunc();
							}
						}
						else
						{
							// An eighth of the original scale over time/2. Example: scale 2 and
							// time 1 grow 0.5 per second, peaking at 2.25.
							Vector3 deltaPulse = (useScaledTime?Time.deltaTime:Time.unscaledDeltaTime) * ((originalScale / 8) / (time/2));
							ChangeScale(((first)?deltaPulse:-deltaPulse) , true);
						}
					break;

					case EffectType.shake:		// shake position around the original
						if(remainingTime > 0 || infinite)
						{
							// The offset lies in [-0.01, 0.01) and is the same on all three axes.
							// It is always taken from originalPos, so it never drifts.
							ChangePos(originalPos + (Vector3.one * ((UnityEngine.Random.value * 0.02f) - 0.01f)));
						}
						else	// that was it, stop shit
						{	
							Stop();
							if(endFunc != null)
								endFunc();
						}
					break;
					case EffectType.spinX:		// spin from current pos to +- 360 and finally set orig angle
						if(remainingTime <= 0)
						{
							// Snaps to the original angle at the end of each turn; each turn uses
							// one count.
							ChangeRot(originalAngle);
							count--;
							
							// infinite, ok we just repeat and no check
							if(count > 0 || infinite)
							{
								remainingTime = time;
							}
							else	// that was it, stop shit
							{	
								Stop();
								if(endFunc != null) 
									endFunc();
							}
						}
						else
						{
							// The angle comes from the elapsed fraction, not from summed steps.
							// Example: time 2 with 0.5 left adds 270 degrees.
							ChangeRot(originalAngle.x + ((time - remainingTime) * 360f) / time, originalAngle.y, originalAngle.z);
						}
					break;
					case EffectType.spinY:		// spin from current pos to +- 360 and finally set orig angle
						if(remainingTime <= 0)
						{
							ChangeRot(originalAngle);
							count--;
							
							// infinite, ok we just repeat and no check
							if(count > 0 || infinite)
							{
								remainingTime = time;
							}
							else	// that was it, stop shit
							{	
								Stop();
								if(endFunc != null) 
									endFunc();
							}
						}
						else
						{
							ChangeRot(originalAngle.x, originalAngle.y + ((time - remainingTime) * 360f) / time, originalAngle.z);
						}
					break;
					case EffectType.spinZ:		// spin from current pos to +- 360 and finally set orig angle
						if(remainingTime <= 0)
						{
							ChangeRot(originalAngle);
							count--;
							
							// infinite, ok we just repeat and no check
							if(count > 0 || infinite)
							{
								remainingTime = time;
							}
							else	// that was it, stop shit
							{	
								Stop();
								if(endFunc != null) 
									endFunc();
							}
						}
						else
						{
							ChangeRot(originalAngle.x, originalAngle.y, originalAngle.z + ((time - remainingTime) * 360f) / time);
						}
					break;
				}
			}
		}
	
		// save original values
		protected virtual void SaveOriginal()
		{
			originalAngle = this.transform.localEulerAngles;
			// Position is saved in world space, while angle and scale are local.
			originalPos = this.transform.position;
			originalScale = this.transform.localScale;
			originalAlpha = GetColorAlpha();					
			onEffect = true;
		}
	
		// set original values back if needed
		protected virtual void RestoreOriginal()
		{
			// Only the properties the current effect touched are restored.
			if(angleChange)	ChangeRot(originalAngle);
			if(posChange) ChangePos(originalPos);
			if(scaleChange) ChangeScale(originalScale);
			if(alphaChange) ChangeColorAlpha(originalAlpha);
		}

		// stop the effect in place
		public virtual void Stop()
		{
			// Calling Stop while idle does nothing. A manual Stop never runs endFunc.
			if(onEffect)
			{
				RestoreOriginal();
				onEffect = false;
			}
		}
    }
}

/*
 * Registers each listener with the InputManager singleton at Start and decides whether it may
 * receive input or react to it. Every enable, disable and destroy raises the shared
 * inputListenerChanged flag.
 */
using UnityEngine;
using Game;

/// <summary>
/// To listen to input, normalize and allow/disallow input. Any class that will be receiving
/// input should inherit from this base class.
/// </summary>

namespace Base
{
	public class BaseInputListener : MonoBehaviour
	{
		/// <summary>
		/// Group 0 reacts whatever the manager's topGroup is; any other group reacts only while it
		/// matches topGroup.
		/// </summary>
		public int inputGroup = 0;
		[HideInInspector]
		public bool toRemove = false;
		public bool inputEnabled = true;
	
		protected virtual void Start ()
		{
			BaseSingleton<InputManager>.instance.AddInputListener(this);
			BaseInputManager<InputManager>.inputListenerChanged = true;
		}
	
		protected virtual void OnEnable()
		{
			BaseInputManager<InputManager>.inputListenerChanged = true;
		}
	
		protected virtual void OnDisable()
		{
			BaseInputManager<InputManager>.inputListenerChanged = true;
		}

		protected virtual void OnDestroy()
		{
			// Destruction only flags the listener for removal; it does not unregister itself here.
			this.toRemove = true;
			BaseInputManager<InputManager>.inputListenerChanged = true;
		}
		
		public virtual bool CanReceiveInput()
		{
			return this.inputEnabled && this.gameObject.activeInHierarchy && this.enabled;
		}
	
		public virtual bool ShouldReactToInput()
		{
			return this.inputEnabled && this.gameObject.activeInHierarchy && this.enabled && 
				   (this.inputGroup == 0 || this.inputGroup == BaseSingleton<InputManager>.instance.topGroup);
		}
	}
}

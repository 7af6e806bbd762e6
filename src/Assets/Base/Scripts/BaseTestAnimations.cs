using UnityEngine;

namespace Base
{	
	/// <summary>
	/// Base test animations.
	/// </summary>
	public class BaseTestAnimations : MonoBehaviour 
	{
		/// <summary>
		/// The use scaled time.
		/// </summary>
		public bool useScaledTime = true;

		/// <summary>
		/// The max state of the anim.
		/// </summary>
		public int maxAnimState = 3;

		/// <summary>
		/// The minimum state of the anim.
		/// </summary>
		public int minAnimState = 0;

		/// <summary>
		/// The name of the var.
		/// </summary>
		public string varName = "AnimState";

		/// <summary>
		/// The time to change.
		/// </summary>
		public float changeTime = 2.0f;

		/// <summary>
		/// The time.
		/// </summary>
		protected float time;

		/// <summary>
		/// The state of the anim.
		/// </summary>
		protected int animState;

		/// <summary>
		/// The animator.
		/// </summary>
		protected Animator animator;

		/// <summary>
		/// Start this instance.
		/// </summary>
		protected virtual void Start()
		{
			animator = GetComponent<Animator>();
			animState = minAnimState;
			if (animator != null)
			{			
				animator.SetInteger(varName, animState);			
			}	
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		protected virtual void Update()
		{
			time += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
			if (time >= changeTime)
			{
				animState++;
				time = 0.0f;
				if (animState > maxAnimState)
				{
					animState = minAnimState;
				}

				if (animator != null)
				{			
					animator.SetInteger(varName, animState);			
				}		
			}
		}
	}
}

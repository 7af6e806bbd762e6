using UnityEngine;
using UnityEngine.UI;

namespace Base
{
	/// <summary>
	/// Base time label user interface.
	/// </summary>
	public class BaseTimeLabelUI : BaseMonoBehaviour 
	{
		/// <summary>
		/// The text.
		/// </summary>
		protected Text text;

		/// <summary>
		/// The time.
		/// </summary>
		public float time;

		/// <summary>
		/// To show the zero days or not.
		/// </summary>
		public bool showZeroDays;

		/// <summary>
		/// To show the zero hours or not.
		/// </summary>
		public bool showZeroHours;

		/// <summary>
		/// To show the zero minutes or not.
		/// </summary>
		public bool showZeroMinutes;

		/// <summary>
		/// To show the millisecons or not.
		/// </summary>
		public bool showMilliSeconds;  

		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected virtual void Awake()
		{
			text = GetComponent<Text>();
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		protected virtual void Update()
		{
			text.text = BaseQuick.SecondsToTimeString(time, 
				showZeroDays, showZeroHours, showZeroMinutes, showMilliSeconds);
		}
	}
}

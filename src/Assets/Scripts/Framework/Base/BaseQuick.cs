using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

namespace Base
{
	public class BaseQuick
	{
		// helper to wait in coroutine with time/unscaledTime
		public static IEnumerator WaitTime(float delay, bool useScaledTime)
		{
			// WaitForSeconds follows Time.timeScale, so a scaled wait never finishes while
			// timeScale is 0.
			if(useScaledTime)
				yield return new WaitForSeconds(delay);
			else
			{
				// Polls real time instead, so the wait runs through pauses. It ends on the first
				// frame at or past the deadline, so it can overshoot by up to one frame.
				float pauseEndTime = Time.realtimeSinceStartup + delay;
				while (Time.realtimeSinceStartup < pauseEndTime)
				{
					yield return 0;
				}
			}
		}


		// converts given time into a string of min:sec:mSec
		public static string SecondsToTimeString(float time, bool showZeroDays = false, bool showZeroHours = false, bool showZeroMinutes = false, bool showMilliSeconds = false)
		{
			 string finaltime = string.Empty;
			 	
			 // Works on the magnitude and adds the "-" afterwards. Example: -3725.5 gives 0 days,
			 // 1 hour, 2 minutes, 5 seconds and 500 ms, so "-01:02:05", or "-01:02:05.500" with
			 // milliseconds.
			 float lefttime =  Mathf.Abs(time);
			 int days = Mathf.FloorToInt( lefttime / 86400f ); //60*60*24
			 int hours = Mathf.FloorToInt( (lefttime - (days * 86400)) / 3600f );
			 int minutes = Mathf.FloorToInt( (lefttime - (days * 86400) - (hours * 3600)) / 60f );
			 int seconds = Mathf.FloorToInt( lefttime - (days * 86400) - (hours * 3600) - (minutes * 60) );
			 int milisec = Mathf.FloorToInt( (lefttime - Mathf.FloorToInt(lefttime))*1000 );
			 
			 finaltime = time < 0f ? "-" : string.Empty;
			 // Once a larger unit is shown, every smaller one is shown too, so the string never
			 // skips a field.
			 if((days>0) || showZeroDays) finaltime+= days.ToString().PadLeft(2,'0') + ":";
			 if((days>0) || showZeroDays || (hours>0) || showZeroHours) finaltime+= hours.ToString().PadLeft(2,'0') + ":";
			 if((days>0) || showZeroDays || (hours>0) || showZeroHours || (minutes>0) || showZeroMinutes) finaltime+= minutes.ToString().PadLeft(2,'0') + ":";
			 finaltime+= seconds.ToString().PadLeft(2,'0');
			 if(showMilliSeconds) finaltime+= "." + milisec.ToString().PadLeft(3,'0');
			 
			 return finaltime;
		}


		// show all objects parented by parent inactive with fadein transition.
		// if no parent is given (null) will apply to all
		public static float ShowAllWithTransition(GameObject parent = null)
		{
			float transitionTime = 0f;
			float workTime = 0f;
			
			// The true argument includes inactive objects, since those are the ones to show.
			var itr = UnityEngine.Object.FindObjectsOfType<GameObject>(true);
			foreach(var o in itr) 
			{
				// IsChildOf is also true for the parent itself, so the parent gets the transition
				// as well.
				if(parent == null || o.transform.IsChildOf(parent.transform))
				{		
					workTime = o.TransitionIn();
		            transitionTime = Mathf.Max(transitionTime , workTime);
				}
			}
			// This is the longest transition started, so waiting this long covers every object.
			return transitionTime;
	    }

		// remove all active objects parented by parent or all if parent is null with fadeout transition
		public static float RemoveAllWithTransition(GameObject parent = null, bool destroy = false)
		{
			float transitionTime = 0f;
			float workTime = 0f;

			// Only active objects are found here.
			var itr = UnityEngine.Object.FindObjectsOfType<GameObject>();
			foreach(var o in itr) 
			{
				if(parent == null || o.transform.IsChildOf(parent.transform))
				{	
					workTime = o.RemoveWithTransition(true, destroy);
					transitionTime = Mathf.Max(transitionTime , workTime);
				}
			}
			return transitionTime;
		}


		// get camera world units so we know where the camera edges are in screen given it's view (world units)
		public static Vector2 GetCameraWorldSize(Camera cam)
		{
			Vector2 returnVec = Vector2.zero;
			// Only orthographic cameras are measured; a perspective camera gives zero. Example:
			// size 5 at aspect 16/9 gives about 17.78 by 10.
			if (cam.orthographic)
			{
				returnVec.x = cam.orthographicSize * cam.aspect * 2f;
				returnVec.y = cam.orthographicSize * 2f;
			}
			return returnVec;
		}

		// get camera world half units from it's center to edge so we know where the camera edges are in screen given it's view (world units)
		public static Vector2 GetCameraWorldHalfSize(Camera cam)
		{
			Vector2 returnVec = Vector2.zero;
			if (cam.orthographic)
			{
				returnVec.x = cam.orthographicSize * cam.aspect;
				returnVec.y = cam.orthographicSize;
			}
			return returnVec;
		}

		// get camera world left (min x) edge
		public static float GetCameraWorldLeft(Camera cam)
		{
			// Edges assume an unrotated camera. With a zero half size they equal the camera
			// position.
			return cam.transform.position.x - GetCameraWorldHalfSize(cam).x;
		}

		// get camera world right (max x) edge
		public static float GetCameraWorldRight(Camera cam)
		{
			return cam.transform.position.x + GetCameraWorldHalfSize(cam).x;
		}

		// get camera world bottom (min y) edge
		public static float GetCameralWorldBottom(Camera cam)
		{
			return cam.transform.position.y - GetCameraWorldHalfSize(cam).y;
		}

		// get camera world top (max y) edge
		public static float GetCameraWorldTop(Camera cam)
		{
			return cam.transform.position.y + GetCameraWorldHalfSize(cam).y;
		}
	}

}

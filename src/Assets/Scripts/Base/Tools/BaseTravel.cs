/*
 * Moves an object each frame in one of six modes: to a fixed point at a speed or within a time;
 * along a direction at a speed for a time or without end; or toward another GameObject at a speed
 * or within a time, following it if it moves. Each entry method overwrites the shared fields
 * (speedX/Y/Z, totalTime, currentTime, target, speed, endFunc) and sets onTheMove. Update reads
 * which of them are set to pick the mode, and EndTravel resets them and runs the callback. A new
 * call replaces the movement in progress.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// 平移
    /// </summary>
    public class BaseTravel : BaseMonoBehaviour
    {
        /// <summary>
        /// Callback that EndTravel runs once when a finite movement completes.
        /// </summary>
        protected System.Action endFunc;
        protected bool onTheMove;
        protected float totalTime;
        protected float currentTime;
        /// <summary>
        /// Per-axis velocity in units per second. The fixed-point and direction modes use it as
        /// set, and the timed target mode recomputes it every frame.
        /// </summary>
        protected float speedX;
        protected float speedY;
        protected float speedZ;
        protected GameObject target;
        /// <summary>
        /// Speed for ToTargetWithSpeed. The direction modes set it to zero, and a zero here
        /// together with a zero totalTime means moving without end.
        /// </summary>
        protected float speed;
        public bool useScaledTime = true;

        /// <summary>
        /// With a target, totalTime picks the mode: zero steps toward the target at speed,
        /// otherwise the remaining distance is spread over the remaining time. Without a target,
        /// the stored velocity is applied until currentTime reaches totalTime, or without end when
        /// both totalTime and speed are zero.
        /// </summary>
        protected virtual void Update()
        {
            if (onTheMove)
            {
                currentTime += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
                if (target != null)
                {
                    Vector3 dir = new Vector3(target.transform.position.x - transform.position.x, target.transform.position.y - transform.position.y, target.transform.position.z - transform.position.z);
                    
                    if (totalTime == 0)
                    {
                        // The step is capped at the remaining distance so it cannot overshoot; at
                        // speed 4 and a 0.02 s frame it is 0.08 units.
                        float step = Mathf.Min(speed * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), dir.magnitude);
                        ChangePos(transform.position.x + step * dir.normalized.x, transform.position.y + step * dir.normalized.y, transform.position.z + step * dir.normalized.z);
                        // Travel ends within 0.1 units of the target rather than on exact
                        // equality, which floating-point steps may never reach.
                        if (Vector3.Distance(transform.position, target.transform.position) < .1f)
                        {
                            EndTravel();
                        }
                    }
                    else
                    {
                        // Velocity is the remaining offset over the remaining time, recomputed
                        // each frame so a moving target is still reached on time. With 6 units
                        // left and 0.5 s remaining it is 12 units per second, a 1.2 unit step in a
                        // 0.1 s frame. Once the remaining time is one frame or less, dividing by
                        // the frame time makes the step equal the whole offset, which lands on the
                        // target.
                        speedX = dir.x / Mathf.Max(totalTime - currentTime, useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime);
                        speedY = dir.y / Mathf.Max(totalTime - currentTime, useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime);
                        speedZ = dir.z / Mathf.Max(totalTime - currentTime, useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime);
                        ChangePos(transform.position.x + speedX * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), transform.position.y + speedY * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), transform.position.z + speedZ * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime));
                        if (currentTime >= totalTime)
                        {
                            EndTravel();
                        }
                    }
                }
                else if ((totalTime == 0 && speed == 0) || currentTime < totalTime)
                {
                    ChangePos(transform.position.x + speedX * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), transform.position.y + speedY * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), transform.position.z + speedZ * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime));
                }
                else
                {
                    // On the frame that crosses totalTime, only the part of the frame still inside
                    // the movement is applied. With totalTime 2, a previous currentTime of 1.98
                    // and a 0.05 s frame, currentTime is 2.03 and rest is 2 − 2.03 + 0.05 = 0.02
                    // s, so the object stops where the full duration places it.
                    float rest = Mathf.Max(0, totalTime - currentTime + (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime));
                    ChangePos(transform.position.x + speedX * rest, transform.position.y + speedY * rest, transform.position.z + speedZ * rest);
                    EndTravel();
                }
            }
        }

        /// <summary>
        /// Copies the callback out and clears the mode fields before invoking it, so a callback
        /// that starts a new movement keeps its own settings and endFunc.
        /// </summary>
        protected virtual void EndTravel()
        {
            onTheMove = false;
            System.Action func = endFunc;
            target = null;
            endFunc = null;
            totalTime = 0;
            currentTime = 0;
            speed = 0;
            if (func != null)
            {
                func();
            }
        }

        /// <summary>
        /// 移动到指定点速度所需时间
        /// </summary>
        public static BaseTravel ToPositionWithSpeed(GameObject g, Vector3 pos, float speed, System.Action endFunction = null)
        {
            // Each static helper reuses the object's BaseTravel or adds one, so repeated calls on
            // the same object share one component and replace its movement.
            var t = g.GetComponent<BaseTravel>();
            if (t == null)
            {
                t = g.AddComponent<BaseTravel>();
            }
            t.ToPositionWithSpeed(pos, speed, endFunction);
            return t;
        }

        /// <summary>
        /// Turns the speed into a velocity along the line to pos and a duration of distance /
        /// speed; 10 units at speed 5 gives totalTime 2.
        /// </summary>
        public virtual void ToPositionWithSpeed(Vector3 pos, float speed, System.Action endFunction = null)
        {
            onTheMove = true;
            target = null;
            Vector3 dir = new Vector3(pos.x - transform.position.x, pos.y - transform.position.y, pos.z - transform.position.z);
            speedX = speed * dir.normalized.x;
            speedY = speed * dir.normalized.y;
            speedZ = speed * dir.normalized.z;
            totalTime = dir.magnitude / speed;
            currentTime = 0;
            endFunc = endFunction;
            // A start already at pos gives zero length, so the object is placed there and the
            // callback runs immediately.
            if (totalTime == 0)
            {
                ChangePos(pos);
                EndTravel();
            }
        }

        /// <summary>
        /// 移动到指定点时间里
        /// </summary>
        public static BaseTravel ToPositionInTime(GameObject g, Vector3 pos, float time, System.Action endFunction = null)
        {
            var t = g.GetComponent<BaseTravel>();
            if (t == null)
            {
                t = g.AddComponent<BaseTravel>();
            }
            t.ToPositionInTime(pos, time, endFunction);
            return t;
        }

        /// <summary>
        /// Velocity is distance / time along the line to pos; 8 units in 2 s gives 4 units per
        /// second. A time of zero skips the motion: the object is placed at pos and the callback
        /// runs at once.
        /// </summary>
        public virtual void ToPositionInTime(Vector3 pos, float time, System.Action endFunction = null)
        {
            onTheMove = true;
            target = null;
            Vector3 dir = new Vector3(pos.x - transform.position.x, pos.y - transform.position.y, pos.z - transform.position.z);
            float speed = dir.magnitude / time;
            speedX = speed * dir.normalized.x;
            speedY = speed * dir.normalized.y;
            speedZ = speed * dir.normalized.z;
            totalTime = time;
            currentTime = 0;
            endFunc = endFunction;
            if (totalTime == 0)
            {
                ChangePos(pos);
                EndTravel();
            }
        }

        /// <summary>
        /// 以速度方向移动时间里
        /// </summary>
        public static BaseTravel WithSpeedInTime(GameObject g, Vector3 dir, float speed, float time, System.Action endFunction = null)
        {
            var t = g.GetComponent<BaseTravel>();
            if (t == null)
            {
                t = g.AddComponent<BaseTravel>();
            }
            t.WithSpeedInTime(dir, speed, time, endFunction);
            return t;
        }

        /// <summary>
        /// dir only sets the direction, since it is normalized, and speed sets the magnitude.
        /// Zeroing the speed field ties Update's endless-move test to totalTime alone, so a time of
        /// zero here moves without end.
        /// </summary>
        public virtual void WithSpeedInTime(Vector3 dir, float speed, float time, System.Action endFunction = null)
        {
            onTheMove = true;
            target = null;
            this.speed = 0;
            speedX = speed * dir.normalized.x;
            speedY = speed * dir.normalized.y;
            speedZ = speed * dir.normalized.z;
            totalTime = time;
            currentTime = 0;
            endFunc = endFunction;
        }

        /// <summary>
        /// 以速度方向移动
        /// </summary>
        public static BaseTravel WithSpeed(GameObject g, Vector3 dir, float speed, System.Action endFunction = null)
        {
			var t = g.GetComponent<BaseTravel>();
			if (t == null)
            {
                t = g.AddComponent<BaseTravel>();
			}
			t.WithSpeed(dir, speed, endFunction);
			return t;
		}

        /// <summary>
        /// Both totalTime and speed are zero, so Update moves the object along dir every frame
        /// until another call replaces the movement.
        /// </summary>
        public virtual void WithSpeed(Vector3 dir, float speed, System.Action endFunction = null)
        {
			onTheMove = true;
			target = null;
			this.speed = 0;
			speedX = speed * dir.normalized.x;
			speedY = speed * dir.normalized.y;
			speedZ = speed * dir.normalized.z;
			totalTime = 0;
			currentTime = 0;
			endFunc = endFunction;
		}

        /// <summary>
        /// 移动到目标速度
        /// </summary>
        public static BaseTravel ToTargetWithSpeed(GameObject g, GameObject target, float speed, System.Action endFunction = null)
        {
			var t = g.GetComponent<BaseTravel>();
			if (t == null)
            {
                t = g.AddComponent<BaseTravel>();
			}
			t.ToTargetWithSpeed(target, speed, endFunction);
			return t;
		}

        /// <summary>
        /// A zero totalTime selects the fixed-speed target branch in Update. The target is read
        /// every frame, so the object follows it as it moves.
        /// </summary>
        public virtual void ToTargetWithSpeed(GameObject target, float speed, System.Action endFunction = null)
        {
			onTheMove = true;
			this.target = target;
			this.speed = speed;
			totalTime = 0;
			currentTime = 0;
			endFunc = endFunction;
		}

        /// <summary>
        /// 移动到目标时间内
        /// </summary>
        public static BaseTravel ToTargetInTime(GameObject g, GameObject target, float time, System.Action endFunction = null)
        {
			var t = g.GetComponent<BaseTravel>();
			if (t == null)
            {
                t = g.AddComponent<BaseTravel>();
			}
			t.ToTargetInTime(target, time, endFunction);
			return t;
		}

        /// <summary>
        /// A positive time selects the branch that spreads the remaining offset over the remaining
        /// time.
        /// </summary>
        public virtual void ToTargetInTime(GameObject target, float time, System.Action endFunction = null)
        {
			onTheMove = true;
			this.target = target;
			totalTime = time;
			currentTime = 0;
			endFunc = endFunction;
		}
    }
}

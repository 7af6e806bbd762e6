/*
 * Fades, slides, scales or spins a 2D object into or out of view over a set time, driven from
 * Update. A start method records the current look in originalData, puts the far end of the effect
 * in otherData, sets the change flags for the channels the chosen type animates, and raises
 * onTransitionIn or onTransitionOut. Each frame then eases between the two records after an
 * optional wait. At the end the recorded state is written back from originalData, and an out
 * transition then deactivates the object and can destroy it. The static helpers add the component
 * on demand.
 */
using UnityEngine;

namespace Base
{
    public class BaseTransition2D : BaseMonoBehaviour
    {
        /// <summary>
        /// Chooses Time.deltaTime, which follows Time.timeScale, or Time.unscaledDeltaTime, which
        /// keeps running while the game is paused.
        /// </summary>
        public bool useScaledTime = true;
        public bool transitionInAutoStart;
        public bool transitionInAvailable;
        public float transitionInTime = .5f;
        /// <summary>
        /// Seconds to hold after the start before the in animation moves; during the wait the
        /// object stays at its start pose, already at zero alpha.
        /// </summary>
        public float transitionInWait;
        public Transition2DInType transitionInType;
        [HideInInspector]
        public bool onTransitionIn;

        public bool transitionOutAutoStart;
        public bool transitionOutAvailable;
        public float transitionOutTime = .5f;
        public float transitionOutWait;
        public bool transitionOutDestroy;
        public Transition2DOutType transitionOutType;
        [HideInInspector]
        public bool onTransitionOut;

        /// <summary>
        /// Flags for which channels the current transition animates. Alpha is set for every type
        /// and at most one of the other three is set, so RestoreOriginalData only rewrites what was
        /// changed.
        /// </summary>
        protected bool posChange;
        protected bool alphaChange;
        protected bool angleChange;
        protected bool scaleChange;
        /// <summary>
        /// Seconds since the current transition started, including the wait; each start method
        /// resets it to zero.
        /// </summary>
        protected float time;

        /// <summary>
        /// originalData holds the pose captured when a transition starts and is the resting end of
        /// both animations; otherData holds the hidden end, which is the start of an in transition
        /// and the end of an out transition.
        /// </summary>
        protected ObjectData originalData = new ObjectData();
        protected ObjectData otherData = new ObjectData();

        /// <summary>
        /// Snapshot of the four animated channels: z rotation in degrees, world position, local
        /// scale and alpha.
        /// </summary>
        protected class ObjectData
        {
            public float angle;
            public Vector2 pos = Vector3.zero;
            public Vector2 scale = Vector3.one;
            public float alpha = 1;
        }

        /// <summary>
        /// World-space distance that the slide types move the object.
        /// </summary>
        protected float transitionMove = 10;

        public enum Transition2DInType
        {
            fade,
            left,
            right,
            down,
            up,
            grow,
            rotate
        }

        public enum Transition2DOutType
        {
            fade,
            left,
            right,
            down,
            up,
            shrink,
            rotate
        }

        /// <summary>
        /// Reuses the object's transition component or adds one, then starts an in transition with
        /// the given settings. If an in transition is already running, the arguments are ignored
        /// and the running one carries on.
        /// </summary>
        public static BaseTransition2D StartTransitionIn(GameObject g, Transition2DInType type, float wait, float time)
        {
            var t = g.GetComponent<BaseTransition2D>();
            if (t == null)
            {
                t = g.AddComponent<BaseTransition2D>();
            }
            if (!t.onTransitionIn)
            {
                t.transitionInTime = time;
                t.transitionInType = type;
                t.transitionInWait = wait;
                t.StartTransitionIn();
            }
            return t;
        }

        public static BaseTransition2D StartTransitionOut(GameObject g, Transition2DOutType type, float wait, float time, bool destroy)
        {
            var t = g.GetComponent<BaseTransition2D>();
            if (t == null)
            {
                t = g.AddComponent<BaseTransition2D>();
            }
            if (!t.onTransitionOut)
            {
                t.transitionOutTime = time;
                t.transitionOutType = type;
                t.transitionOutWait = wait;
                t.transitionOutDestroy = destroy;
                t.StartTransitionOut();
            }
            return t;
        }

        /// <summary>
        /// Applies the auto-start flags once, unless a helper or another caller already started a
        /// transition before the first frame. If both flags are set, the in transition runs first
        /// and UpdateTransitionIn chains the out transition when it finishes.
        /// </summary>
        protected virtual void Start()
        {
            if (!onTransitionIn && !onTransitionOut)
            {
                if (transitionInAutoStart)
                {
                    StartTransitionIn();
                }
                else if (transitionOutAutoStart)
                {
                    StartTransitionOut();
                }
            }
        }

        /// <summary>
        /// Each start method clears the other flag, so at most one of these is true.
        /// </summary>
        protected virtual void Update()
        {
            if (onTransitionOut)
            {
                UpdateTransitionOut();
            }
            else if (onTransitionIn)
            {
                UpdateTransitionIn();
            }
        }

        public virtual void StartTransitionIn()
        {
            // Starts unless an in transition is already running on an active object; an inactive
            // object can always be restarted, because it is activated below.
            if (!onTransitionIn || !gameObject.activeSelf)
            {
                // Puts an interrupted out transition's channels back first, so SaveOriginal
                // records the resting pose instead of a half-faded or shifted one.
                if (onTransitionOut)
                {
                    RestoreOriginalData();
                    onTransitionOut = false;
                }
                gameObject.SetActive(true);
                transitionInAutoStart = false;
                onTransitionIn = true;
                time = 0;

                SaveOriginal();
                InitOtherData();

                //图片默认可见
                if (GetColor2DAlpha() <= 0)
                {
                    // A sprite that starts fully transparent gets a target alpha of 1, so the
                    // fade-in ends visible instead of staying at zero; any higher alpha is kept as
                    // the target.
                    originalData.alpha = 1;
                }
                // Every in type also fades up from zero alpha, so the object is invisible from
                // here until the wait ends.
                otherData.alpha = 0;
                ChangeColor2DAlpha(0);
                alphaChange = true;
                posChange = scaleChange = angleChange = false;
                switch (transitionInType)
                {
                    // Each slide type shifts the object by transitionMove to the side opposite its
                    // travel and records the resulting position as the start. For left, an object
                    // at x = 2 starts at x = 12 and moves back to 2. Only the slid axis of
                    // otherData is changed; the other keeps the current value.
                    case Transition2DInType.left:
                        ChangePosX(transform.position.x + transitionMove);
                        otherData.pos.x = transform.position.x;
                        posChange = true;
                        break;
                    case Transition2DInType.right:
                        ChangePosX(transform.position.x - transitionMove);
                        otherData.pos.x = transform.position.x;
                        posChange = true;
                        break;
                    case Transition2DInType.up:
                        ChangePosY((transform.position.y - transitionMove));
                        otherData.pos.y = transform.position.y;
                        posChange = true;
                        break;
                    case Transition2DInType.down:
                        ChangePosY(transform.position.y + transitionMove);
                        otherData.pos.y = transform.position.y;
                        posChange = true;
                        break;
                    // Starts from zero x and y scale and grows back to the saved scale.
                    case Transition2DInType.grow:
                        ChangeScaleXY(0, 0, false);
                        otherData.scale.x = transform.localScale.x;
                        otherData.scale.y = transform.localScale.y;
                        scaleChange = true;
                        break;
                    // Starts one full turn below the saved angle, so lerping z from angle − 360 to
                    // angle spins the object once. With a saved angle of 30, it goes from −330 to
                    // 30.
                    case Transition2DInType.rotate:
                        otherData.angle = transform.localEulerAngles.z - 360;
                        ChangeRotZ(transform.localEulerAngles.z - 360);
                        angleChange = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Advances the clock, then either finishes or eases every flagged channel from otherData
        /// to originalData. With a wait of 0.2 and a time of 0.5, at time 0.3 the raw fraction is
        /// 0.1 / 0.5 = 0.2, which SmoothStep turns into 0.104, so motion starts and ends slowly. A
        /// transitionInTime of zero never reaches the division, because the finishing branch is
        /// taken as soon as the wait has passed.
        /// </summary>
        protected virtual void UpdateTransitionIn()
        {
            time += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
            if (time >= transitionInWait + transitionInTime)
            {
                RestoreOriginalData();
                onTransitionIn = false;
                // Lets an object that auto-starts both transitions show itself and then hide
                // itself without further calls.
                if (transitionOutAutoStart)
                {
                    StartTransitionOut();
                }
            }
            else if (time >= transitionInWait)
            {
                var percent = Mathf.SmoothStep(0, 1, (time - transitionInWait) / transitionInTime);
                if (alphaChange)
                {
                    ChangeColor2DAlpha(Mathf.Lerp(otherData.alpha, originalData.alpha, percent));
                }
                if (scaleChange)
                {
                    ChangeScaleXY(Vector2.Lerp(otherData.scale, originalData.scale, percent));
                }
                if (angleChange)
                {
                    ChangeRotZ(Mathf.Lerp(otherData.angle, originalData.angle, percent));
                }
                if (posChange)
                {
                    ChangePosXY(Vector2.Lerp(otherData.pos, originalData.pos, percent));
                }
            }
        }

        /// <summary>
        /// Starts only on an active object that is not already leaving; an inactive one has nothing
        /// to hide.
        /// </summary>
        public virtual void StartTransitionOut()
        {
            if (!onTransitionOut && gameObject.activeSelf)
            {
                transitionOutAutoStart = false;
                // An in transition still running is snapped to its resting pose, so the out
                // animation starts from there rather than from a partial state.
                if (onTransitionIn)
                {
                    RestoreOriginalData();
                }
                onTransitionOut = true;
                onTransitionIn = false;
                time = 0;

                SaveOriginal();
                InitOtherData();

                // The out animation always fades to zero alpha; the switch adds the movement,
                // scale or rotation for the chosen type.
                otherData.alpha = 0;
                alphaChange = true;
                posChange = scaleChange = angleChange = false;
                switch (transitionOutType)
                {
                    // Slide-outs leave the object in place and set only the end point,
                    // transitionMove away in the named direction.
                    case Transition2DOutType.left:
                        otherData.pos.x = transform.position.x - transitionMove;
                        posChange = true;
                        break;
                    case Transition2DOutType.right:
                        otherData.pos.x = transform.position.x + transitionMove;
                        posChange = true;
                        break;
                    case Transition2DOutType.up:
                        otherData.pos.y = transform.position.y + transitionMove;
                        posChange = true;
                        break;
                    case Transition2DOutType.down:
                        otherData.pos.y = transform.position.y - transitionMove;
                        posChange = true;
                        break;
                    // otherData.scale is a Vector2, so this Vector3.zero is converted to (0, 0).
                    case Transition2DOutType.shrink:
                        otherData.scale = Vector3.zero;
                        scaleChange = true;
                        break;
                    // Ends one full turn below the start angle, so the object spins once while
                    // fading.
                    case Transition2DOutType.rotate:
                        otherData.angle = transform.localEulerAngles.z - 360;
                        angleChange = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Mirrors UpdateTransitionIn but eases from originalData to otherData. When time passes
        /// wait plus duration, the saved state is written back before the object is deactivated, so
        /// reactivating it later shows it as it was before fading out. transitionOutDestroy then
        /// removes the object entirely.
        /// </summary>
        protected virtual void UpdateTransitionOut()
        {
            time += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
            if (time >= transitionOutTime + transitionOutWait)
            {
                RestoreOriginalData();
                gameObject.SetActive(false);
                onTransitionOut = false;
                if (transitionOutDestroy)
                {
                    Destroy(gameObject);
                }
            }
            else if (time >= transitionOutWait)
            {
                var percent = Mathf.SmoothStep(0, 1, (time - transitionOutWait) / transitionOutTime);
                if (alphaChange)
                {
                    ChangeColor2DAlpha(Mathf.Lerp(originalData.alpha, otherData.alpha, percent));
                }
                if (scaleChange)
                {
                    ChangeScaleXY(Vector2.Lerp(originalData.scale, otherData.scale, percent));
                }
                if (angleChange)
                {
                    ChangeRotZ(Mathf.Lerp(originalData.angle, otherData.angle, percent));
                }
                if (posChange)
                {
                    ChangePosXY(Vector2.Lerp(originalData.pos, otherData.pos, percent));
                }
            }
        }

        /// <summary>
        /// Records the current pose as the resting state; both start methods call it after any
        /// interrupted transition has been restored.
        /// </summary>
        protected virtual void SaveOriginal()
        {
            originalData.angle = transform.localEulerAngles.z;
            originalData.pos = transform.position;
            originalData.scale = transform.localScale;
            originalData.alpha = GetColor2DAlpha();
        }

        /// <summary>
        /// Fills otherData with the current pose so that channels the chosen type does not touch
        /// have equal ends; the start methods then overwrite the channels they animate.
        /// </summary>
        protected virtual void InitOtherData()
        {
            otherData.angle = transform.localEulerAngles.z;
            otherData.pos = transform.position;
            otherData.scale = transform.localScale;
            otherData.alpha = GetColor2DAlpha();
        }

        /// <summary>
        /// Writes back only the flagged channels, so changes made to other channels outside the
        /// transition are left as they are.
        /// </summary>
        protected virtual void RestoreOriginalData()
        {
            if (angleChange)
            {
                ChangeRotZ(originalData.angle);
            }
            if (posChange)
            {
                ChangePosXY(originalData.pos);
            }
            if (scaleChange)
            {
                ChangeScaleXY(originalData.scale);
            }
            if (alphaChange)
            {
                ChangeColor2DAlpha(originalData.alpha);
            }
        }
    }
}

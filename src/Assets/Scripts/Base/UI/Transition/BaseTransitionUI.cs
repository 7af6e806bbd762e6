/*
 * Animates a UI element into or out of view with the same wait, duration and eased interpolation
 * scheme as BaseTransition2D, but works on a RectTransform and a CanvasGroup. A start method
 * caches those components, records the current pose in originalData, sets the hidden end in
 * otherData and the channel flags, and Update eases between them each frame. Slides use
 * Camera.main's pixel size to start or end past a screen edge. The CanvasGroup is non-interactable
 * for the whole transition and becomes interactable again only when an in transition finishes.
 */
using UnityEngine;

namespace Base
{
    public class BaseTransitionUI : BaseMonoBehaviour
    {
        /// <summary>
        /// Defaults to false here, so unless changed the transition runs on unscaled time and keeps
        /// playing while Time.timeScale is zero.
        /// </summary>
        public bool useScaledTime;
        public bool transitionInAutoStart;
        public bool transitionInAvailable;
        public float transitionInTime = .5f;
        public float transitionInWait;
        public TransitionUIInType transitionInType;
        [HideInInspector]
        public bool onTransitionIn;

        public bool transitionOutAutoStart;
        public bool transitionOutAvailable;
        public float transitionOutTime = .5f;
        public float transitionOutWait;
        public bool transitionOutDestroy;
        public TransitionUIOutType transitionOutType;
        [HideInInspector]
        public bool onTransitionOut;

		/// <summary>
		/// Which channels the running transition animates. Alpha is always set and at most one
		/// other is, so RestoreOriginal leaves the rest alone.
		/// </summary>
		protected bool posChange;
		protected bool alphaChange;
        protected bool angleChange;
		protected bool scaleChange;
		protected float time;

        /// <summary>
        /// Cached by Init at the start of each transition. Init also adds a CanvasGroup if the
        /// object has none, so alpha and interactable can always be driven.
        /// </summary>
        protected CanvasGroup canvasGroup;
        protected RectTransform rectTransform;

        protected ObjectData originalData = new ObjectData();
		protected ObjectData otherData = new ObjectData();
		
		/// <summary>
		/// angle holds full Euler angles, unlike BaseTransition2D's single z value, and pos holds
		/// the RectTransform's world position.
		/// </summary>
		protected class ObjectData
		{
			public Vector3 angle = Vector3.zero;
			public Vector3 pos = Vector3.zero;
			public Vector3 scale = Vector3.one;
			public float alpha = 1;
		}

        public enum TransitionUIInType
        {
			fade,
			left,
			right,
			down,
			up,
			grow,
			rotate
		}
        public enum TransitionUIOutType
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
        /// Both start methods call this, so a component just added by a static helper has its
        /// references set before StartTransitionIn or StartTransitionOut uses them.
        /// </summary>
        protected void Init()
        {
            rectTransform = GetComponent<RectTransform>();
            canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }

        /// <summary>
        /// Reuses or adds the component; if an in transition is already running, the arguments are
        /// ignored and the running one continues.
        /// </summary>
        public static BaseTransitionUI StartTransitionIn(GameObject g, TransitionUIInType type, float wait, float time)
        {
            var t = g.GetComponent<BaseTransitionUI>();
            if (t == null)
            {
                t = g.AddComponent<BaseTransitionUI>();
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

        public static BaseTransitionUI StartTransitionOut(GameObject g, TransitionUIOutType type, float wait, float time, bool destroy)
        {
            var t = g.GetComponent<BaseTransitionUI>();
            if (t == null)
            {
                t = g.AddComponent<BaseTransitionUI>();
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
        /// Auto-starts once when no transition was started earlier. With both flags set, the in
        /// transition runs and then chains the out transition.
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

        /// <summary>
        /// Runs unless an in transition is already playing on an active object. Init and SetActive
        /// come first because the rest reads the cached components, and Update only runs on an
        /// active object.
        /// </summary>
        public virtual void StartTransitionIn()
        {
            if (!onTransitionIn || !gameObject.activeSelf)
            {
                Init();
                gameObject.SetActive(true);

                // Input is blocked while the element moves; UpdateTransitionIn re-enables it on
                // completion.
                canvasGroup.interactable = false;
                transitionInAutoStart = false;
                // An interrupted out transition is restored before SaveOriginalData, so the saved
                // pose is the resting one.
                if (onTransitionOut)
                {
                    RestoreOriginal();
                }
                onTransitionIn = true;
                onTransitionOut = false;
                time = 0;

                SaveOriginalData();
                InitOtherData();

                //默认从透明开始
                originalData.alpha = 1;
                // With the target alpha forced to 1 above, the in transition always ends fully
                // opaque whatever the group's alpha was. It starts from zero, so the element stays
                // invisible through the wait.
                otherData.alpha = 0;
                canvasGroup.alpha = 0;
                alphaChange = true;
                posChange = scaleChange = angleChange = false;
                switch (transitionInType)
                {
                    // Slide-ins place the element just past the screen edge opposite its travel
                    // and record that as the start. Left starts at x = screen width + rect width +
                    // 10, so with a 1920 pixel screen and a 200 wide rect it starts at x = 2130
                    // and slides to its saved x. Comparing rectTransform.position with
                    // Camera.main's pixel size treats that position as screen pixels, and a camera
                    // tagged MainCamera must exist.
                    case TransitionUIInType.left:
                        rectTransform.position = new Vector3(Camera.main.pixelWidth + rectTransform.rect.width + 10, rectTransform.position.y, rectTransform.position.z);
                        otherData.pos.x = rectTransform.position.x;
                        posChange = true;
                        break;
                    case TransitionUIInType.right:
                        rectTransform.position = new Vector3(-10 - rectTransform.rect.width, rectTransform.position.y, rectTransform.position.z);
                        otherData.pos.x = rectTransform.position.x;
                        posChange = true;
                        break;
                    case TransitionUIInType.up:
                        rectTransform.position = new Vector3(rectTransform.position.x, -10 - rectTransform.rect.height, rectTransform.position.z);
                        otherData.pos.y = rectTransform.position.y;
                        posChange = true;
                        break;
                    case TransitionUIInType.down:
                        rectTransform.position = new Vector3(rectTransform.position.x, Camera.main.pixelHeight + rectTransform.rect.height + 10, rectTransform.position.z);
                        otherData.pos.y = rectTransform.position.y;
                        posChange = true;
                        break;
                    // Only x and y scale start from zero; z keeps its value.
                    case TransitionUIInType.grow:
                        rectTransform.localScale = new Vector3(0, 0, rectTransform.localScale.z);
                        otherData.scale.x = rectTransform.localScale.x;
                        otherData.scale.y = rectTransform.localScale.y;
                        scaleChange = true;
                        break;
                    // Starts one full turn below the saved z angle, so the lerp spins the element
                    // once; x and y of otherData.angle equal the saved ones and do not move.
                    case TransitionUIInType.rotate:
                        otherData.angle.z = rectTransform.localEulerAngles.z - 360;
                        rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, rectTransform.localEulerAngles.y, rectTransform.localEulerAngles.z - 360);
                        angleChange = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Eases each flagged channel from otherData to originalData using SmoothStep of the
        /// fraction of transitionInTime elapsed after the wait. With a wait of 0 and a time of 0.5,
        /// at 0.25 s the fraction is 0.5 and SmoothStep gives 0.5. When the transition is done,
        /// input is re-enabled and the resting pose is restored exactly.
        /// </summary>
        protected virtual void UpdateTransitionIn()
        {
            time += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
            if (time >= transitionInTime + transitionInWait)
            {
                canvasGroup.interactable = true;
                RestoreOriginal();
                onTransitionIn = false;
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
                    canvasGroup.alpha = Mathf.Lerp(otherData.alpha, originalData.alpha, percent);
                }
                if (scaleChange)
                {
                    rectTransform.localScale = Vector3.Lerp(otherData.scale, originalData.scale, percent);
                }
                if (angleChange)
                {
                    // Euler angles are lerped component by component without wrapping, which is
                    // what lets a 360 degree difference in z produce one full spin.
                    rectTransform.localEulerAngles = Vector3.Lerp(otherData.angle, originalData.angle, percent);
                }
                if (posChange)
                {
                    rectTransform.position = Vector3.Lerp(otherData.pos, originalData.pos, percent);
                }
            }
        }

        /// <summary>
        /// Runs only on an active element that is not already leaving. Init is repeated because the
        /// component may have been added without ever running an in transition.
        /// </summary>
        public virtual void StartTransitionOut()
        {
            if (!onTransitionOut && gameObject.activeSelf)
            {
                transitionOutAutoStart = false;
                Init();

                canvasGroup.interactable = false;
                // A running in transition is snapped to its resting pose so the out animation
                // starts from the final layout.
                if (onTransitionIn)
                {
                    RestoreOriginal();
                }
                onTransitionOut = true;
                onTransitionIn = false;
                time = 0;

                SaveOriginalData();
                InitOtherData();

                // Every out type fades to zero. Slide targets are absolute screen positions past
                // the named edge, whatever the element's start position.
                otherData.alpha = 0;
                alphaChange = true;
                posChange = scaleChange = angleChange = false;
                switch (transitionOutType)
                {
                    case TransitionUIOutType.left:
                        // Left ends at x = −10 − rect width; a 200 wide rect ends at x = −210.
                        otherData.pos.x = -10 - rectTransform.rect.width;
                        posChange = true;
                        break;
                    case TransitionUIOutType.right:
                        otherData.pos.x = Camera.main.pixelWidth + rectTransform.rect.width + 10;
                        posChange = true;
                        break;
                    case TransitionUIOutType.up:
                        otherData.pos.y = Camera.main.pixelHeight + rectTransform.rect.height + 10;
                        posChange = true;
                        break;
                    case TransitionUIOutType.down:
                        otherData.pos.y = -10 - rectTransform.rect.height;
                        posChange = true;
                        break;
                    // Shrink collapses x and y to zero and keeps the z scale.
                    case TransitionUIOutType.shrink:
                        otherData.scale.x = 0;
                        otherData.scale.y = 0;
                        scaleChange = true;
                        break;
                    case TransitionUIOutType.rotate:
                        otherData.angle.z = rectTransform.localEulerAngles.z - 360;
                        angleChange = true;
                        break;
                }
            }
        }

        /// <summary>
        /// When wait plus duration have passed, the element is hidden and its resting pose restored
        /// while hidden, so it appears correctly if shown again; input stays disabled, and
        /// transitionOutDestroy then removes it. Before that, the channels are eased from
        /// originalData to otherData.
        /// </summary>
        protected virtual void UpdateTransitionOut()
        {
            time += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
            if (time >= transitionOutTime + transitionOutWait)
            {
                gameObject.SetActive(false);
                RestoreOriginal();
                canvasGroup.interactable = false;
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
                    canvasGroup.alpha = Mathf.Lerp(originalData.alpha, otherData.alpha, percent);
                }
                if (scaleChange)
                {
                    rectTransform.localScale = Vector3.Lerp(originalData.scale, otherData.scale, percent);
                }
                if (angleChange)
                {
                    rectTransform.localEulerAngles = Vector3.Lerp(originalData.angle, otherData.angle, percent);
                }
                if (posChange)
                {
                    rectTransform.position = Vector3.Lerp(originalData.pos, otherData.pos, percent);
                }
            }
        }

        /// <summary>
        /// Records the resting pose; each start method calls it after restoring any interrupted
        /// transition.
        /// </summary>
        protected virtual void SaveOriginalData()
        {
            originalData.angle = rectTransform.localEulerAngles;
            originalData.pos = rectTransform.position;
            originalData.scale = rectTransform.localScale;
            originalData.alpha = canvasGroup.alpha;
        }

        /// <summary>
        /// Copies the current pose so untouched channels have equal ends and do not move; the start
        /// methods then overwrite the animated ones.
        /// </summary>
        protected virtual void InitOtherData()
        {
            otherData.angle = rectTransform.localEulerAngles;
            otherData.pos = rectTransform.position;
            otherData.scale = rectTransform.localScale;
            otherData.alpha = canvasGroup.alpha;
        }

        /// <summary>
        /// Writes back only the flagged channels, using the values from the most recent
        /// SaveOriginalData.
        /// </summary>
        protected virtual void RestoreOriginal()
        {
            if (alphaChange)
            {
                canvasGroup.alpha = originalData.alpha;
            }
            if (scaleChange)
            {
                rectTransform.localScale = originalData.scale;
            }
            if (angleChange)
            {
                rectTransform.localEulerAngles = originalData.angle;
            }
            if (posChange)
            {
                rectTransform.position = originalData.pos;
            }
        }
    }
}

/*
 * Gives every derived component shortcut methods for reading and changing its GameObject's 2D and
 * 3D edges, centre, position, rotation, scale, colour and transitions. Each method is a one-line
 * wrapper that passes its arguments unchanged to a matching extension method on gameObject and
 * returns that call's result, if any. All the real work happens in those extensions. The wrappers
 * keep no state and need no particular call order.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// Abstract, so it only serves as a base; BaseSingleton and BaseCamera derive from it.
    /// </summary>
    public abstract class BaseMonoBehaviour : MonoBehaviour
    {

        
        /// <summary>
        /// The 2D getters read through gameObject, so every component on the same object gets the
        /// same answer, and changes made elsewhere to that object show up on the next call.
        /// </summary>
        [HideInInspector]
        public Vector2 GetSize2D()
        {
            return gameObject.GetSize2D();
        }
        [HideInInspector]
        public Vector2 GetCenter2D()
        {
            return gameObject.GetCenter2D();
        }
        [HideInInspector]
        public float GetCenter2DX()
        {
            return gameObject.GetCenter2DX();
        }
        [HideInInspector]
        public float GetCenter2DY()
        {
            return gameObject.GetCenter2DY();
        }
        [HideInInspector]
        public float GetLeft2D()
        {
            return gameObject.GetLeft2D();
        }
        [HideInInspector]
        public float GetRight2D()
        {
            return gameObject.GetRight2D();
        }
        [HideInInspector]
        public float GetBottom2D()
        {
            return gameObject.GetBottom2D();
        }
        [HideInInspector]
        public float GetTop2D()
        {
            return gameObject.GetTop2D();
        }


        /// <summary>
        /// The Vector2 and two-float overloads of SetCenter2D each go to the matching extension
        /// overload; neither converts one form into the other here.
        /// </summary>
        [HideInInspector]
        public void SetCenter2D(Vector2 center)
        {
            gameObject.SetCenter2D(center);
        }
        [HideInInspector]
        public void SetCenter2D(float x, float y)
        {
            gameObject.SetCenter2D(x, y);
        }
        [HideInInspector]
        public void SetCenter2DX(float x)
        {
            gameObject.SetCenter2DX(x);
        }
        [HideInInspector]
        public void SetCenter2DY(float y)
        {
            gameObject.SetCenter2DY(y);
        }
        [HideInInspector]
        public void SetLeft2D(float left)
        {
            gameObject.SetLeft2D(left);
        }
        [HideInInspector]
        public void SetRight2D(float right)
        {
            gameObject.SetRight2D(right);
        }
        [HideInInspector]
        public void SetBottom2D(float bottom)
        {
            gameObject.SetBottom2D(bottom);
        }
        [HideInInspector]
        public void SetTop2D(float top)
        {
            gameObject.SetTop2D(top);
        }

        /// <summary>
        /// The 2D colour methods reach separate extensions from the plain colour methods further
        /// down, so the two families can behave differently.
        /// </summary>
        [HideInInspector]
        public void ChangeColor2D(Color color)
        {
            gameObject.ChangeColor2D(color);
        }
        [HideInInspector]
        public void ChangeColor2DRGB(float r, float g, float b)
        {
            gameObject.ChangeColor2DRGB(r, g, b);
        }
        /// <summary>
        /// The add flag defaults to false and is handed on as is, so its meaning is whatever the
        /// extension gives it.
        /// </summary>
        [HideInInspector]
        public void ChangeColor2DAlpha(float a, bool add = false)
        {
            gameObject.ChangeColor2DAlpha(a, add);
        }
        [HideInInspector]
        public Color GetColor2D()
        {
            return gameObject.GetColor2D();
        }
        [HideInInspector]
        public float GetColor2DAlpha()
        {
            return gameObject.GetColor2DAlha();
        }

        /// <summary>
        /// These are the 3D counterparts of the 2D getters: GetSize and GetCenter return Vector3,
        /// and GetFront and GetBack cover the third axis beside left, right, bottom and top.
        /// </summary>
        [HideInInspector]
        public Vector3 GetSize()
        {
            return gameObject.GetSize();
        }
        [HideInInspector]
        public Vector3 GetCenter()
        {
            return gameObject.GetCenter();
        }
        [HideInInspector]
        public float GetCenterX()
        {
            return gameObject.GetCenterX();
        }
        [HideInInspector]
        public float GetCenterY()
        {
            return gameObject.GetCenterY();
        }
        [HideInInspector]
        public float GetCenterZ()
        {
            return gameObject.GetCenterZ();
        }
        [HideInInspector]
        public float GetLeft()
        {
            return gameObject.GetLeft();
        }
        [HideInInspector]
        public float GetRight()
        {
            return gameObject.GetRight();
        }
        [HideInInspector]
        public float GetBottom()
        {
            return gameObject.GetBottom();
        }
        [HideInInspector]
        public float GetTop()
        {
            return gameObject.GetTop();
        }
        [HideInInspector]
        public float GetFront()
        {
            return gameObject.GetFront();
        }
        [HideInInspector]
        public float GetBack()
        {
            return gameObject.GetBack();
        }

        /// <summary>
        /// The 3D setters mirror the 2D ones, adding z and front/back forms; none returns a value,
        /// so any effect lands on the GameObject itself.
        /// </summary>
        [HideInInspector]
        public void SetCenter(Vector3 center)
        {
            gameObject.SetCenter(center);
        }
        [HideInInspector]
        public void SetCenter(float x, float y, float z)
        {
            gameObject.SetCenter(x, y, z);
        }
        [HideInInspector]
        public void SetCenterX(float x)
        {
            gameObject.SetCenterX(x);
        }
        [HideInInspector]
        public void SetCenterY(float y)
        {
            gameObject.SetCenterY(y);
        }
        [HideInInspector]
        public void SetCenterZ(float z)
        {
            gameObject.SetCenterZ(z);
        }
        [HideInInspector]
        public void SetLeft(float left)
        {
            gameObject.SetLeft(left);
        }
        [HideInInspector]
        public void SetRight(float right)
        {
            gameObject.SetRight(right);
        }
        [HideInInspector]
        public void SetBottom(float bottom)
        {
            gameObject.SetBottom(bottom);
        }
        [HideInInspector]
        public void SetTop(float top)
        {
            gameObject.SetTop(top);
        }
        [HideInInspector]
        public void SetFront(float front)
        {
            gameObject.SetFront(front);
        }
        [HideInInspector]
        public void SetBack(float back)
        {
            gameObject.SetBack(back);
        }

        /// <summary>
        /// TransitionIn and TransitionOut take no arguments; whatever they start is handled
        /// entirely by the extensions on gameObject.
        /// </summary>
        [HideInInspector]
        public void TransitionIn()
        {
            gameObject.TransitionIn();
        }
        [HideInInspector]
        public void TransitionOut()
        {
            gameObject.TransitionOut();
        }

        /// <summary>
        /// Both bools are passed on in this order, and a swapped call still compiles, so callers
        /// must keep destroyOnEnd first and destroyIfNoTransition second.
        /// </summary>
        [HideInInspector]
        public void RemoveWithTransition(bool destroyOnEnd, bool destroyIfNoTransition)
        {
            gameObject.RemoveWithTransition(destroyOnEnd, destroyIfNoTransition);
        }

        /// <summary>
        /// The position, rotation and scale changers share one pattern: the values come first and
        /// an optional add flag comes last. The flag defaults to false and is forwarded unchanged,
        /// so a call that leaves it out always passes false.
        /// </summary>
        [HideInInspector]
        public void ChangePosX(float x, bool add = false)
        {
            gameObject.ChangePosX(x, add);
        }
        [HideInInspector]
        public void ChangePosXY(float x, float y, bool add = false)
        {
            gameObject.ChangePosXY(x, y, add);
        }
        /// <summary>
        /// This overload's Vector2 parameter is named scale, but it goes to ChangePosXY just like
        /// the x, y pair above.
        /// </summary>
        [HideInInspector]
        public void ChangePosXY(Vector2 scale, bool add = false)
        {
            gameObject.ChangePosXY(scale, add);
        }
        [HideInInspector]
        public void ChangePosY(float y, bool add = false)
        {
            gameObject.ChangePosY(y, add);
        }
        [HideInInspector]
        public void ChangePosZ(float z, bool add = false)
        {
            gameObject.ChangePosZ(z, add);
        }
        /// <summary>
        /// ChangePos has a Vector3 form and a three-float form; both forward the same add flag.
        /// </summary>
        [HideInInspector]
        public void ChangePos(Vector3 pos, bool add = false)
        {
            gameObject.ChangePos(pos, add);
        }
        [HideInInspector]
        public void ChangePos(float x, float y, float z, bool add = false)
        {
            gameObject.ChangePos(x, y, z, add);
        }

        /// <summary>
        /// The rotation changers take per-axis floats or a Vector3, and the numbers reach the
        /// extension unchanged, so their unit is whatever that extension expects.
        /// </summary>
        [HideInInspector]
        public void ChangeRotX(float x, bool add = false)
        {
            gameObject.ChangeRotX(x, add);
        }
        [HideInInspector]
        public void ChangeRotY(float y, bool add = false)
        {
            gameObject.ChangeRotY(y, add);
        }
        [HideInInspector]
        public void ChangeRotZ(float z, bool add = false)
        {
            gameObject.ChangeRotZ(z, add);
        }
        [HideInInspector]
        public void ChangeRot(Vector3 rot, bool add = false)
        {
            gameObject.ChangeRot(rot, add);
        }
        [HideInInspector]
        public void ChangeRot(float x, float y, float z, bool add = false)
        {
            gameObject.ChangeRot(x, y, z, add);
        }

        /// <summary>
        /// Like ChangePosXY, ChangeScaleXY has both a float-pair form and a Vector2 form, while
        /// ChangeScaleZ and ChangeScale cover the third axis.
        /// </summary>
        [HideInInspector]
        public void ChangeScaleX(float x, bool add = false)
        {
            gameObject.ChangeScaleX(x, add);
        }
        [HideInInspector]
        public void ChangeScaleXY(float x, float y, bool add = false)
        {
            gameObject.ChangeScaleXY(x, y, add);
        }
        [HideInInspector]
        public void ChangeScaleXY(Vector2 scale, bool add = false)
        {
            gameObject.ChangeScaleXY(scale, add);
        }
        [HideInInspector]
        public void ChangeScaleY(float y, bool add = false)
        {
            gameObject.ChangeScaleY(y, add);
        }
        [HideInInspector]
        public void ChangeScaleZ(float z, bool add = false)
        {
            gameObject.ChangeScaleZ(z, add);
        }
        [HideInInspector]
        public void ChangeScale(Vector3 scale, bool add = false)
        {
            gameObject.ChangeScale(scale, add);
        }
        [HideInInspector]
        public void ChangeScale(float x, float y, float z, bool add = false)
        {
            gameObject.ChangeScale(x, y, z, add);
        }

        [HideInInspector]
        public void ChangeColor(Color color)
        {
            gameObject.ChangeColor(color);
        }
        /// <summary>
        /// ChangeColorRGB takes three channels and no alpha, while ChangeColorAlpha takes alpha
        /// alone along with the usual add flag.
        /// </summary>
        [HideInInspector]
        public void ChangeColorRGB(float r, float g, float b)
        {
            gameObject.ChangeColorRGB(r, g, b);
        }
        [HideInInspector]
        public void ChangeColorAlpha(float a, bool add = false)
        {
            gameObject.ChangeColorAlpha(a, add);
        }
        [HideInInspector]
        public Color GetColor()
        {
            return gameObject.GetColor();
        }
        [HideInInspector]
        public float GetColorAlpha()
        {
            return gameObject.GetColorAlpha();
        }
    }
}

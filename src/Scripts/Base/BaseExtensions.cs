/*
 * Extension methods on GameObject that read and set position, bounds edges, rotation, scale and
 * color, plus child cleanup and transition starting. The 2D methods look for a SpriteRenderer with
 * a sprite on the object or its children, then an Image with a sprite, and otherwise fall back to
 * the transform's pivot. The 3D methods use the first MeshRenderer's bounds and material. Every
 * center or edge setter measures the offset from the transform position to the chosen bounds point
 * and moves the transform by it through the ChangePos family, so the requested point lands on the
 * target and the other axes stay unchanged. The transition methods start one of three transition
 * components on the object itself and return its wait plus time, or 0 when none applies.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Base
{
	public static class BaseExtensions
	{
		// an Image's sprite bounds, scaled by its transform and placed at its position as a SpriteRenderer's are
		static Bounds SpriteBounds(Image image)
		{
			// Only the Image's own localScale is applied; rotation, parent scale and the
			// RectTransform's size are not used, and the z size is 0. Example: sprite bounds
			// center (0.5, 0) and size (1, 2), localScale (2, 3) and position (10, 5) give center
			// (11, 5) and size (2, 6). Callers check image.sprite first because the sprite's
			// bounds are read here.
			Bounds b = image.sprite.bounds;
			Vector3 s = image.transform.localScale;
			return new Bounds (image.transform.position + new Vector3 (b.center.x * s.x, b.center.y * s.y, 0), new Vector3 (b.size.x * s.x, b.size.y * s.y, 0));
		}

		public static Vector2 GetSize2D(this GameObject g)
		{
			// Only a SpriteRenderer with a sprite is measured, so a UI object with just an Image
			// yields Vector2.zero. The size comes from the renderer's world bounds, so it already
			// includes scale and rotation.
			var element = g.GetComponentInChildren<SpriteRenderer> ();
			// Unity's overloaded != treats a destroyed component as null, so a destroyed renderer
			// falls through like a missing one.
			if (element != null && element.sprite != null)
			{
				return new Vector2 (element.bounds.size.x, element.bounds.size.y);
			}
			return Vector2.zero;
		}

		public static Vector2 GetCenter2D(this GameObject g)
		{
			// All 2D getters use this fallback order: a SpriteRenderer with a sprite, then an
			// Image with a sprite, then the transform position. A SpriteRenderer without a sprite
			// does not stop the search, so an Image can still answer.
			var element = g.GetComponentInChildren<SpriteRenderer> ();
			if (element != null && element.sprite != null)
			{
				return new Vector2 (element.bounds.center.x, element.bounds.center.y);
			}
			var image = g.GetComponentInChildren<Image> ();
			if (image != null && image.sprite != null)
			{
				return SpriteBounds (image).center;
			}
			// With nothing to measure, the pivot stands in for the center, so a value is always
			// returned.
			return new Vector2 (g.transform.position.x, g.transform.position.y);
		}

		public static float GetCenter2DX(this GameObject g)
		{
			// Uses the same lookup and fallback as GetCenter2D, returning only x.
			var element = g.GetComponentInChildren<SpriteRenderer> ();
			if (element != null && element.sprite != null)
			{
				return element.bounds.center.x;
			}
			var image = g.GetComponentInChildren<Image> ();
			if (image != null && image.sprite != null)
			{
				return SpriteBounds (image).center.x;
			}
			return g.transform.position.x;
		}

		public static float GetCenter2DY(this GameObject g)
		{
			var element = g.GetComponentInChildren<SpriteRenderer> ();
			if (element != null && element.sprite != null)
			{
				return element.bounds.center.y;
			}
			var image = g.GetComponentInChildren<Image> ();
			if (image != null && image.sprite != null)
			{
				return SpriteBounds (image).center.y;
			}
			return g.transform.position.y;
		}

		/// <summary>
		/// The left edge is the bounds minimum x. When nothing is measurable, the pivot x is
		/// returned, so left, right and center coincide on an empty object.
		/// </summary>
		public static float GetLeft2D(this GameObject g)
		{
			var element = g.GetComponentInChildren<SpriteRenderer> ();
			if (element != null && element.sprite != null)
			{
				return element.bounds.min.x;
			}
			var image = g.GetComponentInChildren<Image> ();
			if (image != null && image.sprite != null)
			{
				return SpriteBounds (image).min.x;
			}
			return g.transform.position.x;
		}

		public static float GetRight2D(this GameObject g)
		{
			var element = g.GetComponentInChildren<SpriteRenderer> ();
			if (element != null && element.sprite != null)
			{
				return element.bounds.max.x;
			}
			var image = g.GetComponentInChildren<Image> ();
			if (image != null && image.sprite != null)
			{
				return SpriteBounds (image).max.x;
			}
			return g.transform.position.x;
		}

		/// <summary>
		/// Bottom is the minimum y and top the maximum y, because Unity's y axis points up.
		/// </summary>
		public static float GetBottom2D(this GameObject g)
		{
			var element = g.GetComponentInChildren<SpriteRenderer> ();
			if (element != null && element.sprite != null)
			{
				return element.bounds.min.y;
			}
			var image = g.GetComponentInChildren<Image> ();
			if (image != null && image.sprite != null)
			{
				return SpriteBounds (image).min.y;
			}
			return g.transform.position.y;
		}

		public static float GetTop2D(this GameObject g)
		{
			var element = g.GetComponentInChildren<SpriteRenderer> ();
			if (element != null && element.sprite != null)
			{
				return element.bounds.max.y;
			}
			var image = g.GetComponentInChildren<Image> ();
			if (image != null && image.sprite != null)
			{
				return SpriteBounds (image).max.y;
			}
			return g.transform.position.y;
		}

		public static Color GetColor2D(this GameObject g)
		{
			// Unlike the geometry methods, a SpriteRenderer counts here even without a sprite, so
			// it takes priority over any Image. With neither component, default(Color) is all
			// zeros, which is transparent black.
			var element = g.GetComponentInChildren<SpriteRenderer> ();
			if (element != null)
				return element.color;
			var image = g.GetComponentInChildren<Image> ();
			if (image != null)
				return image.color;
			return default(Color);
		}

		public static float GetColor2DAlha(this GameObject g)
		{
			var element = g.GetComponentInChildren<SpriteRenderer> ();
			if (element != null)
				return element.color.a;
			var image = g.GetComponentInChildren<Image> ();
			if (image != null)
				return image.color.a;
			// Returns 0 when neither component is found, which reads the same as fully
			// transparent.
			return default(float);
		}

		public static void SetCenter2D(this GameObject g, Vector2 center)
		{
			SetCenter2D (g, center.x, center.y);
		}

		public static void SetCenter2D(this GameObject g, float x, float y)
		{
			// The offset from pivot to visual center is measured before moving. Moving the
			// transform shifts the bounds by the same amount, so one move places the center
			// exactly. Example: pivot (2, 0), bounds center (3, 1) and target (10, 10) give offset
			// (1, 1) and new pivot (9, 9).
			var element = g.GetComponentInChildren<SpriteRenderer> ();
			if (element != null && element.sprite != null)
			{
				ChangePosXY (g, x - (element.bounds.center.x - g.transform.position.x), y - (element.bounds.center.y - g.transform.position.y));
				return;
			}
			var image = g.GetComponentInChildren<Image> ();
			if (image != null && image.sprite != null)
			{
				Vector3 center = SpriteBounds (image).center;
				ChangePosXY (g, x - (center.x - g.transform.position.x), y - (center.y - g.transform.position.y));
				return;
			}
			// With no sprite to measure, the pivot itself is placed at the target; ChangePosXY
			// keeps z.
			ChangePosXY (g, x, y);
		}

		public static void SetCenter2DX(this GameObject g, float x)
		{
			var element = g.GetComponentInChildren<SpriteRenderer> ();
			if (element != null && element.sprite != null)
			{
				// Only x moves; the offset is taken from the same source order the getters use.
				ChangePosX (g, x - (element.bounds.center.x - g.transform.position.x));
				return;
			}
			var image = g.GetComponentInChildren<Image> ();
			if (image != null && image.sprite != null)
			{
				ChangePosX (g, x - (SpriteBounds (image).center.x - g.transform.position.x));
				return;
			}
			ChangePosX (g, x);
		}

		public static void SetCenter2DY(this GameObject g, float y)
		{
			var element = g.GetComponentInChildren<SpriteRenderer> ();
			if (element != null && element.sprite != null)
			{
				ChangePosY (g, y - (element.bounds.center.y - g.transform.position.y));
				return;
			}
			var image = g.GetComponentInChildren<Image> ();
			if (image != null && image.sprite != null)
			{
				ChangePosY (g, y - (SpriteBounds (image).center.y - g.transform.position.y));
				return;
			}
			ChangePosY (g, y);
		}

		public static void SetLeft2D(this GameObject g, float left)
		{
			var element = g.GetComponentInChildren<SpriteRenderer> ();
			if (element != null && element.sprite != null)
			{
				// Example: pivot x 4 and bounds min x 3 give an offset of -1, so SetLeft2D(0)
				// moves the pivot to x 1 and the left edge to 0. Only x changes.
				ChangePosX (g, left - (element.bounds.min.x - g.transform.position.x));
				return;
			}
			var image = g.GetComponentInChildren<Image> ();
			if (image != null && image.sprite != null)
			{
				ChangePosX (g, left - (SpriteBounds (image).min.x - g.transform.position.x));
				return;
			}
			ChangePosX (g, left);
		}

		public static void SetRight2D(this GameObject g, float right)
		{
			var element = g.GetComponentInChildren<SpriteRenderer> ();
			if (element != null && element.sprite != null)
			{
				ChangePosX (g, right - (element.bounds.max.x - g.transform.position.x));
				return;
			}
			var image = g.GetComponentInChildren<Image> ();
			if (image != null && image.sprite != null)
			{
				ChangePosX (g, right - (SpriteBounds (image).max.x - g.transform.position.x));
				return;
			}
			ChangePosX (g, right);
		}

		public static void SetBottom2D(this GameObject g, float bottom)
		{
			var element = g.GetComponentInChildren<SpriteRenderer> ();
			if (element != null && element.sprite != null)
			{
				ChangePosY (g, bottom - (element.bounds.min.y - g.transform.position.y));
				return;
			}
			var image = g.GetComponentInChildren<Image> ();
			if (image != null && image.sprite != null)
			{
				ChangePosY (g, bottom - (SpriteBounds (image).min.y - g.transform.position.y));
				return;
			}
			ChangePosY (g, bottom);
		}

		public static void SetTop2D(this GameObject g, float top)
		{
			var element = g.GetComponentInChildren<SpriteRenderer> ();
			if (element != null && element.sprite != null)
			{
				// Aligns the bounds maximum y to the target; only y is rewritten, and x and z keep
				// their values.
				ChangePosY (g, top - (element.bounds.max.y - g.transform.position.y));
				return;
			}
			var image = g.GetComponentInChildren<Image> ();
			if (image != null && image.sprite != null)
			{
				ChangePosY (g, top - (SpriteBounds (image).max.y - g.transform.position.y));
				return;
			}
			ChangePosY (g, top);
		}

		public static void ChangeColor2D(this GameObject g, Color color)
		{
			// The first SpriteRenderer found receives the color even if it has no sprite. An Image
			// is tinted only when no SpriteRenderer exists, and with neither the call does
			// nothing.
			var element = g.GetComponentInChildren<SpriteRenderer> ();
			if (element != null)
			{
				element.color = color;
				return;
			}
			var image = g.GetComponentInChildren<Image> ();
			if (image != null)
				image.color = color;
		}

		public static void ChangeColor2DRGB(this GameObject o, float r, float g, float b)
		{ 
			var element = o.GetComponentInChildren<SpriteRenderer> ();
			if (element != null)
			{
				// Alpha is carried over from the current color, so only RGB changes.
				element.color = new Color (r, g, b, element.color.a);
				return;
			}
			var image = o.GetComponentInChildren<Image> ();
			if (image != null)
				image.color = new Color (r, g, b, image.color.a);
		}

		public static void ChangeColor2DAlpha(this GameObject g, float a, bool add = false)
		{
			var element = g.GetComponentInChildren<SpriteRenderer> ();
			if (element != null)
			{
				// With add, a is a delta: alpha 0.8 with a = 0.5 becomes 1.3, because the Color
				// constructor does not clamp. Without add, a replaces the alpha.
				if (add)
					element.color = new Color (element.color.r, element.color.g, element.color.b, element.color.a + a);
				else
					element.color = new Color (element.color.r, element.color.g, element.color.b, a);
				return;
			}
			var image = g.GetComponentInChildren<Image> ();
			if (image != null)
			{
				if (add)
					image.color = new Color (image.color.r, image.color.g, image.color.b, image.color.a + a);
				else
					image.color = new Color (image.color.r, image.color.g, image.color.b, a);
			}
		}

		public static Vector3 GetSize(this GameObject g)
		{
			// The 3D getters use the first MeshRenderer found on the object or its children. Its
			// world bounds include scale and rotation, and only that one renderer is measured, not
			// the union of all children.
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				return new Vector3 (renderer.bounds.size.x, renderer.bounds.size.y, renderer.bounds.size.z);
			}
			// Vector2.zero converts implicitly to a Vector3 of zeros.
			return Vector2.zero;
		}

		public static Vector3 GetCenter(this GameObject g)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				return new Vector3 (renderer.bounds.center.x, renderer.bounds.center.y, renderer.bounds.center.z);
			}
			// Without a MeshRenderer, the pivot position is used as the center.
			return new Vector3 (g.transform.position.x, g.transform.position.y, g.transform.position.z);
		}

		public static float GetCenterX(this GameObject g)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				return renderer.bounds.center.x;
			}
			return g.transform.position.x;
		}

		public static float GetCenterY(this GameObject g)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				return renderer.bounds.center.y;
			}
			return g.transform.position.y;
		}

		public static float GetCenterZ(this GameObject g)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				return renderer.bounds.center.z;
			}
			return g.transform.position.z;
		}

		public static float GetLeft(this GameObject g)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				return renderer.bounds.min.x;
			}
			return g.transform.position.x;
		}

		public static float GetRight(this GameObject g)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				return renderer.bounds.max.x;
			}
			return g.transform.position.x;
		}

		public static float GetBottom(this GameObject g)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				return renderer.bounds.min.y;
			}
			return g.transform.position.y;
		}

		public static float GetTop(this GameObject g)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				return renderer.bounds.max.y;
			}
			return g.transform.position.y;
		}

		/// <summary>
		/// Front is the minimum z and back is the maximum z of the bounds.
		/// </summary>
		public static float GetFront(this GameObject g)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				return renderer.bounds.min.z;
			}
			return g.transform.position.z;
		}

		public static float GetBack(this GameObject g)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				return renderer.bounds.max.z;
			}
			return g.transform.position.z;
		}

		public static Color GetColor(this GameObject g)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			// Reading renderer.material gives the renderer its own material instance, so the color
			// read and written here belongs to that renderer rather than to a shared material
			// asset.
			if (renderer != null)
				return renderer.material.color;
			return default(Color);
		}

		public static float GetColorAlpha(this GameObject g)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
				return renderer.material.color.a;
			// Returns 0 when there is no MeshRenderer.
			return 0f;
		}

		public static void SetCenter(this GameObject g, Vector3 center)
		{
			SetCenter (g, center.x, center.y, center.z);
		}

		public static void SetCenter(this GameObject g, float x, float y, float z)
		{
			// Example: pivot (0, 0, 0), bounds center (0, 1, 0) and target (5, 5, 5) give offset
			// (0, 1, 0) and new pivot (5, 4, 5).
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				ChangePos (g, x - (renderer.bounds.center.x - g.transform.position.x), y - (renderer.bounds.center.y - g.transform.position.y), z - (renderer.bounds.center.z - g.transform.position.z));
				return;
			}
			// With no renderer, the pivot is placed directly at the target.
			ChangePos (g, x, y, z);
		}

		public static void SetCenterX(this GameObject g, float x)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				ChangePosX (g, x - (renderer.bounds.center.x - g.transform.position.x));
				return;
			}
			ChangePosX (g, x);
		}

		public static void SetCenterY(this GameObject g, float y)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				ChangePosY (g, y - (renderer.bounds.center.y - g.transform.position.y));
				return;
			}
			ChangePosY (g, y);
		}

		public static void SetCenterZ(this GameObject g, float z)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				ChangePosZ (g, z - (renderer.bounds.center.z - g.transform.position.z));
				return;
			}
			ChangePosZ (g, z);
		}

		public static void SetLeft(this GameObject g, float left)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				ChangePosX (g, left - (renderer.bounds.min.x - g.transform.position.x));
				return;
			}
			ChangePosX (g, left);
		}

		public static void SetRight(this GameObject g, float right)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				ChangePosX (g, right - (renderer.bounds.max.x - g.transform.position.x));
				return;
			}
			ChangePosX (g, right);
		}

		public static void SetBottom(this GameObject g, float bottom)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				ChangePosY (g, bottom - (renderer.bounds.min.y - g.transform.position.y));
				return;
			}
			ChangePosY (g, bottom);
		}

		public static void SetTop(this GameObject g, float top)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				ChangePosY (g, top - (renderer.bounds.max.y - g.transform.position.y));
				return;
			}
			ChangePosY (g, top);
		}

		public static void SetFront(this GameObject g, float front)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				// Aligns the bounds minimum z to the target by moving along z only.
				ChangePosZ (g, front - (renderer.bounds.min.z - g.transform.position.z));
				return;
			}
			ChangePosZ (g, front);
		}

		public static void SetBack(this GameObject g, float back)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				ChangePosZ (g, back - (renderer.bounds.max.z - g.transform.position.z));
				return;
			}
			ChangePosZ (g, back);
		}

		/// <summary>
		/// All ChangePos methods write transform.position, which is world space. They build a new
		/// vector because Transform.position returns a struct copy that cannot be edited in place.
		/// With add the value is an offset; otherwise it replaces that axis only.
		/// </summary>
		public static void ChangePosX(this GameObject g, float x, bool add = false)
		{
			if (add)
				g.transform.position = new Vector3 (g.transform.position.x + x, g.transform.position.y, g.transform.position.z);
			else
				g.transform.position = new Vector3 (x, g.transform.position.y, g.transform.position.z);
		}

		public static void ChangePosY(this GameObject g, float y, bool add = false)
		{
			if (add)
				g.transform.position = new Vector3 (g.transform.position.x, g.transform.position.y + y, g.transform.position.z);
			else
				g.transform.position = new Vector3 (g.transform.position.x, y, g.transform.position.z);
		}

		public static void ChangePosZ(this GameObject g, float z, bool add = false)
		{
			if (add)
				g.transform.position = new Vector3 (g.transform.position.x, g.transform.position.y, g.transform.position.z + z);
			else
				g.transform.position = new Vector3 (g.transform.position.x, g.transform.position.y, z);
		}

		public static void ChangePosXY(this GameObject g, Vector2 pos, bool add = false)
		{
			ChangePosXY (g, pos.x, pos.y, add);
		}

		/// <summary>
		/// ChangePosXY leaves z untouched in both modes.
		/// </summary>
		public static void ChangePosXY(this GameObject g, float x, float y, bool add = false)
		{
			if (add)
				g.transform.position = new Vector3 (g.transform.position.x + x, g.transform.position.y + y, g.transform.position.z);
			else
				g.transform.position = new Vector3 (x, y, g.transform.position.z);
		}
		public static void ChangePos(this GameObject g, Vector3 pos, bool add = false)
		{
			ChangePos (g, pos.x, pos.y, pos.z, add);
		}

		/// <summary>
		/// With add false, all three axes are replaced at once.
		/// </summary>
		public static void ChangePos(this GameObject g, float x, float y, float z, bool add = false)
		{
			if (add)
				g.transform.position = new Vector3 (g.transform.position.x + x, g.transform.position.y + y, g.transform.position.z + z);
			else
				g.transform.position = new Vector3 (x, y, z);
		}

		/// <summary>
		/// Rotation methods work on localEulerAngles, relative to the parent. Unity returns these
		/// angles normalized from the stored rotation, so with add the delta is applied to the
		/// read-back value. For example, x 350 plus 20 gives 370, which Unity stores as the same
		/// rotation as 10.
		/// </summary>
		public static void ChangeRotX(this GameObject g, float x, bool add = false)
		{
			if (add)
				g.transform.localEulerAngles = new Vector3 (g.transform.localEulerAngles.x + x, g.transform.localEulerAngles.y, g.transform.localEulerAngles.z);
			else
				g.transform.localEulerAngles = new Vector3 (x, g.transform.localEulerAngles.y, g.transform.localEulerAngles.z);
		}

		public static void ChangeRotY(this GameObject g, float y, bool add = false)
		{
			if (add)
				g.transform.localEulerAngles = new Vector3 (g.transform.localEulerAngles.x, g.transform.localEulerAngles.y + y, g.transform.localEulerAngles.z);
			else
				g.transform.localEulerAngles = new Vector3 (g.transform.localEulerAngles.x, y, g.transform.localEulerAngles.z);
		}

		public static void ChangeRotZ(this GameObject g, float z, bool add = false)
		{
			if (add)
				g.transform.localEulerAngles = new Vector3 (g.transform.localEulerAngles.x, g.transform.localEulerAngles.y, g.transform.localEulerAngles.z + z);
			else
				g.transform.localEulerAngles = new Vector3 (g.transform.localEulerAngles.x, g.transform.localEulerAngles.y, z);
		}

		public static void ChangeRot(this GameObject g, Vector3 rot, bool add = false)
		{
			ChangeRot (g, rot.x, rot.y, rot.z, add);
		}

		public static void ChangeRot(this GameObject g, float x, float y, float z, bool add = false)
		{
			if (add)
				g.transform.localEulerAngles = new Vector3 (g.transform.localEulerAngles.x + x, g.transform.localEulerAngles.y + y, g.transform.localEulerAngles.z + z);
			else
				g.transform.localEulerAngles = new Vector3 (x, y, z);
		}

		/// <summary>
		/// Scale methods set localScale, relative to the parent. With add the values are summed and
		/// nothing clamps them: 1 plus -1.5 gives -0.5, which mirrors the object on that axis.
		/// </summary>
		public static void ChangeScaleX(this GameObject g, float x, bool add = false)
		{
			if (add)
				g.transform.localScale = new Vector3 (g.transform.localScale.x + x, g.transform.localScale.y, g.transform.localScale.z);
			else
				g.transform.localScale = new Vector3 (x, g.transform.localScale.y, g.transform.localScale.z);
		}

		public static void ChangeScaleY(this GameObject g, float y, bool add = false)
		{
			if (add)
				g.transform.localScale = new Vector3 (g.transform.localScale.x, g.transform.localScale.y + y, g.transform.localScale.z);
			else
				g.transform.localScale = new Vector3 (g.transform.localScale.x, y, g.transform.localScale.z);
		}

		public static void ChangeScaleZ(this GameObject g, float z, bool add = false)
		{
			if (add)
				g.transform.localScale = new Vector3 (g.transform.localScale.x, g.transform.localScale.y, g.transform.localScale.z + z);
			else
				g.transform.localScale = new Vector3 (g.transform.localScale.x, g.transform.localScale.y, z);
		}

		public static void ChangeScaleXY(this GameObject g, Vector2 scale, bool add = false)
		{
			ChangeScaleXY (g, scale.x, scale.y, add);
		}

		/// <summary>
		/// The z scale is left as it is in both modes.
		/// </summary>
		public static void ChangeScaleXY(this GameObject g, float x, float y, bool add = false)
		{
			if (add)
				g.transform.localScale = new Vector3 (g.transform.localScale.x + x, g.transform.localScale.y + y, g.transform.localScale.z);
			else
				g.transform.localScale = new Vector3 (x, y, g.transform.localScale.z);
		}

		public static void ChangeScale(this GameObject g, Vector3 scale, bool add = false)
		{
			ChangeScale (g, scale.x, scale.y, scale.z, add);
		}

		public static void ChangeScale(this GameObject g, float x, float y, float z, bool add = false)
		{
			if (add)
				g.transform.localScale = new Vector3 (g.transform.localScale.x + x, g.transform.localScale.y + y, g.transform.localScale.z + z);
			else
				g.transform.localScale = new Vector3 (x, y, z);
		}

		public static void ChangeColor(this GameObject g, Color color)
		{
			// Does nothing when no MeshRenderer is found; unlike the 2D version, there is no other
			// component to fall back to.
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
				renderer.material.color = color;
		}

		public static void ChangeColorRGB(this GameObject o, float r, float g, float b)
		{ 
			var renderer = o.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
				renderer.material.color = new Color (r, g, b, renderer.material.color.a);					
		}

		public static void ChangeColorAlpha(this GameObject g, float a, bool add = false)
		{
			var renderer = g.GetComponentInChildren<MeshRenderer> ();
			if (renderer != null)
			{
				// With add, the alpha is summed without clamping, as in ChangeColor2DAlpha.
				if (add)
					renderer.material.color = new Color (renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, renderer.material.color.a + a);
				else
					renderer.material.color = new Color (renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, a);
			}
		}

		public static void RemoveChilds(this GameObject g)
		{
			// The count is read once, and children are destroyed by index from 0 upward.
			// Object.Destroy is deferred until the end of the current frame, so the children stay
			// in place during the loop and every index stays valid. They are still listed as
			// children until then.
			var childs = g.transform.childCount;
			for (var i = 0; i < childs; i++)
				GameObject.Destroy (g.transform.GetChild (i).gameObject);
		}

		public static void ActivateChilds(this GameObject g, bool active)
		{
			// Only direct children are switched. Grandchildren keep their own active flag, though
			// they are hidden while a parent is inactive.
			var childs = g.transform.childCount;
			for (var i = 0; i < childs; i++)
				g.transform.GetChild (i).gameObject.SetActive (active);
		}

		public static float TransitionIn(this GameObject g)
		{
			// Only the object itself is searched, not its children. The three transition types are
			// tried in a fixed order, and only the first one present is started. The return value
			// is its wait plus time, which a caller can use to delay the next step; 0 means no
			// transition was found.
			var transition = g.GetComponent<BaseTransition> ();
			if (transition != null)
			{
				transition.StartTransitionIn ();
				return transition.transitionInWait + transition.transitionInTime;
			}
			var transitionUI = g.GetComponent<BaseTransitionUI> ();
			if (transitionUI != null)
			{
				transitionUI.StartTransitionIn ();
				return transitionUI.transitionInWait + transitionUI.transitionInTime;
			}
			var transition2D = g.GetComponent<BaseTransition2D> ();
			if (transition2D != null)
			{
				transition2D.StartTransitionIn ();
				return transition2D.transitionInWait + transition2D.transitionInTime;
			}
			return 0f;
		}

		public static float TransitionOut(this GameObject g)
		{
			// Mirrors TransitionIn using the out fields. It does not consult
			// transitionOutAvailable, unlike RemoveWithTransition.
			var transition = g.GetComponent<BaseTransition> ();
			if (transition != null)
			{
				transition.StartTransitionOut ();
				return transition.transitionOutWait + transition.transitionOutTime;
			}
			var transitionUI = g.GetComponent<BaseTransitionUI> ();
			if (transitionUI != null)
			{
				transitionUI.StartTransitionOut ();
				return transitionUI.transitionOutWait + transitionUI.transitionOutTime;
			}
			var transition2D = g.GetComponent<BaseTransition2D> ();
			if (transition2D != null)
			{
				transition2D.StartTransitionOut ();
				return transition2D.transitionOutWait + transition2D.transitionOutTime;
			}
			return 0f;
		}

		public static float RemoveWithTransition(this GameObject g, bool destroyOnEnd, bool destroyIfNoTransition)
		{
			var transition = g.GetComponent<BaseTransition> ();
			// A component whose transitionOutAvailable is false is treated as absent, so the next
			// type is tried.
			if (transition != null && transition.transitionOutAvailable)
			{
				// The destroy flag is written before StartTransitionOut is called, so it is
				// already set when the transition starts.
				transition.transitionOutDestroy = destroyOnEnd;
				transition.StartTransitionOut ();
				return transition.transitionOutWait + transition.transitionOutTime;
			}
			var transitionUI = g.GetComponent<BaseTransitionUI> ();
			if (transitionUI != null && transitionUI.transitionOutAvailable)
			{
				transitionUI.transitionOutDestroy = destroyOnEnd;
				transitionUI.StartTransitionOut ();
				return transitionUI.transitionOutWait + transitionUI.transitionOutTime;
			}
			var transition2D = g.GetComponent<BaseTransition2D> ();
			if (transition2D != null && transition2D.transitionOutAvailable)
			{
				transition2D.transitionOutDestroy = destroyOnEnd;
				transition2D.StartTransitionOut ();
				return transition2D.transitionOutWait + transition2D.transitionOutTime;
			}
			// When no transition runs, the object is destroyed only if asked. The return value is
			// 0 in both cases, so a caller cannot tell from it whether the object was destroyed.
			if(destroyIfNoTransition)
			{
				GameObject.Destroy (g);
			}
			return 0f;
		}

	}
}

/*
 * Checks the layout helpers that measure, place and colour objects by the bounds of their sprite,
 * image or mesh, and the transform and child helpers built the same way. Each helper is called
 * both on a GameObject and on a BaseCamera added to it, and the asserts expect the same object to
 * change either way. Expected values are traced from the SceneTest fixtures: a one-unit sprite at
 * (1, 2, 0) and a cube at (1, 2, 3).
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Base.Tests
{
    public class LayoutTests : SceneTest
    {
        [Fact]
        public void Layout2DMeasuresAndPlacesBySpriteBoundsAndColoursTheSprite()
        {
            GameObject g = Sprite2D();
            // With x scale 2 the one-unit sprite spans 0 to 2 in x and 1.5 to 2.5 in y around its
            // centre (1, 2).
            g.transform.localScale = new Vector3(2, 1, 1);
            var b = g.AddComponent<BaseCamera>();

            Assert.Equal(new Vector2(2, 1), b.GetSize2D());
            Assert.Equal(new Vector2(1, 2), g.GetCenter2D());
            Assert.Equal(new[] { 0f, 2f, 1.5f, 2.5f }, new[] { b.GetLeft2D(), g.GetRight2D(), g.GetBottom2D(), b.GetTop2D() });
            // Setting an edge moves the centre half a side past it: left 1 gives x 2, top 0 gives
            // y -0.5, and later right 10 and bottom 1 give (9, 1.5).
            b.SetLeft2D(1);
            g.SetTop2D(0);
            Assert.Equal(new Vector2(2, -0.5f), (Vector2)g.transform.position);
            g.SetRight2D(10);
            b.SetBottom2D(1);
            Assert.Equal(new Vector2(9, 1.5f), b.GetCenter2D());
            b.SetCenter2D(4, 5);
            Assert.Equal(new Vector2(4, 5), (Vector2)g.transform.position);

            // The RGB setter leaves alpha at 1; with true the alpha setter adds -0.5 to it instead
            // of setting it, leaving 0.5.
            b.ChangeColor2DRGB(0.5f, 0.25f, 0);
            g.ChangeColor2DAlpha(-0.5f, true);
            Assert.Equal(new Color(0.5f, 0.25f, 0, 0.5f), g.GetComponent<SpriteRenderer>().color);
            Assert.Equal(0.5f, b.GetColor2DAlpha());
        }

        [Fact]
        public void Layout2DFallsBackFromSpriteToImageToTransform()
        {
            var icon = new GameObject("Icon");
            icon.transform.position = new Vector3(4, 4, 0);
            icon.AddComponent<SpriteRenderer>();
            // The SpriteRenderer has no sprite, so the bounds come from the Image's 100-pixel
            // sprite with a bottom-left pivot, one unit spanning 4 to 5 up and right of the
            // position.
            icon.AddComponent<Image>().sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), Vector2.zero);
            Assert.Equal(new[] { 4f, 5f }, new[] { icon.GetLeft2D(), icon.GetTop2D() });
            icon.SetLeft2D(2);
            Assert.Equal(2, icon.transform.position.x);

            var bare = new GameObject("Bare");
            bare.transform.position = new Vector3(7, 8, 0);
            // With no renderer or image the size is zero and the centre is the position, so
            // setting the top also sets the bottom.
            Assert.Equal(Vector2.zero, bare.GetSize2D());
            Assert.Equal(new Vector2(7, 8), bare.GetCenter2D());
            bare.SetTop2D(1);
            Assert.Equal(1, bare.GetBottom2D());

            var image = new GameObject("Image").AddComponent<Image>();
            // An Image without a sprite still takes the colour, and placing it by its left edge
            // reads back the same value.
            image.gameObject.ChangeColor2D(Color.red);
            Assert.Equal(Color.red, image.gameObject.GetColor2D());
            image.gameObject.SetLeft2D(3);
            Assert.Equal(3, image.gameObject.GetLeft2D());
        }

        [Fact]
        public void Layout3DMeasuresAndPlacesByMeshBoundsAndColoursTheMaterial()
        {
            GameObject g = Cube();
            // Scale 2 makes the cube 2 units a side around (1, 2, 3); front is the smaller z, 2,
            // and back the larger, 4.
            g.transform.localScale = new Vector3(2, 2, 2);
            var b = g.AddComponent<BaseCamera>();

            Assert.Equal(new Vector3(2, 2, 2), b.GetSize());
            Assert.Equal(new[] { 0f, 2f, 1f, 3f, 2f, 4f }, new[] { b.GetLeft(), g.GetRight(), g.GetBottom(), b.GetTop(), b.GetFront(), g.GetBack() });
            // Each setter puts the centre half a side past the edge: front 0 gives z 1, left 0
            // gives x 1, top 0 gives y -1; back 0 then gives z -1.
            b.SetFront(0);
            g.SetLeft(0);
            b.SetTop(0);
            Assert.Equal(new Vector3(1, -1, 1), g.transform.position);
            g.SetBack(0);
            b.SetCenter(5, 5, g.GetCenterZ());
            Assert.Equal(new Vector3(5, 5, -1), b.GetCenter());

            b.ChangeColorRGB(0, 1, 0);
            // Without the add flag the alpha is set outright on the material colour.
            g.ChangeColorAlpha(0.25f);
            Assert.Equal(new Color(0, 1, 0, 0.25f), g.GetComponent<MeshRenderer>().material.color);
            Assert.Equal(0.25f, b.GetColorAlpha());

            var bare = new GameObject("Bare");
            // A bare object has zero size, so front 4 puts its position, and its centre, at z 4.
            bare.SetFront(4);
            Assert.Equal(new Vector3(0, 0, 4), bare.GetCenter());
            Assert.Equal(Vector3.zero, bare.GetSize());
        }

        [Fact]
        public void TransformHelpersSetOrAdd()
        {
            var g = new GameObject("Thing");
            var b = g.AddComponent<BaseCamera>();

            // A true last argument adds to the current value: x 1 + 1 + 1 = 3, y set to 5 then + 1
            // = 6, z 3 - 1 = 2.
            b.ChangePos(1, 2, 3);
            g.ChangePosX(1, true);
            b.ChangePosY(5);
            g.ChangePosZ(-1, true);
            b.ChangePosXY(new Vector2(1, 1), true);
            Assert.Equal(new Vector3(3, 6, 2), g.transform.position);

            // Rotation keeps the same rule: x 10 + 5, y set to 0, z 30 + 30.
            g.ChangeRot(new Vector3(10, 20, 30));
            b.ChangeRotX(5, true);
            g.ChangeRotY(0);
            b.ChangeRotZ(30, true);
            Assert.Equal(new Vector3(15, 0, 60), g.transform.localEulerAngles);

            // Scale: x 2 + 1 + 1 = 4, y 2 + 1 - 1 = 2, and z is set to 0.5.
            b.ChangeScale(Vector3.one * 2);
            g.ChangeScaleXY(1, 1, true);
            b.ChangeScaleZ(0.5f);
            g.ChangeScaleX(1, true);
            b.ChangeScaleY(-1, true);
            Assert.Equal(new Vector3(4, 2, 0.5f), g.transform.localScale);
        }

        [Fact]
        public void ChildrenAreDeactivatedThenDestroyed()
        {
            var parent = new GameObject("Parent");
            var a = new GameObject("A");
            var b = new GameObject("B");
            a.transform.SetParent(parent.transform);
            b.transform.SetParent(parent.transform);

            // Only the children are switched; the parent stays active.
            parent.ActivateChilds(false);
            Assert.False(a.activeSelf || b.activeSelf);
            Assert.True(parent.activeSelf);
            parent.ActivateChilds(true);
            Assert.True(a.activeSelf && b.activeSelf);

            // The children are gone only after a frame has run and the parent is kept; the null
            // checks rely on Unity's equality treating destroyed objects as null.
            parent.RemoveChilds();
            Run(1);
            Assert.True(a == null && b == null && parent != null);
            Assert.Equal(0, parent.transform.childCount);
        }
    }
}

/*
 * Tests the 3D, 2D and UI transition components that move, scale, rotate or fade an object in and
 * out over time, and the BaseQuick and extension helpers that start them. CheckType and
 * CheckBrokenOff compare the nine-value State of an object before, during and after a transition,
 * each test passing the alpha reader that fits its object: material, SpriteRenderer or
 * CanvasGroup. Runs of 0.5 s land mid-way through the one-second transitions and longer runs reach
 * their end. Out transitions leave the object inactive, and destroyed only when asked.
 */
using System;
using UnityEngine;
using Xunit;

namespace Base.Tests
{
    public class TransitionTests : SceneTest
    {
        // mid-way the object has left its original state (its transform too, but for a fade), then it ends
        // on the original (in) or inactive (out)
        private static void CheckType(GameObject g, Func<float> alpha, Action start, bool moves, bool isOut)
        {
            // Index 8 of State is alpha; 0.5 s in it must be strictly between 0 and 1, and the
            // first eight values must differ exactly when moves is true; 0.8 s more lets the
            // transition finish.
            float[] original = State(g, alpha());
            start();
            Run(5);
            float[] mid = State(g, alpha());
            Assert.True(mid[8] > 0 && mid[8] < 1);
            Assert.Equal(moves, !Same(original, mid, 8));
            Run(8);
            if (isOut)
                Assert.False(g.activeSelf);
            else
                Assert.True(Same(original, State(g, alpha())));
        }

        // in broken off by out ends hidden, out broken off by in ends shown, both on the original
        private static void CheckBrokenOff(GameObject g, Func<float> alpha, Action startIn, Action startOut)
        {
            // The original is taken once, so both break-offs must end on that same state.
            float[] original = State(g, alpha());
            // Starts one transition, breaks it off 0.3 s in with the other, then allows 1.2 s for
            // that one to end.
            void BreakOff(Action first, Action second, bool shown)
            {
                first();
                Run(3);
                second();
                Run(12);
                Assert.Equal(shown, g.activeSelf);
                Assert.True(Same(original, State(g, alpha())));
            }

            BreakOff(startIn, startOut, false);
            // The first break-off left the object hidden, so a full in shows it again before the
            // out is broken off.
            startIn();
            Run(12);
            BreakOff(startOut, startIn, true);
        }

        [Fact]
        public void ATransitionBrokenOffByTheOtherEndsOnTheOriginal()
        {
            GameObject cube = Cube();
            // The same check runs for a cube, a sprite and a UI panel, each with its own alpha
            // reader.
            CheckBrokenOff(cube, () => cube.GetComponent<MeshRenderer>().material.color.a,
                () => BaseTransition.StartTransitionIn(cube, BaseTransition.TransitionInType.left, 0, 1),
                () => BaseTransition.StartTransitionOut(cube, BaseTransition.TransitionOutType.shrink, 0, 1, false));
            GameObject sprite = Sprite2D();
            CheckBrokenOff(sprite, () => sprite.GetComponent<SpriteRenderer>().color.a,
                () => BaseTransition2D.StartTransitionIn(sprite, BaseTransition2D.Transition2DInType.left, 0, 1),
                () => BaseTransition2D.StartTransitionOut(sprite, BaseTransition2D.Transition2DOutType.shrink, 0, 1, false));
            GameObject panel = Panel();
            // Added before any transition so the alpha reader holds the group from the start.
            var group = panel.AddComponent<CanvasGroup>();
            CheckBrokenOff(panel, () => group.alpha,
                () => BaseTransitionUI.StartTransitionIn(panel, BaseTransitionUI.TransitionUIInType.left, 0, 1),
                () => BaseTransitionUI.StartTransitionOut(panel, BaseTransitionUI.TransitionUIOutType.shrink, 0, 1, false));
        }

        [Fact]
        public void TransitionWaitsMovesInThenOutAndIsDestroyed()
        {
            GameObject g = Cube();
            var t = g.AddComponent<BaseTransition>();
            t.transitionInAutoStart = true;
            t.transitionInType = BaseTransition.TransitionInType.left;
            t.transitionInWait = 0.2f;
            t.transitionInTime = 1;
            t.transitionOutAutoStart = true;
            t.transitionOutType = BaseTransition.TransitionOutType.shrink;
            t.transitionOutTime = 1;
            t.transitionOutDestroy = true;

            // At 0.2 s the wait has just ended: the cube sits 10 units right of its x 1 and is
            // fully transparent; positions are compared as formatted text, which rounds away tiny
            // float error.
            Run(2);
            Assert.Equal(new Vector3(11, 2, 3).ToString(), g.transform.position.ToString());
            Assert.Equal(0, g.GetColorAlpha());
            // Half a second into the one-second in, x and alpha are half-way: 6 and 0.5.
            Run(5);
            Assert.Equal(6, g.transform.position.x, 3);
            Assert.Equal(0.5f, g.GetColorAlpha(), 3);
            // Once the in ends at x 1 the out starts by itself and shrinks the cube, which is
            // destroyed at the end because transitionOutDestroy is set.
            Run(6);
            Assert.Equal(1, g.transform.position.x);
            Assert.True(t.onTransitionOut);
            Run(5);
            Assert.InRange(g.transform.localScale.x, 0.01f, 0.99f);
            Run(7);
            Assert.True(g == null);
        }

        [Theory]
        [InlineData(BaseTransition.TransitionInType.fade)]
        [InlineData(BaseTransition.TransitionInType.left)]
        [InlineData(BaseTransition.TransitionInType.right)]
        [InlineData(BaseTransition.TransitionInType.down)]
        [InlineData(BaseTransition.TransitionInType.up)]
        [InlineData(BaseTransition.TransitionInType.front)]
        [InlineData(BaseTransition.TransitionInType.back)]
        [InlineData(BaseTransition.TransitionInType.grow)]
        [InlineData(BaseTransition.TransitionInType.rotateX)]
        [InlineData(BaseTransition.TransitionInType.rotateY)]
        [InlineData(BaseTransition.TransitionInType.rotateZ)]
        public void EachInTypeEndsOnTheOriginal(BaseTransition.TransitionInType type)
        {
            GameObject g = Cube();
            // Every type but fade must move the cube mid-way, and all must end on the original
            // state.
            CheckType(g, g.GetColorAlpha, () => BaseTransition.StartTransitionIn(g, type, 0, 1), type != BaseTransition.TransitionInType.fade, false);
        }

        [Theory]
        [InlineData(BaseTransition.TransitionOutType.fade)]
        [InlineData(BaseTransition.TransitionOutType.left)]
        [InlineData(BaseTransition.TransitionOutType.right)]
        [InlineData(BaseTransition.TransitionOutType.down)]
        [InlineData(BaseTransition.TransitionOutType.up)]
        [InlineData(BaseTransition.TransitionOutType.front)]
        [InlineData(BaseTransition.TransitionOutType.back)]
        [InlineData(BaseTransition.TransitionOutType.shrink)]
        [InlineData(BaseTransition.TransitionOutType.rotateX)]
        [InlineData(BaseTransition.TransitionOutType.rotateY)]
        [InlineData(BaseTransition.TransitionOutType.rotateZ)]
        public void EachOutTypeEndsInactive(BaseTransition.TransitionOutType type)
        {
            GameObject g = Cube();
            // With false as the last argument the cube ends inactive but still exists.
            CheckType(g, g.GetColorAlpha, () => BaseTransition.StartTransitionOut(g, type, 0, 1, false), type != BaseTransition.TransitionOutType.fade, true);
            Assert.True(g != null);
        }

        [Fact]
        public void Transition2DFadesTheSpriteOutByItself()
        {
            GameObject g = Sprite2D();
            var t = g.AddComponent<BaseTransition2D>();
            t.transitionOutAutoStart = true;
            t.transitionOutType = BaseTransition2D.Transition2DOutType.right;
            t.transitionOutTime = 1;

            // The right out fades and moves at once: at 0.5 s alpha is 0.5 and x is 6, five units
            // on from 1; it ends inactive, not destroyed.
            Run(5);
            Assert.Equal(0.5f, g.GetComponent<SpriteRenderer>().color.a, 3);
            Assert.Equal(6, g.transform.position.x, 3);
            Run(5);
            Assert.False(g.activeSelf);
            Assert.True(g != null);
        }

        [Theory]
        [InlineData(BaseTransition2D.Transition2DInType.fade)]
        [InlineData(BaseTransition2D.Transition2DInType.left)]
        [InlineData(BaseTransition2D.Transition2DInType.right)]
        [InlineData(BaseTransition2D.Transition2DInType.down)]
        [InlineData(BaseTransition2D.Transition2DInType.up)]
        [InlineData(BaseTransition2D.Transition2DInType.grow)]
        [InlineData(BaseTransition2D.Transition2DInType.rotate)]
        public void Each2DInTypeEndsOnTheOriginal(BaseTransition2D.Transition2DInType type)
        {
            GameObject g = Sprite2D();
            // The sprite's alpha is read through GetColor2DAlha, the same reader the later 2D
            // checks use.
            CheckType(g, g.GetColor2DAlha, () => BaseTransition2D.StartTransitionIn(g, type, 0, 1), type != BaseTransition2D.Transition2DInType.fade, false);
        }

        [Theory]
        [InlineData(BaseTransition2D.Transition2DOutType.fade)]
        [InlineData(BaseTransition2D.Transition2DOutType.left)]
        [InlineData(BaseTransition2D.Transition2DOutType.right)]
        [InlineData(BaseTransition2D.Transition2DOutType.down)]
        [InlineData(BaseTransition2D.Transition2DOutType.up)]
        [InlineData(BaseTransition2D.Transition2DOutType.shrink)]
        [InlineData(BaseTransition2D.Transition2DOutType.rotate)]
        public void Each2DOutTypeEndsInactive(BaseTransition2D.Transition2DOutType type)
        {
            GameObject g = Sprite2D();
            CheckType(g, g.GetColor2DAlha, () => BaseTransition2D.StartTransitionOut(g, type, 0, 1, false), type != BaseTransition2D.Transition2DOutType.fade, true);
        }

        [Fact]
        public void OutThenInEndsAtTheOriginalAlpha()
        {
            GameObject cube = Cube(), sprite = Sprite2D();
            // A full fade out leaves alpha 0; the in that follows must bring it back to the
            // original 1 rather than keep the faded value.
            BaseTransition.StartTransitionOut(cube, BaseTransition.TransitionOutType.fade, 0, 1, false);
            BaseTransition2D.StartTransitionOut(sprite, BaseTransition2D.Transition2DOutType.fade, 0, 1, false);
            Run(11);
            cube.TransitionIn();
            sprite.TransitionIn();
            Run(6);
            Assert.Equal(1, cube.GetColorAlpha());
            Assert.Equal(1, sprite.GetColor2DAlha());
        }

        [Fact]
        public void Transition2DKeepsZOfPositionAndScale()
        {
            GameObject g = Sprite2D();
            g.transform.position = new Vector3(1, 2, -2);
            g.transform.localScale = new Vector3(1, 1, 3);
            // 2D moves and shrinks work in x and y only: the z of position and scale stay at -2
            // and 3 mid-way, and both vectors are on the original once the out ends.
            BaseTransition2D.StartTransitionIn(g, BaseTransition2D.Transition2DInType.left, 0, 1);
            Run(5);
            Assert.Equal(-2, g.transform.position.z);
            Run(6);
            BaseTransition2D.StartTransitionOut(g, BaseTransition2D.Transition2DOutType.shrink, 0, 1, false);
            Run(5);
            Assert.Equal(3, g.transform.localScale.z);
            Run(6);
            Assert.Equal(new Vector3(1, 2, -2).ToString(), g.transform.position.ToString());
            Assert.Equal(new Vector3(1, 1, 3).ToString(), g.transform.localScale.ToString());
        }

        [Fact]
        public void TransitionUIComesInFromOffScreenThenLeaves()
        {
            GameObject g = Panel();

            // StartTransitionIn adds the CanvasGroup and returns the component; the panel starts
            // at the camera's pixel width plus 110, past the right edge, transparent and not
            // interactable.
            var t = BaseTransitionUI.StartTransitionIn(g, BaseTransitionUI.TransitionUIInType.left, 0, 1);
            var group = g.GetComponent<CanvasGroup>();
            Assert.Equal(Camera.main.pixelWidth + 100 + 10, g.transform.position.x);
            Assert.Equal(0, group.alpha);
            Assert.False(group.interactable);
            // Interaction returns only once the panel is back at x 300 with full alpha.
            Run(11);
            Assert.Equal(300, g.transform.position.x);
            Assert.Equal(1, group.alpha);
            Assert.True(group.interactable);

            // Settings changed on the returned component apply to the out started next;
            // interaction is cut as soon as it starts, and the panel is destroyed at its end.
            t.transitionOutType = BaseTransitionUI.TransitionUIOutType.right;
            t.transitionOutTime = 1;
            t.transitionOutDestroy = true;
            t.StartTransitionOut();
            Run(5);
            // Mid-way the panel lies between its resting x and the off-screen point.
            Assert.InRange(g.transform.position.x, 301, Camera.main.pixelWidth + 110 - 1);
            Assert.False(group.interactable);
            Run(6);
            Assert.True(g == null);
        }

        [Theory]
        [InlineData(BaseTransitionUI.TransitionUIInType.fade)]
        [InlineData(BaseTransitionUI.TransitionUIInType.left)]
        [InlineData(BaseTransitionUI.TransitionUIInType.right)]
        [InlineData(BaseTransitionUI.TransitionUIInType.down)]
        [InlineData(BaseTransitionUI.TransitionUIInType.up)]
        [InlineData(BaseTransitionUI.TransitionUIInType.grow)]
        [InlineData(BaseTransitionUI.TransitionUIInType.rotate)]
        public void EachUIInTypeEndsOnTheOriginal(BaseTransitionUI.TransitionUIInType type)
        {
            GameObject g = Panel();
            var group = g.AddComponent<CanvasGroup>();
            // Each UI type is checked like the 3D ones, reading alpha from the CanvasGroup.
            CheckType(g, () => group.alpha, () => BaseTransitionUI.StartTransitionIn(g, type, 0, 1), type != BaseTransitionUI.TransitionUIInType.fade, false);
        }

        [Theory]
        [InlineData(BaseTransitionUI.TransitionUIOutType.fade)]
        [InlineData(BaseTransitionUI.TransitionUIOutType.left)]
        [InlineData(BaseTransitionUI.TransitionUIOutType.right)]
        [InlineData(BaseTransitionUI.TransitionUIOutType.down)]
        [InlineData(BaseTransitionUI.TransitionUIOutType.up)]
        [InlineData(BaseTransitionUI.TransitionUIOutType.shrink)]
        [InlineData(BaseTransitionUI.TransitionUIOutType.rotate)]
        public void EachUIOutTypeEndsInactive(BaseTransitionUI.TransitionUIOutType type)
        {
            GameObject g = Panel();
            var group = g.AddComponent<CanvasGroup>();
            CheckType(g, () => group.alpha, () => BaseTransitionUI.StartTransitionOut(g, type, 0, 1, false), type != BaseTransitionUI.TransitionUIOutType.fade, true);
        }

        [Fact]
        public void BulkCallsRunEachChildsTransitionAndReturnTheLongest()
        {
            var menu = new GameObject("Menu");
            GameObject title = Sprite2D();
            // title and cube have transitions, plain has none, and outside is not a child of menu.
            title.AddComponent<BaseTransition2D>().transitionOutAvailable = true;
            GameObject cube = Cube();
            var cubeTransition = cube.AddComponent<BaseTransition>();
            cubeTransition.transitionOutAvailable = true;
            cubeTransition.transitionInWait = cubeTransition.transitionOutWait = 0.5f;
            var plain = new GameObject("Plain");
            foreach (GameObject child in new[] { title, cube, plain })
                child.transform.SetParent(menu.transform);
            var outside = Cube().AddComponent<BaseTransition>();
            outside.transitionOutAvailable = true;
            // title starts inactive, yet the bulk call still starts its in.
            title.SetActive(false);

            // The result, 1, is the longest child duration, the cube's, which includes its 0.5 s
            // wait; the object outside menu is left alone.
            Assert.Equal(1, BaseQuick.ShowAllWithTransition(menu));
            Assert.True(cubeTransition.onTransitionIn && title.GetComponent<BaseTransition2D>().onTransitionIn);
            Assert.False(outside.onTransitionIn);
            Run(11);
            // Removing destroys the two children with transitions once they end, while plain, menu
            // and outside remain.
            Assert.Equal(1, BaseQuick.RemoveAllWithTransition(menu));
            Run(11);
            Assert.True(title == null && cube == null);
            Assert.True(plain != null && menu != null && outside.gameObject.activeSelf);
        }

        [Fact]
        public void TransitionOutOnA3DObjectKeepsItUnlessSetToDestroy()
        {
            GameObject g = Cube();
            g.AddComponent<BaseTransition>();
            // With default settings the out takes 0.5 s; after 0.6 s the cube is inactive but not
            // destroyed.
            Assert.Equal(0.5f, g.TransitionOut());
            Run(6);
            Assert.True(g != null && !g.activeSelf);
        }

        [Fact]
        public void RemoveWithTransitionDestroysOnlyWhenAsked()
        {
            GameObject kept = Cube();
            kept.AddComponent<BaseTransition>().transitionOutAvailable = true;
            GameObject sprite = Sprite2D();
            var spriteTransition = sprite.AddComponent<BaseTransition2D>();
            var plain = new GameObject("Plain");
            var doomed = new GameObject("Doomed");

            // kept returns its 0.5 s out and ends inactive; plain has no transition, returns 0 and
            // stays with false as its second argument, while doomed, with true, is destroyed.
            Assert.Equal(0.5f, kept.RemoveWithTransition(false, false));
            spriteTransition.TransitionIn();
            Assert.Equal(0, plain.RemoveWithTransition(true, false));
            doomed.RemoveWithTransition(true, true);
            Run(6);

            Assert.True(kept != null && !kept.activeSelf);
            // The sprite's own in, started directly, ends at full alpha.
            Assert.Equal(1, sprite.GetColor2DAlha());
            Assert.True(plain != null && doomed == null);
        }
    }
}

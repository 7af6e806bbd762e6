using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Base.Tests
{
    public class HelperTests : SceneTest
    {
        [Fact]
        public void TimeLabelShowsItsTimeEachFrame()
        {
            var label = new GameObject("Time");
            label.AddComponent<Text>();
            var time = label.AddComponent<BaseTimeLabelUI>();
            time.time = 3725.5f;
            time.showMilliSeconds = true;

            Run(1);

            Assert.Equal("01:02:05.500", label.GetComponent<Text>().text);
        }

        [Fact]
        public void SecondsToTimeStringFollowsEachFlag()
        {
            Assert.Equal("05", BaseQuick.SecondsToTimeString(5));
            Assert.Equal("00:00:00:05", BaseQuick.SecondsToTimeString(5, showZeroDays: true));
            Assert.Equal("00:00:05", BaseQuick.SecondsToTimeString(5, showZeroHours: true));
            Assert.Equal("00:05", BaseQuick.SecondsToTimeString(5, showZeroMinutes: true));
            Assert.Equal("01:00:00:00.250", BaseQuick.SecondsToTimeString(86400.25f, showMilliSeconds: true));
            Assert.Equal("-01:30", BaseQuick.SecondsToTimeString(-90));
        }

        [Fact]
        public void RandomerUsesEveryDivisionOnceBeforeRepeating()
        {
            var randomer = new BaseRandomer(5);

            for (int round = 0; round < 3; round++)
            {
                var drawn = Enumerable.Range(0, 5).Select(i => randomer.GetRandomDivision()).OrderBy(d => d);
                Assert.Equal(Enumerable.Range(0, 5), drawn);
            }
        }

        [Fact]
        public void RandomerOrderedDivisionsCycle()
        {
            var randomer = new BaseRandomer(3);
            int first = randomer.GetOrderedDivision();

            Assert.Equal(new[] { (first + 1) % 3, (first + 2) % 3, first }, new[] { randomer.GetOrderedDivision(), randomer.GetOrderedDivision(), randomer.GetOrderedDivision() });
        }

        [Fact]
        public void LivesCounterShowsActiveAndInactiveLives()
        {
            var counter = new GameObject("Lives").AddComponent<BaseLivesCounterUI>();
            Sprite on = Blank(), off = Blank();
            counter.activeLife = on;
            counter.inactiveLife = off;
            counter.lifeImages = Enumerable.Range(0, 5).Select(i => new GameObject("Life").AddComponent<Image>()).ToList();

            Run(1);
            Assert.Equal(new[] { on, on, on, off, off }, counter.lifeImages.Select(i => i.sprite));
            counter.currentLives = 1;
            Assert.Equal(new[] { on, off, off, off, off }, counter.lifeImages.Select(i => i.sprite));
        }

        [Fact]
        public void ScoreLabelCountsUpToTheScoreAtItsStep()
        {
            var text = new GameObject("Score").AddComponent<Text>();
            var label = text.gameObject.AddComponent<BaseScoreLabelUI>();
            label.score = 250;

            Run(1);
            Assert.Equal("100", text.text);
            Run(1);
            Assert.Equal("200", text.text);
            Run(3);
            Assert.Equal("250", text.text);
        }

        [Fact]
        public void CameraEdgesAreInWorldUnits()
        {
            var camera = new GameObject("Camera").AddComponent<Camera>();
            camera.orthographic = true;
            camera.transform.position = new Vector3(1, 2, -10);
            float halfWidth = 5 * 800 / 600f;

            Assert.Equal(2 * halfWidth, BaseQuick.GetCameraWorldSize(camera).x, 4);
            Assert.Equal(new Vector2(halfWidth, 5).ToString(), BaseQuick.GetCameraWorldHalfSize(camera).ToString());
            Assert.Equal(1 - halfWidth, BaseQuick.GetCameraWorldLeft(camera), 4);
            Assert.Equal(1 + halfWidth, BaseQuick.GetCameraWorldRight(camera), 4);
            Assert.Equal(new[] { -3f, 7f }, new[] { BaseQuick.GetCameralWorldBottom(camera), BaseQuick.GetCameraWorldTop(camera) });
            camera.orthographic = false;
            Assert.Equal(Vector2.zero, BaseQuick.GetCameraWorldSize(camera));
        }

        [Fact]
        public void AnimationTesterStepsTheAnimatorAndWraps()
        {
            var g = new GameObject("Animated");
            var animator = g.AddComponent<Animator>();
            var tester = g.AddComponent<BaseTestAnimations>();
            tester.minAnimState = 1;
            tester.maxAnimState = 2;
            tester.changeTime = 0.5f;

            Run(1, 0.125f);
            Assert.Equal(1, animator.GetInteger("AnimState"));
            Run(3, 0.125f);
            Assert.Equal(2, animator.GetInteger("AnimState"));
            Run(4, 0.125f);
            Assert.Equal(1, animator.GetInteger("AnimState"));
        }
    }
}

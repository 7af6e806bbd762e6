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
    }
}

/*
 * Exercises BaseTravel in a SceneTest scene: each test starts travels on bare GameObjects,
 * advances the scene with Run, then checks positions with Near and counts how often the end
 * callbacks fire. Distances, speeds and times are chosen so the expected positions can be worked
 * out by hand.
 */
using UnityEngine;
using Xunit;

namespace Base.Tests
{
    public class TravelTests : SceneTest
    {
        /// <summary>
        /// One step at 60 frames per second; tolerances are multiples of it, so ending one step
        /// short of or past the mark still passes.
        /// </summary>
        private const float frame = 1 / 60f;

        // the position is within a tolerance of the expected one
        private static void Near(Vector3 expected, GameObject g, float tolerance) =>
            Assert.True(Vector3.Distance(expected, g.transform.position) <= tolerance, $"{g.transform.position} is not within {tolerance} of {expected}");

        [Fact]
        public void TravelArrivesWithSpeedAndCallsItsEndOnArrival()
        {
            var ship = new GameObject("Ship");
            int ends = 0;

            // Origin to (3,4,0) is 5 units at speed 5, so one second or 60 frames.
            BaseTravel.ToPositionWithSpeed(ship, new Vector3(3, 4, 0), 5, () => ends++);
            Run(30, frame);
            // After 30 frames the ship is halfway, at (1.5,2,0), and its end has not run.
            Near(new Vector3(1.5f, 2, 0), ship, 5 * frame);
            Assert.Equal(0, ends);
            // After 62 frames in all it has arrived and its end ran exactly once.
            Run(32, frame);
            Near(new Vector3(3, 4, 0), ship, 5 * frame);
            Assert.Equal(1, ends);
        }

        [Fact]
        public void EachWayOfTravellingArrivesOrKeepsGoing()
        {
            var target = new GameObject("Target");
            target.transform.position = new Vector3(0, 10, 0);
            GameObject inTime = new GameObject("InTime"), speedInTime = new GameObject("SpeedInTime"), toTarget = new GameObject("ToTarget"),
                toTargetInTime = new GameObject("ToTargetInTime"), drifter = new GameObject("Drifter");
            int ends = 0;

            BaseTravel.ToPositionInTime(inTime, new Vector3(6, 8, 0), 1, () => ends++);
            BaseTravel.WithSpeedInTime(speedInTime, Vector3.one, 2, 1, () => ends++);
            BaseTravel.ToTargetWithSpeed(toTarget, target, 20, () => ends++);
            BaseTravel.ToTargetInTime(toTargetInTime, target, 1, () => ends++);
            BaseTravel.WithSpeed(drifter, Vector2.up, 1, () => ends++);
            Run(90, frame);

            Near(new Vector3(6, 8, 0), inTime, 10 * frame);
            // Speed 2 for one second along the normalized (1,1,1) covers 2 units.
            Near(Vector3.one * 2 / Vector3.one.magnitude, speedInTime, 2 * frame);
            Near(target.transform.position, toTarget, 0.1f);
            Near(target.transform.position, toTargetInTime, 1e-3f);
            Near(new Vector3(0, 1.5f, 0), drifter, 1e-3f);
            // Only four ends: the drifter's WithSpeed has neither target nor time, so it keeps
            // going and after 1.5 seconds sits at (0,1.5,0).
            Assert.Equal(4, ends);
        }

        [Fact]
        public void TravelsEndWhenChainedInstantFastOrWithoutTheirTargetAndARedirectLeavesTheTarget()
        {
            GameObject chained = new GameObject("Chained"), instant = new GameObject("Instant"), fast = new GameObject("Fast"), orphan = new GameObject("Orphan"),
                redirected = new GameObject("Redirected");
            var target = new GameObject("Target");
            target.transform.position = new Vector3(0, 10.5f, 0);
            var gone = new GameObject("Gone");
            gone.transform.position = new Vector3(100, 0, 0);
            int ends = 0;

            BaseTravel.ToPositionWithSpeed(chained, new Vector3(1, 0, 0), 5, () => BaseTravel.ToPositionWithSpeed(chained, new Vector3(1, 1, 0), 5, () => ends++));
            // A time of zero moves the object and calls its end at once, before any Run, as the
            // next two asserts show.
            BaseTravel.ToPositionInTime(instant, new Vector3(2, 2, 2), 0, () => ends++);
            Assert.Equal(new Vector3(2, 2, 2), instant.transform.position);
            Assert.Equal(1, ends);
            BaseTravel.ToTargetWithSpeed(fast, target, 30, () => ends++);
            BaseTravel.ToTargetWithSpeed(orphan, gone, 1, () => ends++);
            BaseTravel.ToTargetWithSpeed(redirected, target, 1);
            // A second travel on the same object replaces the first: the asserts expect redirected
            // one unit along -z, not near the target.
            BaseTravel.WithSpeed(redirected, new Vector3(0, 0, -1), 1);
            Run(2);
            // Destroying the target mid-travel must end the orphan's travel; that end counts
            // toward the four, with chained, instant and fast.
            Object.Destroy(gone);
            Run(8);

            Near(new Vector3(1, 1, 0), chained, 1e-3f);
            Near(target.transform.position, fast, 1e-3f);
            Near(new Vector3(0, 0, -1), redirected, 1e-3f);
            Assert.Equal(4, ends);
        }
    }
}

using System;
using System.Linq;
using UnityEngine;
using Xunit;

// the stand-in engine's state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Base.Tests
{
    // each test starts from an empty scene
    public abstract class SceneTest
    {
        protected SceneTest()
        {
            // xUnit builds a new instance for every test, so this reset runs before each one
            StandIn.Reset();
        }

        /// <summary>
        /// a frame is 0.1 s by default, so Run(10) covers one second
        /// </summary>
        protected static void Run(int frames, float step = 0.1f)
        {
            for (int i = 0; i < frames; i++)
                StandIn.RunFrame(step);
        }

        // a blank placeholder sprite, one world unit a side
        protected static Sprite Blank() =>
            Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));

        // position, Euler angles, scale in x and y and alpha
        protected static float[] State(GameObject g, float alpha)
        {
            Transform t = g.transform;
            return new[] { t.position.x, t.position.y, t.position.z, t.localEulerAngles.x, t.localEulerAngles.y, t.localEulerAngles.z, t.localScale.x, t.localScale.y, alpha };
        }

        /// <summary>
        /// entries match within 1e-4, and only the first count are compared; a count of 8 leaves
        /// alpha out
        /// </summary>
        protected static bool Same(float[] a, float[] b, int count = 9) => a.Zip(b, (x, y) => Math.Abs(x - y) < 1e-4f).Take(count).All(same => same);

        protected static GameObject Cube()
        {
            var g = new GameObject("Cube");
            g.AddComponent<MeshRenderer>();
            g.transform.position = new Vector3(1, 2, 3);
            return g;
        }

        protected static GameObject Sprite2D()
        {
            var g = new GameObject("Sprite");
            g.AddComponent<SpriteRenderer>().sprite = Blank();
            g.transform.position = new Vector3(1, 2, 0);
            return g;
        }

        protected static GameObject Panel()
        {
            // UI transitions are checked against Camera.main, so a panel comes with a camera
            new GameObject("Camera").AddComponent<Camera>();
            var g = new GameObject("Panel", typeof(RectTransform));
            g.transform.position = new Vector3(300, 200, 0);
            return g;
        }
    }
}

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
            StandIn.Reset();
        }

        protected static void Run(int frames, float step = 0.1f)
        {
            for (int i = 0; i < frames; i++)
                StandIn.RunFrame(step);
        }

        // a blank placeholder sprite, one world unit a side
        protected static Sprite Blank() =>
            Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
    }
}

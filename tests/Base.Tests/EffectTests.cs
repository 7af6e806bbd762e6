using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Base.Tests
{
    public class EffectTests : SceneTest
    {
        // mid-way the object has left its original state; at the end the end function has run once and the
        // original is back (but for a fade out, which ends at alpha 0)
        private static void CheckEffect(GameObject g, Func<float> alpha, Action<Action> start, bool fadesOut)
        {
            float[] original = State(g, alpha());
            int ends = 0;
            start(() => ends++);
            Run(5);
            Assert.False(Same(original, State(g, alpha())));
            Assert.Equal(0, ends);
            Run(15);
            Assert.Equal(1, ends);
            if (fadesOut)
                original[8] = 0;
            Assert.True(Same(original, State(g, alpha())));
        }

        [Fact]
        public void EffectFlashesByItselfThenStops()
        {
            GameObject g = Cube();
            var fx = g.AddComponent<BaseSimpleEffects>();
            fx.autoStart = true;
            fx.autoStartEffect = BaseSimpleEffects.EffectType.flash;
            fx.autoStartCount = 2;

            Run(5);
            Assert.Equal(0.5f, g.GetColorAlpha(), 2);
            Run(10);
            Assert.InRange(g.GetColorAlpha(), 0.5f, 0.9f);
            Run(15);
            Assert.Equal(1, g.GetColorAlpha());
        }

        [Theory]
        [InlineData(BaseSimpleEffects.EffectType.fadein)]
        [InlineData(BaseSimpleEffects.EffectType.fadeout)]
        [InlineData(BaseSimpleEffects.EffectType.flash)]
        [InlineData(BaseSimpleEffects.EffectType.pulse)]
        [InlineData(BaseSimpleEffects.EffectType.spinX)]
        [InlineData(BaseSimpleEffects.EffectType.spinY)]
        [InlineData(BaseSimpleEffects.EffectType.spinZ)]
        [InlineData(BaseSimpleEffects.EffectType.shake)]
        public void EachEffectPlaysAndEndsOnce(BaseSimpleEffects.EffectType type)
        {
            GameObject g = Cube();
            CheckEffect(g, g.GetColorAlpha, end => BaseSimpleEffects.StartEffect(g, type, 1, 1, end), type == BaseSimpleEffects.EffectType.fadeout);
        }

        [Fact]
        public void SpinStartsFromTheCurrentAngle()
        {
            GameObject g = Cube();
            g.transform.localEulerAngles = new Vector3(0, 0, 20);
            BaseSimpleEffects.StartEffect(g, BaseSimpleEffects.EffectType.spinZ, 1, 1, null);
            Run(1);
            Assert.Equal(56, g.transform.localEulerAngles.z, 3);
        }

        [Fact]
        public void Effect2DFadesTheSpriteInByItself()
        {
            GameObject g = Sprite2D();
            var fx = g.AddComponent<BaseSimpleEffects2D>();
            fx.autoStart = true;
            fx.autoStartEffect = BaseSimpleEffects2D.EffectType.fadein;

            Run(4);
            Assert.Equal(0.4f, g.GetComponent<SpriteRenderer>().color.a, 3);
            Run(7);
            Assert.Equal(1, g.GetComponent<SpriteRenderer>().color.a);
        }

        [Theory]
        [InlineData(BaseSimpleEffects2D.EffectType.fadein)]
        [InlineData(BaseSimpleEffects2D.EffectType.fadeout)]
        [InlineData(BaseSimpleEffects2D.EffectType.flash)]
        [InlineData(BaseSimpleEffects2D.EffectType.pulse)]
        [InlineData(BaseSimpleEffects2D.EffectType.spin)]
        [InlineData(BaseSimpleEffects2D.EffectType.shake)]
        public void Each2DEffectPlaysAndEndsOnce(BaseSimpleEffects2D.EffectType type)
        {
            GameObject g = Sprite2D();
            CheckEffect(g, g.GetColor2DAlha, end => BaseSimpleEffects2D.StartEffect(g, type, 1, 1, end), type == BaseSimpleEffects2D.EffectType.fadeout);
        }

        [Fact]
        public void EffectUIPulsesThePanelByItself()
        {
            GameObject g = Panel();
            var fx = g.AddComponent<BaseSimpleEffectsUI>();
            fx.autoStart = true;
            fx.autoStartEffect = BaseSimpleEffectsUI.EffectUIType.pulse;

            Run(5);
            Assert.Equal(1.125f, g.transform.localScale.x, 3);
            Run(10);
            Assert.Equal(Vector3.one, g.transform.localScale);
        }

        [Theory]
        [InlineData(BaseSimpleEffectsUI.EffectUIType.fadein)]
        [InlineData(BaseSimpleEffectsUI.EffectUIType.fadeout)]
        [InlineData(BaseSimpleEffectsUI.EffectUIType.flash)]
        [InlineData(BaseSimpleEffectsUI.EffectUIType.pulse)]
        [InlineData(BaseSimpleEffectsUI.EffectUIType.spin)]
        [InlineData(BaseSimpleEffectsUI.EffectUIType.shake)]
        public void EachUIEffectPlaysAndEndsOnce(BaseSimpleEffectsUI.EffectUIType type)
        {
            GameObject g = Panel();
            var group = g.AddComponent<CanvasGroup>();
            CheckEffect(g, () => group.alpha, end => BaseSimpleEffectsUI.StartEffect(g, type, 1, 1, end), type == BaseSimpleEffectsUI.EffectUIType.fadeout);
        }

        [Fact]
        public void CountZeroRepeatsUntilStopWhichRestoresTheOriginal()
        {
            GameObject cube = Cube(), sprite = Sprite2D(), panel = Panel();
            int ends = 0;
            var pulse = BaseSimpleEffects.StartEffect(cube, BaseSimpleEffects.EffectType.pulse, 0, 0.5f, () => ends++);
            var spin = BaseSimpleEffects2D.StartEffect(sprite, BaseSimpleEffects2D.EffectType.spin, 0, 0.5f, () => ends++);
            var shake = BaseSimpleEffectsUI.StartEffect(panel, BaseSimpleEffectsUI.EffectUIType.shake, 0, 0.5f, () => ends++);
            float[][] originals = new[] { cube, sprite, panel }.Select(g => State(g, 1)).ToArray();

            Run(50);
            bool[] going = new bool[3];
            for (int frame = 0; frame < 5; frame++)
            {
                Run(1);
                for (int i = 0; i < 3; i++)
                    going[i] |= !Same(originals[i], State(new[] { cube, sprite, panel }[i], 1));
            }
            Assert.Equal(new[] { true, true, true }, going);

            pulse.Stop();
            spin.Stop();
            shake.Stop();
            Run(10);
            Assert.Equal(0, ends);
            Assert.True(Same(originals[0], State(cube, 1)) && Same(originals[1], State(sprite, 1)) && Same(originals[2], State(panel, 1)));
        }
    }
}

using System.Collections.Generic;
using System.Reflection;
using Game;
using UnityEngine;
using Xunit;

namespace Base.Tests
{
    public class InputTests : SceneTest
    {
        private static BaseInputListener Listener(int group)
        {
            var listener = new GameObject("Group " + group).AddComponent<BaseInputListener>();
            listener.inputGroup = group;
            return listener;
        }

        [Fact]
        public void OnlyGroupZeroAndTheTopGroupReactAndDestroyedListenersLeave()
        {
            InputManager manager = InputManager.instance;
            // inputList is private to BaseInputManager<InputManager>, so it is read by reflection
            // and the test breaks if that field is renamed or retyped
            var inputList = (List<BaseInputListener>)typeof(BaseInputManager<InputManager>)
                .GetField("inputList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager);
            BaseInputListener free = Listener(0), menu = Listener(1), popup = Listener(2);

            Run(1);
            Assert.Equal(new[] { free, menu, popup }, inputList);
            Assert.Equal(2, manager.topGroup);
            // group 0 always reacts, and so does the top group, while group 1 sits below the top
            // and stays deaf
            Assert.True(free.ShouldReactToInput() && popup.ShouldReactToInput());
            Assert.False(menu.ShouldReactToInput());

            // once the group 2 listener is destroyed it leaves the list, and group 1 becomes the
            // top and reacts again
            Object.Destroy(popup.gameObject);
            Run(2);
            Assert.Equal(new[] { free, menu }, inputList);
            Assert.Equal(1, manager.topGroup);
            Assert.True(menu.ShouldReactToInput());
        }

        [Fact]
        public void PlayerOutsideTheTopGroupWakesOnlyOnceThatGroupIsGone()
        {
            var player = new GameObject("Player").AddComponent<BasePlayer>();
            // the player's own listener goes in group 1, under the popup's group 2, so Space held
            // for 0.3 s does not start it
            player.GetComponent<BaseInputListener>().inputGroup = 1;
            BaseInputListener popup = Listener(2);
            StandIn.SetKey(KeyCode.Space, true);

            Run(3);
            Assert.False(player.playing);
            // deactivating the popup is enough to hand the top back to group 1 and let the held
            // Space through
            popup.gameObject.SetActive(false);
            Run(2);
            Assert.True(player.playing);
        }
    }
}

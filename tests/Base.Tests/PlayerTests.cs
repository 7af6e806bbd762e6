/*
 * Tests the 3D and 2D player components: waking on a Space press, damage, death and revival at the
 * start position, invulnerability, the collision flag of each side and the selection gizmos.
 * Nested subclasses expose the protected side flags and gizmo method, and Body builds each player
 * on layer 8 with its collider. Timings are traced in Run frames of 0.1 s.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Base.Tests
{
    public class PlayerTests : SceneTest
    {
        // what the player keeps to itself: its sides and its gizmos
        private class Player3D : BasePlayer
        {
            /// <summary>
            /// The order is up, down, left, right, front, back, which
            /// EachSideReportsOnlyWhatTouchesIt indexes by side number.
            /// </summary>
            public bool[] Sides => new[] { collidingUp, collidingDown, collidingLeft, collidingRight, collidingFront, collidingBack };

            public void DrawGizmos() => OnDrawGizmosSelected();
        }

        private class Player2D : BasePlayer2D
        {
            public bool[] Sides => new[] { collidingUp, collidingDown, collidingLeft, collidingRight };

            public void DrawGizmos() => OnDrawGizmosSelected();

            protected override void Awake()
            {
                // Set before base.Awake so the 0.5 s cooldown is already in place when the base
                // class wakes.
                invulnerableCooldown = 0.5f;
                base.Awake();
            }
        }

        /// <summary>
        /// Space is held for exactly one frame and then released, so later frames do not see it
        /// held.
        /// </summary>
        private static void PressSpace()
        {
            StandIn.SetKey(KeyCode.Space, true);
            Run(1);
            StandIn.SetKey(KeyCode.Space, false);
        }

        // the player on a layer of its own, so that its checks see only the others; a 2D player is a sprite
        private static GameObject Body<T>(Vector3 at) where T : Component
        {
            // Sprite2D brings the SpriteRenderer a 2D player needs; its own position is replaced
            // by at.
            GameObject g = typeof(Collider2D).IsAssignableFrom(typeof(T)) ? Sprite2D() : new GameObject("Player");
            g.layer = 8;
            g.transform.position = at;
            g.AddComponent<T>();
            return g;
        }

        [Fact]
        public void PlayerWakesOnSpaceDiesAndRevivesAtItsStart()
        {
            GameObject g = Body<BoxCollider>(new Vector3(1, 2, 5));
            var mesh = g.AddComponent<MeshRenderer>();
            var player = g.AddComponent<BasePlayer>();
            // Before Space the player is idle, with its renderer and collider switched off.
            Run(2);
            Assert.False(player.playing || mesh.enabled || g.GetComponent<BoxCollider>().enabled);

            PressSpace();
            Assert.True(player.playing && !player.dead && mesh.enabled && g.GetComponent<BoxCollider>().enabled);
            Run(1);
            g.transform.position = new Vector3(9, 9, 9);
            // Health starts at 100: 40 damage leaves 60, and 60 more kills, hiding the mesh and
            // leaving 999 lives.
            player.TakeDamage(40);
            Assert.Equal(60, player.health);
            player.TakeDamage(60);
            Assert.True(player.dead && !mesh.enabled);
            Assert.Equal(999, player.lives);
            // Still dead at 0.5 s, revived by 1.2 s at the position it started from, not where it
            // died.
            Run(5);
            Assert.True(player.dead);
            Run(7);
            Assert.False(player.dead);
            Assert.Equal(new Vector3(1, 2, 5), g.transform.position);
        }

        [Fact]
        public void Player2DBlinksWhileInvulnerableAndRevivesAtItsStart()
        {
            GameObject g = Body<BoxCollider2D>(new Vector3(1, 2, 0));
            var player = g.AddComponent<Player2D>();
            var sprite = g.GetComponent<SpriteRenderer>();
            Assert.False(sprite.enabled);

            // One frame after Space the player is invulnerable at alpha 0.5; 0.6 s later the 0.5 s
            // cooldown has ended and alpha is back to 1.
            PressSpace();
            Run(1);
            Assert.True(player.playing && player.invulnerable && sprite.enabled);
            Assert.Equal(0.5f, sprite.color.a);
            Run(6);
            Assert.False(player.invulnerable);
            Assert.Equal(1, sprite.color.a);

            g.transform.position = new Vector3(5, 5, 0);
            player.Die();
            Assert.True(player.dead && !sprite.enabled);
            Run(12);
            Assert.False(player.dead);
            Assert.Equal(new Vector3(1, 2, 0), g.transform.position);
        }

        [Fact]
        public void InvulnerablePlayersTakeNoDeathAndNoneRevivesAtZeroLives()
        {
            var player = Body<BoxCollider>(Vector3.zero).AddComponent<BasePlayer>();
            var player2D = Sprite2D().AddComponent<Player2D>();
            player.StartPlaying();
            player2D.StartPlaying();

            // Right after StartPlaying both players are invulnerable, so neither the damage nor
            // Die takes effect.
            player.TakeDamage(1000);
            player2D.Die();
            Assert.False(player.dead || player2D.dead);
            Assert.Equal(100, player.health);

            // After 0.7 s the invulnerability is over; with one life each, dying uses it up and 3
            // s pass without a revival.
            Run(7);
            player.lives = player2D.lives = 1;
            player.Die();
            player2D.Die();
            Run(30);
            Assert.True(player.dead && player2D.dead);
            Assert.Equal(0, player.lives + player2D.lives);
        }

        [Fact]
        public void EachSideReportsOnlyWhatTouchesIt()
        {
            var player = Body<BoxCollider>(Vector3.zero).AddComponent<Player3D>();
            var player2D = Body<BoxCollider2D>(new Vector3(10, 0, 0)).AddComponent<Player2D>();
            player.StartPlaying();
            player2D.StartPlaying();
            // Default colliders are one unit a side, so a wall one unit away along an axis touches
            // exactly one face of the player.
            var wall = new GameObject("Wall").AddComponent<BoxCollider>().transform;
            var wall2D = new GameObject("Wall2D").AddComponent<BoxCollider2D>().transform;
            Vector3[] touching = { Vector2.up, Vector2.down, Vector2.left, Vector2.right, new Vector3(0, 0, -1), new Vector3(0, 0, 1) };

            for (int side = 0; side < 6; side++)
            {
                wall.position = touching[side];
                // The 2D player has four sides; side % 4 makes the front and back rounds repeat up
                // and down for it.
                wall2D.position = new Vector3(10, 0, 0) + touching[side % 4];
                Run(1);
                Assert.Equal(Enumerable.Range(0, 6).Select(i => i == side), player.Sides);
                Assert.Equal(Enumerable.Range(0, 4).Select(i => i == side % 4), player2D.Sides);
            }
            // A gap of 0.01 is beyond the checks' reach, so no side reports contact.
            wall.position = new Vector3(0, 1.01f, 0);
            wall2D.position = new Vector3(10, 1.01f, 0);
            Run(1);
            Assert.DoesNotContain(true, player.Sides.Concat(player2D.Sides));
        }

        [Fact]
        public void GizmosDrawTheColliderAndEachSideBox()
        {
            var player = Body<CapsuleCollider>(new Vector3(1, 1, 1)).AddComponent<Player3D>();
            var player2D = Body<CircleCollider2D>(new Vector3(5, 5, 0)).AddComponent<Player2D>();

            // Seven boxes: the collider's bounds in red, then one per side; the first side box is
            // 0.8 of the width and 0.002 thick, lying on top of the capsule at y 2.
            player.DrawGizmos();
            Assert.Equal(7, Gizmos.drawn.Count);
            Assert.Equal((Color.red, new Vector3(1, 1, 1), new Vector3(1, 2, 1)), Gizmos.drawn[0]);
            Assert.True(Vector3.Distance(new Vector3(1, 2.001f, 1), Gizmos.drawn[1].center) < 1e-5f);
            Assert.True(Vector3.Distance(new Vector3(0.8f, 0.002f, 0.8f), Gizmos.drawn[1].size) < 1e-5f);

            Gizmos.drawn.Clear();
            // Five boxes for the circle: its bounds in red with 0.01 depth, then four green side
            // boxes, the last just outside the left edge at x 4.5.
            player2D.DrawGizmos();
            Assert.Equal(5, Gizmos.drawn.Count);
            Assert.Equal((Color.red, new Vector3(5, 5, 0), new Vector3(1, 1, 0.01f)), Gizmos.drawn[0]);
            Assert.True(Vector3.Distance(new Vector3(4.499f, 5, 0), Gizmos.drawn[4].center) < 1e-5f);
            Assert.All(Gizmos.drawn.Skip(1), drawn => Assert.Equal(Color.green, drawn.color));
        }
    }
}

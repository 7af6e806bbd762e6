// The start: plays the part that Unity plays in a game, through the stand-in for the Unity engine in
// stubs/UnityEngine. It makes a scene with the real Base scripts, runs frames at a fixed step and
// prints what the scripts change, frame by frame.
using System;
using System.Linq;
using Base;
using Game;
using UnityEngine;

const float step = 0.1f;

new GameObject("Main Camera").AddComponent<Camera>();
// the scene logic brings up the Game StateManager, SoundManager and InputManager
new GameObject("Scene Logic").AddComponent<BaseSceneLogic>();

// a blank placeholder sprite
Sprite blank = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));

var logo = new GameObject("Logo");
logo.AddComponent<SpriteRenderer>().sprite = blank;
var transition = logo.AddComponent<BaseTransition2D>();
transition.transitionInAutoStart = true;
transition.transitionInType = BaseTransition2D.Transition2DInType.left;
transition.transitionInTime = 1;
transition.transitionOutAvailable = true;
transition.transitionOutType = BaseTransition2D.Transition2DOutType.up;

var hero = new GameObject("Player");
hero.AddComponent<SpriteRenderer>().sprite = blank;
hero.AddComponent<BoxCollider2D>();
var player = hero.AddComponent<BasePlayer2D>();

AudioSource music = SoundManager.instance.GetComponent<AudioSource>();

for (int frame = 1; frame <= 40; frame++)
{
    if (frame == 5)
    {
        Console.WriteLine("-- Space pressed");
        StandIn.SetKey(KeyCode.Space, true);
    }
    if (frame == 6)
        StandIn.SetKey(KeyCode.Space, false);
    if (frame == 8)
    {
        Console.WriteLine("-- PlayMusic(theme, 0.8)");
        SoundManager.instance.PlayMusic(AudioClip.Create("theme", 44100, 1, 44100, false), 0.8f);
    }
    if (frame == 22)
    {
        Console.WriteLine("-- LoadScene(\"Level 2\", removeCurrentScene: true)");
        StateManager.instance.LoadScene("Level 2", true, () => Console.WriteLine("-- on load: Level 2 is loaded"));
    }

    StandIn.RunFrame(step);

    string logoState = logo != null ? $"alpha {logo.GetColor2DAlha():F2} at {logo.transform.position}" : "gone";
    string playerState = player == null ? "gone" : !player.playing ? "waiting" : player.dead ? "dead" : $"playing, lives {player.lives}";
    Console.WriteLine($"t={frame * step:F1}s  logo: {logoState}  player: {playerState}  music: {(music.isPlaying ? music.clip.name : "-")} volume {music.volume:F2}  listener volume {AudioListener.volume:F2}");
}

Console.WriteLine("left after the load: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<GameObject>().Select(g => g.name)));

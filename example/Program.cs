// The start: does Unity's part as host for the game's scene and for the terms screen, taps as a
// player would, and prints a line a step of what the project's code did.
using AlmeVik;
using System.Linq;
using UnityEngine;

var game = GameScene.Lay();
// The first frame runs Awake, Start and Update once on each behaviour Lay added. None of them has
// run before this call, so the state printed next is what they leave after that frame.
Engine.Frame();
Print("start screen shown", game.first.gameObject.activeSelf + ", touch on " + game.touch.isMouseActive);
// Animate stands in for the screen's animation clip. Each name is sent with SendMessage to the
// screen's components in the order given, so the animate-in start event comes before its end
// event.
GameScene.Animate(game.first, "AnimatedInStart", "AnimatedInEnd");
Print("start screen animated in, touch on", game.touch.isMouseActive);

// This is played only after the first frame has run every Awake. The second argument is the loop
// flag, as the printed loop value and the music tests show.
BackgroundSoundHandle.instance.Play(new AudioClip { name = "music" }, true);
Print("background music", game.music.isPlaying + ", looped " + game.music.loop);

// Tap spends two frames, a touch begun and then ended, at the drum's home. The stub camera maps
// screen x, y straight to world x, y, so the point falls inside the drum's 1x1 box.
GameScene.Tap(GameScene.drumAt);
Print("tap drum: effect playing", game.effects.clip.name + " " + game.effects.isPlaying);
// Sixty frames of 1/60 s give the slide time to run; the tests expect it to have finished after
// one second.
Engine.Wait(1);
Print("drum slid in to", game.drum.transform.position);
// The drum now sits at its target, so this second tap lands on it there and sets rot.
GameScene.Tap(game.drum.target);
var drum = game.drum.GetComponent<Animator>();
Print("tap drum again: rot", drum.GetBool("rot"));
// By five seconds after the turning tap, the tests expect the drum back home with rot cleared.
Engine.Wait(5);
Print("5 s later drum at", game.drum.transform.position + ", rot " + drum.GetBool("rot"));

GameScene.Tap(GameScene.giftAt);
Engine.Wait(1);
// The first tap on the gift brings it in. This one, on the gift at its target, sets giftone while
// gifttwo stays false.
GameScene.Tap(game.gift.target);
var gift = game.gift.GetComponent<Animator>();
Print("tap gift twice: gift at", game.gift.transform.position + ", giftone " + gift.GetBool("giftone") + ", gifttwo " + gift.GetBool("gifttwo"));
// This taps the drum while the gift is in. The tests expect the gift sent home at once with
// giftone cleared, and the drum at its target a second later.
GameScene.Tap(GameScene.drumAt);
Engine.Wait(1);
Print("tap drum: gift home at", game.gift.transform.position + ", giftone " + gift.GetBool("giftone") + "; drum at " + game.drum.transform.position);

// (0, 3) is well outside every 1x1 box Lay placed: the handles are at y -3 and the screens at y 10
// and 20. So nothing is hit and both handles stay home.
GameScene.Tap(new Vector2(0, 3));
Engine.Wait(1);
Print("tap where nothing is: drum at", game.drum.transform.position + ", gift at " + game.gift.transform.position);

// Leaving the first screen turns touch off. The two Animate calls below then play the second
// screen in and the first out.
game.first.NextButton();
Print("NextButton: touch on", game.touch.isMouseActive);
GameScene.Animate(game.second, "AnimatedInStart", "AnimatedInEnd");
GameScene.Animate(game.first, "AnimatedOutStart", "AnimatedOutEnd");
Print("screens shown", "first " + game.first.gameObject.activeSelf + ", second " + game.second.gameObject.activeSelf);
// A key added here is seen by GetKeyDown for one frame only, since Frame clears keysDown at its
// end. That is why it is added again before each frame that needs it.
Input.keysDown.Add(KeyCode.Escape);
Engine.Frame();
// Escape on the second screen goes back to its previous one, so the first plays in and the second
// plays out.
GameScene.Animate(game.first, "AnimatedInStart", "AnimatedInEnd");
GameScene.Animate(game.second, "AnimatedOutStart", "AnimatedOutEnd");
Print("Escape: screens shown", "first " + game.first.gameObject.activeSelf + ", second " + game.second.gameObject.activeSelf);
// The first screen has no previous screen, so Escape there asks Application.Quit, which the stub
// only records.
Input.keysDown.Add(KeyCode.Escape);
Engine.Frame();
Print("Escape on the first screen: quit asked", Application.quitAsked);

// Clear destroys every object, drops all behaviours and coroutines, and resets quitAsked and
// openedURL, so the terms scene starts from nothing.
Engine.Clear();
var terms = GameScene.LayTerms();
Engine.Frame();
// PortPart == null uses the stub's Object equality, under which a destroyed object equals null.
// The field still holds the object, yet this prints true.
Print("terms screen: landscape part shown", terms.LandPart.activeSelf + ", portrait part destroyed " + (terms.PortPart == null));
Input.keysDown.Add(KeyCode.Escape);
Engine.Frame();
Input.keysDown.Add(KeyCode.Escape);
Engine.Frame();
// Two Escapes in a row leave one QuitDialog clone; the terms test checks the same for three.
Print("Escape twice: quit dialogs", Engine.objects.Count(o => o.name == "QuitDialog(Clone)"));
// OnMouseDown is sent as a click would send it. The address comes from the TermMaker, whose link
// LayTerms leaves unset here.
Engine.objects.Single(o => o.GetComponent<OpenURLOnTerm>() != null).SendMessage("OnMouseDown");
Print("click on the link: opened", Application.openedURL);

static void Print(string step, object what) => System.Console.WriteLine(step + " " + what);

/// <summary>The game's scene as its scene file lays it out, and the host's touches.</summary>
public class GameScene
{
    /// <summary>
    /// These are the home places of the drum and gift, also used as tap points, because the stub
    /// camera makes screen and world x, y the same.
    /// </summary>
    public static readonly Vector2 drumAt = new(-2, -3), giftAt = new(2, -3);
    public TouchHandle touch;
    public AudioSource effects, music;
    public Drumhandle drum;
    public GiftHandle gift;
    public PrintingScene first, second;

    public static GameScene Lay()
    {
        var game = new GameScene();
        // The camera is made before any other, so Camera.main, which takes the first object
        // holding a Camera, finds this one.
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        game.touch = new GameObject("TouchHandle").AddComponent<TouchHandle>();
        game.touch.touchArea = 0.1f;
        game.effects = new GameObject("SoundEffectHandle").AddComponent<AudioSource>();
        game.effects.gameObject.AddComponent<SoundEffectHandle>();
        game.music = new GameObject("BackgroundSoundHandle").AddComponent<AudioSource>();
        game.music.gameObject.AddComponent<BackgroundSoundHandle>();
        // AudioContainer.play takes an index into this array, so the order matters: play(0) gives
        // the tap clip, as the effects test expects.
        new GameObject("AudioContainer").AddComponent<AudioContainer>().clips =
            new[] { new AudioClip { name = "tap" }, new AudioClip { name = "gift" }, new AudioClip { name = "slide" } };

        // FindGameObjectWithTag looks the cabinet up by this tag.
        var cabinet = new GameObject("Cabinet") { tag = "cabinet" }.AddComponent<CabinetContainer>();
        game.drum = Body("Drumhandle", drumAt).AddComponent<Drumhandle>();
        // Each target is two units above its home, and the tests compare positions exactly against
        // these values.
        game.drum.target = new Vector3(-2, -1, 0);
        game.gift = Body("GiftHandle", giftAt).AddComponent<GiftHandle>();
        game.gift.target = new Vector3(2, -1, 0);
        cabinet.drumhandles = new[] { game.drum };
        cabinet.gifthandle = game.gift;

        // The screens sit at y 10 and 20 so that their box colliders stay clear of every tap
        // point.
        game.first = Body("First screen", new Vector2(0, 10)).AddComponent<PrintingScene>();
        game.second = Body("Second screen", new Vector2(0, 20)).AddComponent<PrintingScene>();
        foreach (var screen in new[] { game.first, game.second })
        {
            screen.animatedInName = "In";
            screen.animatedOutName = "Out";
        }
        // The first screen gets no previous screen and the second no next. So Escape on the first
        // asks to quit, and NextButton on the second leaves the first hidden.
        game.first.next = game.second;
        game.second.previous = game.first;
        var handle = new GameObject("SceneHandle").AddComponent<SceneHandle>();
        handle.screenMode = ScreenMode.HORIZONTAL_16_9;
        handle.startscene = game.first;
        return game;
    }

    /// <summary>The terms screen as a scene of its own.</summary>
    public static TermMaker LayTerms()
    {
        // Both parts start hidden. With the default scene type the first frame shows LandPart and
        // destroys PortPart; PORTABLE does the reverse, as the terms test checks.
        var terms = new GameObject("TermMaker").AddComponent<TermMaker>();
        terms.PortPart = new GameObject("PortPart");
        terms.LandPart = new GameObject("LandPart");
        terms.PortPart.SetActive(false);
        terms.LandPart.SetActive(false);
        // Each dialog shown is an Instantiate clone of this object, named QuitDialog(Clone), which
        // is how Program and the tests count them.
        terms.QuitDialog = new GameObject("QuitDialog");
        new GameObject("Link").AddComponent<OpenURLOnTerm>();
        return terms;
    }

    static GameObject Body(string name, Vector2 at)
    {
        var body = new GameObject(name);
        body.transform.position = at;
        body.AddComponent<Animator>();
        body.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
        return body;
    }

    /// <summary>One frame with the finger at that place in that phase.</summary>
    public static void Touch(Vector3 at, TouchPhase phase)
    {
        // A touch lasts one frame, because Frame empties Input.touches at its end.
        Input.touches = new[] { new Touch { position = new Vector2(at.x, at.y), phase = phase } };
        Engine.Frame();
    }

    public static void Tap(Vector3 at)
    {
        Touch(at, TouchPhase.Began);
        Touch(at, TouchPhase.Ended);
    }

    /// <summary>Fires a screen's animation events, as its clip does when it plays.</summary>
    public static void Animate(Scene screen, params string[] events)
    {
        // SendMessage calls the method on each component of the screen that has one, private or
        // not, and skips the rest.
        foreach (var name in events)
            screen.gameObject.SendMessage(name);
    }
}

/// <summary>A screen of the game: the library's caller prints its four callbacks.</summary>
public class PrintingScene : Scene
{
    /// <summary>
    /// Each callback logs the screen's name and the event, so the console shows the animation
    /// events in order among the printed steps.
    /// </summary>
    public override void OnAnimatedInStart() => Debug.Log(gameObject.name + ": animated in start");
    public override void OnAnimatedInEnd() => Debug.Log(gameObject.name + ": animated in end");
    public override void OnAnimatedOutStart() => Debug.Log(gameObject.name + ": animated out start");
    public override void OnAnimatedOutEnd() => Debug.Log(gameObject.name + ": animated out end");
}

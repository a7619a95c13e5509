/*
 * Checks the framework pieces against the stub engine. It covers touch routing to clickable
 * entities, the drum's action on touch down, ButtonHold and DraggableItem, the SceneHandle's
 * screen mode and screen chain, background music and the terms screen. The constructor clears the
 * engine and lays the game scene without running a frame, so each test chooses when Awake and
 * Start first run. Most tests add their own bodies, then call Start for the first frame and the
 * first screen's AnimatedInEnd. The screen-mode tests instead change the handle before any frame.
 */
using AlmeVik;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
    readonly GameScene game;
    readonly SceneHandle handle;

    public FrameworkTests()
    {
        Engine.Clear();
        game = GameScene.Lay();
        handle = Engine.objects.Single(o => o.name == "SceneHandle").GetComponent<SceneHandle>();
    }

    /// <summary>
    /// This is not an engine message, since the test class is no MonoBehaviour. Tests call it after
    /// adding their bodies, so those bodies get the same first frame as the scene.
    /// </summary>
    void Start()
    {
        Engine.Frame();
        GameScene.Animate(game.first, "AnimatedInEnd");
    }

    /// <summary>
    /// A test body gets a 1x1 box and a 0.5 circle. OverlapCircle returns the first enabled
    /// collider in component order, so the box answers while it is enabled.
    /// </summary>
    static T Add<T>(Vector2 at) where T : Component, new()
    {
        var body = new GameObject(typeof(T).Name);
        body.transform.position = at;
        body.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
        body.AddComponent<CircleCollider2D>().radius = 0.5f;
        return body.AddComponent<T>();
    }

    class Entity : AbstractClickableEntity
    {
        public readonly List<string> heard = new();
        protected override void init() { }
        public override void onPress() => heard.Add("press");
        public override void onHold(Vector3 where) => heard.Add("hold " + where);
        public override void onRelease() => heard.Add("release");
        public override void onExecute() => heard.Add("execute");
    }

    class Hold : ButtonHold
    {
        public readonly List<string> heard = new();
        public override void prepare() { }
        public override void startdrag() => heard.Add("start");
        public override void onDragging() => heard.Add("dragging");
        public override void finishdrag() => heard.Add("finish");
    }

    class Item : DraggableItem
    {
        public int finished;
        public override void prepare() { }
        public override void startdrag() { }
        public override void onDragging() { }
        public override void finishdrag() => finished++;
    }

    [Fact]
    public void TouchesReachOnlyTheTouchedEntity()
    {
        var a = Add<Entity>(new Vector2(5, 5));
        var b = Add<Entity>(new Vector2(8, 5));
        Start();
        GameScene.Touch(new Vector2(5, 5), TouchPhase.Began);
        GameScene.Touch(new Vector2(6, 7), TouchPhase.Moved);
        GameScene.Touch(new Vector2(5, 5), TouchPhase.Ended);
        // The hold point comes from the Moved touch, and execute follows release only because the
        // touch ended back over the entity.
        Assert.Equal(new[] { "press", "hold (6.00, 7.00, 0.00)", "release", "execute" }, a.heard);
        Assert.Empty(b.heard);

        a.heard.Clear();
        GameScene.Tap(new Vector2(5, 8));
        // A touch that ends over b gives a release with no execute, and b hears nothing. A touch
        // that begins and then has a frame with no touches also ends in a release.
        GameScene.Touch(new Vector2(5, 5), TouchPhase.Began);
        GameScene.Touch(new Vector2(8, 5), TouchPhase.Ended);
        GameScene.Touch(new Vector2(5, 5), TouchPhase.Began);
        Engine.Frame();
        Assert.Equal(new[] { "press", "release", "press", "release" }, a.heard);
        Assert.Empty(b.heard);

        // With touch turned off, the tap reaches no entity, so the count stays at four.
        game.touch.activeMouse(false);
        GameScene.Tap(new Vector2(5, 5));
        Assert.Equal(4, a.heard.Count);
    }

    [Fact]
    public void ButtonOneClickRunsOnTouchDown()
    {
        Start();
        // Only the touch-down frame is sent, and the effect is already playing.
        GameScene.Touch(GameScene.drumAt, TouchPhase.Began);
        Assert.True(game.effects.isPlaying);
    }

    [Fact]
    public void ButtonHoldStartsDragsAndFinishes()
    {
        var button = Add<Hold>(new Vector2(5, 5));
        Start();
        GameScene.Touch(new Vector2(5, 5), TouchPhase.Began);
        GameScene.Touch(new Vector2(6, 6), TouchPhase.Moved);
        GameScene.Touch(new Vector2(6, 6), TouchPhase.Ended);
        Assert.Equal(new[] { "start", "dragging", "finish" }, button.heard);
        // A hold button reports its drag but stays where it was placed.
        Assert.Equal(new Vector3(5, 5, 0), button.transform.position);
    }

    [Fact]
    public void DraggableItemFollowsTheFingerAndGlidesHome()
    {
        var item = Add<Item>(new Vector2(5, 5));
        Start();
        GameScene.Touch(new Vector2(5, 5), TouchPhase.Began);
        GameScene.Touch(new Vector2(8, 9), TouchPhase.Moved);
        Assert.Equal(new Vector3(8, 9, 0), item.transform.position);
        // While dragged, the item's box is off and its circle is on.
        Assert.False(item.GetComponent<BoxCollider2D>().enabled);
        Assert.True(item.GetComponent<CircleCollider2D>().enabled);

        GameScene.Touch(new Vector2(8, 9), TouchPhase.Ended);
        Engine.Wait(0.2f);
        // 0.2 s after release the item is still gliding, and finishdrag has not run yet.
        Assert.NotEqual(new Vector3(5, 5, 0), item.transform.position);
        Assert.Equal(0, item.finished);

        // Grabbed again mid-glide: the old glide lets go of it.
        GameScene.Touch(item.transform.position, TouchPhase.Began);
        // The finger is held at (8, 9) for sixty frames, a full second. If the first glide still
        // moved the item, it would not stay at exactly (8, 9).
        for (int i = 0; i < 60; i++)
            GameScene.Touch(new Vector2(8, 9), TouchPhase.Moved);
        Assert.Equal(new Vector3(8, 9, 0), item.transform.position);
        Assert.Equal(0, item.finished);
        GameScene.Touch(new Vector2(8, 9), TouchPhase.Ended);
        Engine.Wait(2);
        // After the final release the item ends at its start, the colliders are swapped back, and
        // finishdrag has run once.
        Assert.Equal(new Vector3(5, 5, 0), item.transform.position);
        Assert.True(item.GetComponent<BoxCollider2D>().enabled);
        Assert.False(item.GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(1, item.finished);
    }

    [Fact]
    public void ScreensShowMoveForwardAndBackAndQuitOnTheFirst()
    {
        // No Start here: the first frame alone applies the screen mode and starts the first
        // screen's In state, with touch still off.
        Engine.Frame();
        Assert.Equal(16f / 9f, Camera.main.aspect);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        var animator = game.first.GetComponent<Animator>();
        Assert.True(game.first.gameObject.activeSelf);
        Assert.False(game.second.gameObject.activeSelf);
        // Both hashes come from the same process, so they compare equal.
        Assert.Equal(Animator.StringToHash("In"), animator.state);
        Assert.False(game.touch.isMouseActive);
        GameScene.Animate(game.first, "AnimatedInStart", "AnimatedInEnd");
        Assert.True(game.touch.isMouseActive);
        Assert.False(animator.enabled);

        game.first.NextButton();
        Assert.False(game.touch.isMouseActive);
        Assert.Equal(Animator.StringToHash("Out"), animator.state);
        GameScene.Animate(game.first, "AnimatedOutEnd");
        Assert.False(game.first.gameObject.activeSelf);
        Assert.True(game.second.gameObject.activeSelf);
        // The second screen has no next screen, and NextButton there leaves the first hidden.
        game.second.NextButton();
        Assert.False(game.first.gameObject.activeSelf);

        Input.keysDown.Add(KeyCode.Escape);
        Engine.Frame();
        Assert.True(game.first.gameObject.activeSelf);
        game.first.NextButton();
        // Back goes straight to the first screen with no animation events fired.
        game.second.BackButton();
        Assert.True(game.first.gameObject.activeSelf);
        Assert.False(Application.quitAsked);
        Input.keysDown.Add(KeyCode.Escape);
        Engine.Frame();
        Assert.True(Application.quitAsked);
    }

    [Fact]
    public void AVerticalScreenModeTurnsThePortrait()
    {
        // The mode is changed before the first frame. The checked aspect is 10 / 16 = 0.625, with
        // portrait orientation.
        handle.screenMode = ScreenMode.VERTICAL_16_10;
        Engine.Frame();
        Assert.Equal(0.625f, Camera.main.aspect);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
    }

    [Fact]
    public void BackgroundMusicLoopsOrPlaysOnceMutesAndStops()
    {
        Engine.Frame();
        var music = BackgroundSoundHandle.instance;
        music.Play(new AudioClip { name = "theme" }, true);
        Assert.True(game.music.loop);
        // A second Play replaces the clip and takes its own loop flag.
        music.Play(new AudioClip { name = "jingle" }, false);
        Assert.Equal("jingle", game.music.clip.name);
        Assert.False(game.music.loop);
        Assert.True(game.music.isPlaying);
        music.setMute(true);
        Assert.True(game.music.mute);
        music.setEnable(false);
        Assert.False(game.music.isPlaying);
    }

    [Fact]
    public void TermsKeepTheLayoutShowOneQuitDialogAndOpenTheLink()
    {
        Engine.Clear();
        var terms = GameScene.LayTerms();
        // The link is set before the first frame, and clicking the link later opens this address.
        terms.myTermLink = "http://terms.test/";
        Engine.Frame();
        Assert.True(terms.LandPart.activeSelf);
        Assert.True(terms.PortPart == null);

        for (int i = 0; i < 3; i++)
        {
            Input.keysDown.Add(KeyCode.Escape);
            Engine.Frame();
        }
        var dialogs = Engine.objects.Where(o => o.name == "QuitDialog(Clone)").ToList();
        Assert.Single(dialogs);
        // The stub's Destroy is immediate, so the next Escape sees no dialog and shows a new one.
        Object.Destroy(dialogs[0]);
        Input.keysDown.Add(KeyCode.Escape);
        Engine.Frame();
        Assert.Single(Engine.objects, o => o.name == "QuitDialog(Clone)");

        Engine.objects.Single(o => o.name == "Link").SendMessage("OnMouseDown");
        Assert.Equal("http://terms.test/", Application.openedURL);

        Engine.Clear();
        terms = GameScene.LayTerms();
        // PORTABLE shows PortPart and destroys LandPart, the reverse of the default.
        terms.mySceneType = TermMaker.SCENETYPE.PORTABLE;
        Engine.Frame();
        Assert.True(terms.PortPart.activeSelf);
        Assert.True(terms.LandPart == null);
    }
}

/*
 * Drives the cabinet scene through GameScene taps and engine waits, and checks the drum and gift
 * handles. The checks cover sliding in, the drum's rot and the gift's giftone then gifttwo, their
 * timed return, one handle sending the other home, and the effect sound calls. Each test gets a
 * fresh engine from the constructor, which clears it, lays the scene, runs one frame and fires the
 * first screen's AnimatedInEnd. Positions are compared exactly, so each wait must cover a whole
 * slide.
 */
using UnityEngine;
using Xunit;

// Engine state is static: the tests run one at a time, each on a cleared engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CabinetTests
{
    static readonly Vector3 drumOrigin = GameScene.drumAt, giftOrigin = GameScene.giftAt;
    readonly GameScene game;
    readonly Animator drum, gift;

    public CabinetTests()
    {
        Engine.Clear();
        game = GameScene.Lay();
        Engine.Frame();
        // The framework tests see touch turned on only after the start screen's animate-in events,
        // and every tap below relies on it.
        GameScene.Animate(game.first, "AnimatedInEnd");
        drum = game.drum.GetComponent<Animator>();
        gift = game.gift.GetComponent<Animator>();
    }

    [Fact]
    public void DrumSlidesInTurnsAndReturnsAboutFiveSecondsLater()
    {
        GameScene.Tap(drumOrigin);
        Assert.Equal("slide", game.effects.clip.name);
        Assert.True(game.effects.isPlaying);
        Engine.Wait(1);
        // The stub tween sets the exact target once its time is up, so an exact comparison holds
        // after one second.
        Assert.Equal(game.drum.target, game.drum.transform.position);

        GameScene.Tap(game.drum.target);
        Assert.True(drum.GetBool("rot"));
        Engine.Wait(1);
        GameScene.Tap(game.drum.target);
        Engine.Wait(2.5f);
        Assert.True(drum.GetBool("rot"));
        Assert.Equal(game.drum.target, game.drum.transform.position);
        // The drum is home 5 s after the first turning tap (1 + 2.5 + 1.5) and 4 s after the
        // second. So the test pins the return only to between 3.5 and 5 s after the first turn.
        Engine.Wait(1.5f);
        Assert.Equal(drumOrigin, game.drum.transform.position);
        Assert.False(drum.GetBool("rot"));

        GameScene.Tap(drumOrigin);
        Engine.Wait(1);
        Assert.Equal(game.drum.target, game.drum.transform.position);
    }

    [Fact]
    public void GiftSlidesInShowsGiftOneThenGiftTwoAndReturns()
    {
        GameScene.Tap(giftOrigin);
        Engine.Wait(1);
        Assert.Equal(game.gift.target, game.gift.transform.position);
        GameScene.Tap(game.gift.target);
        Assert.True(gift.GetBool("giftone"));
        Assert.False(gift.GetBool("gifttwo"));
        GameScene.Tap(game.gift.target);
        Assert.False(gift.GetBool("giftone"));
        Assert.True(gift.GetBool("gifttwo"));
        // The gift keeps gifttwo 4.5 s after the tap that set it and is home with it cleared by
        // 5.1 s.
        Engine.Wait(4.5f);
        Assert.True(gift.GetBool("gifttwo"));
        Engine.Wait(0.6f);
        Assert.Equal(giftOrigin, game.gift.transform.position);
        Assert.False(gift.GetBool("gifttwo"));
    }

    [Fact]
    public void ATapOnOneHandleSendsTheOtherHomeAtOnce()
    {
        GameScene.Tap(drumOrigin);
        Engine.Wait(1);
        GameScene.Tap(giftOrigin);
        Engine.Wait(1);
        Assert.Equal(drumOrigin, game.drum.transform.position);
        Assert.Equal(game.gift.target, game.gift.transform.position);

        GameScene.Tap(game.gift.target);
        // The drum is tapped right after giftone is set, and giftone must already be cleared
        // before any frame passes.
        GameScene.Tap(drumOrigin);
        Assert.False(gift.GetBool("giftone"));
        Engine.Wait(1);
        Assert.Equal(giftOrigin, game.gift.transform.position);
        Assert.Equal(game.drum.target, game.drum.transform.position);
    }

    [Fact]
    public void AHandleAlreadyReturningKeepsItsOwnTime()
    {
        GameScene.Tap(drumOrigin);
        Engine.Wait(1);
        GameScene.Tap(game.drum.target);
        // Here the gift is tapped while the drum is already turning. Unlike the case above, the
        // drum stays in with rot until its own return, about five seconds after the turn.
        GameScene.Tap(giftOrigin);
        Engine.Wait(2);
        Assert.Equal(game.drum.target, game.drum.transform.position);
        Assert.True(drum.GetBool("rot"));
        Engine.Wait(3);
        Assert.Equal(drumOrigin, game.drum.transform.position);
    }

    [Fact]
    public void ATapWhereNothingIsDoesNothing()
    {
        GameScene.Tap(new Vector2(0, 3));
        Engine.Wait(1);
        Assert.Equal(drumOrigin, game.drum.transform.position);
        Assert.Equal(giftOrigin, game.gift.transform.position);
        // No clip was ever given to the effects source: neither laying the scene nor a missed tap
        // plays a sound.
        Assert.Null(game.effects.clip);
    }

    [Fact]
    public void EffectsPlayOnceOrRepeatMuteAndStopWhenDisabled()
    {
        // Index 0 is the tap clip in the order Lay fills the container.
        AudioContainer.current.play(0);
        Assert.Equal("tap", game.effects.clip.name);
        Assert.False(game.effects.loop);
        var effects = game.effects.GetComponent<AlmeVik.SoundEffectHandle>();
        // A repeated effect sets loop on the same source that PlayOneShot used.
        effects.PlayRepeat(new AudioClip { name = "loop" });
        Assert.True(game.effects.loop);
        effects.setMute(true);
        Assert.True(game.effects.mute);
        effects.setEnable(false);
        Assert.False(game.effects.isPlaying);
    }
}

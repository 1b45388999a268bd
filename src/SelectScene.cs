/*
 * Runs the character-selection screen. Tapping the arrow cycles the chosen plane blue → yellow →
 * red → blue. Tapping the go button, or waiting 24 seconds without a start, plays a launch
 * animation and then pushes a BeachScene. The current choice lives in tipoJugador and
 * counterPlayer, while the three activate…Bullet flags pick which small plane RunGame fires from
 * every 0.15 s. canTouch and finishedAnimation gate input, and every sound comes from one
 * SoundPool built in CreateSounds and released a few seconds after a launch.
 */
namespace WingsSavior;

using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using CocosSharp;
using System.Threading.Tasks;
using WingsSavior.Common;
using WingsSavior.Menu;
using WingsSavior.PantallaSeleccion;
using System;

internal class SelectScene : CCScene
{
    public ImageSelectLayer imageLayer;
    public TextSelectLayer textLayer;
    /// <summary>
    /// Shared by every sound on this screen; ComeOnAnimation releases it three seconds after a
    /// launch, after which the ids below belong to a freed pool.
    /// </summary>
    public SoundPool mySoundPoolSelection;
    /// <summary>
    /// Sample ids returned by SoundPool.Load in CreateSounds and passed back to PlayMySound; they
    /// only mean something for mySoundPoolSelection.
    /// </summary>
    public int flyby, yeahRedSound, comeOnBlueSound, comeOnYellowSound, comeOnRedSound, yeahBlueSound, yeahYellowSound, swipeSound;

    /// <summary>
    /// Tracks which plane is on screen: 1 blue (the starting choice), 2 yellow, 3 red. The arrow
    /// handler reads it to pick the next plane, then advances it, wrapping 3 back to 1.
    /// </summary>
    public int counterPlayer = 1;
    /// <summary>
    /// Each ChangeCharacter branch sets exactly one bullet flag; blue starts true to match
    /// tipoJugador. finishedAnimation is false from an arrow tap until that swap's callback runs.
    /// </summary>
    public bool activateYellowBullet = false, activateRedBullet = false, activateBlueBullet = true, finishedAnimation = true;
    /// <summary>
    /// Seconds since the last bullet, summed by RunGame and reset to zero when one fires.
    /// </summary>
    public float tiempoBullet;
    /// <summary>
    /// Read by the go button, the 24-second timeout and both launch callbacks; only ever set to
    /// "blue_player", "yellow_player" or "red_player", the three values their switches accept.
    /// </summary>
    public string tipoJugador = "blue_player";
    /// <summary>
    /// Cleared once a launch starts, by the go button or the timeout, and never set back in this
    /// class, so later taps and the timeout then do nothing.
    /// </summary>
    public bool canTouch = true;
    public SelectScene(CCGameView gameview) : base(gameview) 
    {
        // ComeOnAnimation later switches this shared value to "playing_1".
        MainActivity.myMusicString = "select";
        imageLayer = new ImageSelectLayer();
        textLayer = new TextSelectLayer();

        this.AddLayer(imageLayer);
        this.AddLayer(textLayer);

        // Must run before the next line, which sets the volume on the MediaPlayer that
        // CreateSounds stores in Constants.
        CreateSounds();
        //====================== Buttons press  =============================
        Constants.suenaBackgroundSeleccion.SetVolume(0.6f, 0.6f);
        // Runs after a 0.5 s wait queued on buttonGo, so the intro music starts a moment after the
        // scene and only if music is enabled in TextMenuLayer.
        CCCallFunc cCCallFunc_one = new CCCallFunc(() =>
        {
            if (TextMenuLayer.music)
                Constants.suenaBackgroundSeleccion.Start();

        });
        Animations.SequenceAnimationSprite(textLayer.buttonGo, 1, false, Animations.WaitAction(0.5f), cCCallFunc_one);

        CCEventListenerTouchOneByOne eventListener_changePlane = new CCEventListenerTouchOneByOne();
        // Not swallowing lets the same touch also reach other listeners; returning true below
        // still claims it for this one.
        eventListener_changePlane.IsSwallowTouches = false;

        eventListener_changePlane.OnTouchBegan = (touch, touchEvent) =>
        {
            var target = (CCSprite)touchEvent.CurrentTarget;
            // Converts the screen touch into world space so it can be tested against the sprite's
            // world-space bounds.
            CCPoint touchLocation = target.Layer.ScreenToWorldspace(touch.LocationOnScreen);

            // A swap starts only if the touch is on the arrow, the previous swap has signalled
            // completion and no launch has begun.
            if (target.BoundingBoxTransformedToWorld.ContainsPoint(touchLocation) && finishedAnimation && canTouch)
            {
                finishedAnimation = false;

                // Handed to ChangeCharacter, which queues it after the incoming plane's setup;
                // running it re-enables swapping.
                CCCallFunc cCCallFunc_exit = new CCCallFunc(() =>
                {
                    finishedAnimation = true;
                });

                // Press feedback on the arrow itself: shrink to screen-scaled size 1, hold 0.3 s,
                // then grow to 1.15.
                Animations.SequenceAnimationSprite(target, 1, false, Animations.ZoomTo(0.1f, MainActivity.ConvertScreenSize(1f, "width"), MainActivity.ConvertScreenSize(1f, "height"), "1.1"), Animations.WaitAction(0.3f), Animations.ZoomTo(0.1f, MainActivity.ConvertScreenSize(1.15f, "width"), MainActivity.ConvertScreenSize(1.15f, "height"), "3.2"));

                // Example: starting at 1 (blue), taps give yellow (counter 2), red (3), then blue,
                // where the counter is set to 0 so the increment below brings it back to 1.
                if (counterPlayer == 1)
                {
                    // The path strings are not loaded here; ChangeCharacter only compares them to
                    // choose a branch.
                    this.ChangeCharacter(imageLayer.plane2, "PantallaSeleccion/transicion_yellow.webp", cCCallFunc_exit);
                    tipoJugador = "yellow_player";
                }
                else if (counterPlayer == 2)
                {
                    this.ChangeCharacter(imageLayer.plane3, "PantallaSeleccion/transicion_red.webp", cCCallFunc_exit);
                    tipoJugador = "red_player";
                }
                else if (counterPlayer == 3)
                {
                    this.ChangeCharacter(imageLayer.plane, "PantallaSeleccion/transicion_blue.webp", cCCallFunc_exit);
                    tipoJugador = "blue_player";
                    counterPlayer = 0;
                }
                counterPlayer += 1;


                TextMenuLayer.PlayMySound(mySoundPoolSelection, swipeSound, 0.8f, 0.8f);

                return true;
            }
            return false;
        };

        textLayer.buttonArrow.AddEventListener(eventListener_changePlane);

        CCEventListenerTouchOneByOne eventListener_go = new CCEventListenerTouchOneByOne();
        eventListener_go.IsSwallowTouches = false;

        eventListener_go.OnTouchBegan = (touch, touchEvent) =>
        {
            var target = (CCSprite)touchEvent.CurrentTarget;
            CCPoint touchLocation = target.Layer.ScreenToWorldspace(touch.LocationOnScreen);

            // Unlike the arrow, the go button also needs MainActivity.CheckNetworkState to report
            // Internet access; without it the tap is ignored and canTouch stays true.
            if (target.BoundingBoxTransformedToWorld.ContainsPoint(touchLocation) && canTouch && MainActivity.CheckNetworkState() == Xamarin.Essentials.NetworkAccess.Internet)
            {
                // Cleared before starting so a second tap, or the 24-second timeout, cannot launch
                // twice.
                canTouch = false;

                ComienzaJuego(tipoJugador);
                return true;
            }
            return false;
        };

        textLayer.buttonGo.AddEventListener(eventListener_go);

        //======================== Timeouts  =============================
        int numeroPlayer = 0;
        // These locals are captured by both lambdas below, so they outlive the constructor and are
        // shared: ComeOnAnimation writes them through ref, and cCCallFunc_logicPlane later reads
        // those same values when it builds BeachScene.
        int datoVidas = 0;
        int datoTouches = 0;

        // Timeout launch: rank is 103, 107 or 110 by plane, whereas a go-button launch through
        // ComienzaJuego passes 99 for every plane.
        CCCallFunc cCCallFunc_logicPlane = new CCCallFunc(() =>

        {
            int datoRank = this.tipoJugador switch
            {
                "blue_player" => 103,
                "yellow_player" => 107,
                "red_player" => 110,
                _ => throw new System.Runtime.CompilerServices.SwitchExpressionException(this.tipoJugador),
            };
            // Example: red chosen at the timeout gives BeachScene(GameView, 0, 110, 100, lives 2,
            // player 3, touches 2, 0).
            Director.PushScene(new BeachScene(GameView, 0, datoRank, 100, ref datoVidas, ref numeroPlayer, ref datoTouches, 0));
        });

        // Acts only if nothing launched during the 24 s wait; it then clears canTouch and launches
        // the current choice without the network check the go button makes.
        CCCallFunc cCCallFunc_logicInactive = new CCCallFunc(() =>
        {
            if (canTouch)
            {
                canTouch = false;

                this.ComeOnAnimation(tipoJugador, ref numeroPlayer, ref datoVidas, ref datoTouches, cCCallFunc_logicPlane);
            }
        });

        // buttonGo only carries the delay here; the callback does not touch the sprite.
        Animations.SequenceAnimationSprite(textLayer.buttonGo, 1, false, Animations.WaitAction(24f), cCCallFunc_logicInactive);




        // RunGame runs every frame for the life of the scene to keep the selection bullets firing.
        this.Schedule(RunGame);
    }

    void RunGame(float frameTimeInSeconds)
    {
        tiempoBullet += frameTimeInSeconds;

        // True once more than 0.15 s has built up. The reset to zero drops any overshoot: at about
        // 0.0167 s per frame (60 fps) the check passes around the ninth or tenth frame, so bullets
        // come every 0.15 s or a little more.
        if (0.15f - tiempoBullet < 0)
        {
            tiempoBullet = 0f;


            // One bullet per tick, from the first set flag in blue, yellow, red order; the spawn
            // offset from each small plane differs per colour (GiveMePercentage arguments 14/8,
            // 14/10, 12/12).
            if (activateBlueBullet)
                imageLayer.AddBullet(imageLayer, "blue_bullet", imageLayer.smallPlaneBlue.PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, (14.0f)), imageLayer.smallPlaneBlue.PositionY + MainActivity.GiveMePercentage(MainActivity.screenTop, 8.0f));

            else if (activateYellowBullet)
                imageLayer.AddBullet(imageLayer, "yellow_bullet", imageLayer.smallPlaneYellow.PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, (14.0f)), imageLayer.smallPlaneYellow.PositionY + MainActivity.GiveMePercentage(MainActivity.screenTop, 10.0f));

            else if (activateRedBullet)
                imageLayer.AddBullet(imageLayer, "red_bullet", imageLayer.smallPlaneRed.PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, (12.0f)), imageLayer.smallPlaneRed.PositionY + MainActivity.GiveMePercentage(MainActivity.screenTop, 12.0f));

        }
    }

    /// <summary>
    /// AnimationPlane brings in the new big plane. The branch matching transition then sets the
    /// bullet flag, transition sprite, name, stats and vineta states and slides the previous plane
    /// out. A string matching none of the three paths still queues AnimationPlane and logicFinished
    /// but changes no flags.
    /// </summary>
    public void ChangeCharacter(CCSprite plane, string transition, CCCallFunc logicFinished)
    {
        // Started before the branch so the incoming plane's entry and logicFinished are queued
        // whichever branch follows.
        this.AnimationPlane(plane, logicFinished);
        

        CCFiniteTimeAction animationZoomIn, animationMoveIn;

        if (transition == "PantallaSeleccion/transicion_blue.webp")
        {
            activateBlueBullet = true; activateYellowBullet = false; activateRedBullet = false;

            textLayer.transicionPlaneBlue.Opacity = 255;
            textLayer.transicionPlaneYellow.Opacity = 0;
            textLayer.transicionPlaneRed.Opacity = 0;

            imageLayer.vineta.Opacity = 255;
            imageLayer.vineta2.Opacity = 0;
            imageLayer.vineta3.Opacity = 0;
            imageLayer.plane.Opacity = 255;
            imageLayer.plane2.Opacity = 0;
            imageLayer.plane3.Opacity = 255;
            imageLayer.smallPlaneBlue.Opacity = 255;
            imageLayer.smallPlaneYellow.Opacity = 0;
            imageLayer.smallPlaneRed.Opacity = 0;

            // plane3 is red's big plane, shown just before blue in the cycle; it stays opaque
            // while it slides left by GiveMePercentage(screenRight, 140) pixels and shrinks over
            // 0.3 s.
            animationMoveIn = Animations.MovePixels(0.3f, -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, (140))), 0, "1.1");
            animationZoomIn = Animations.ZoomTo(0.3f, 0.83f, 0.75f, "1.1");
            imageLayer.plane3.RunActions(new CCSpawn(animationMoveIn, animationZoomIn));

            // The selected vineta moves to the 70/61 point at screen-scaled 0.8 and full opacity;
            // the other two go to the 71/60 point and fade out, one growing and one shrinking.
            VinetaTransition(imageLayer.vineta, MainActivity.GiveMePercentage(MainActivity.screenRight, 70f), MainActivity.GiveMePercentage(MainActivity.screenTop, 61f), MainActivity.ConvertScreenSize(0.8f, "width"), MainActivity.ConvertScreenSize(0.8f, "height"), 255, 0.3f, "1.1");
            VinetaTransition(imageLayer.vineta2, MainActivity.GiveMePercentage(MainActivity.screenRight, 71f), MainActivity.GiveMePercentage(MainActivity.screenTop, 60f), 1.25f, 1.25f, 0, 0.3f, "1.1");
            VinetaTransition(imageLayer.vineta3, MainActivity.GiveMePercentage(MainActivity.screenRight, 71f), MainActivity.GiveMePercentage(MainActivity.screenTop, 60f), 0.33f, 0.25f, 0, 0.3f, "1.1");

            imageLayer.stats1.Opacity = 255;
            imageLayer.stats2.Opacity = 0;
            imageLayer.stats3.Opacity = 0;
            // Stats for the chosen plane sit at ZOrder 4, its vineta at 1 and the other two at 2,
            // so the faded vinetas are drawn above the visible one.
            imageLayer.stats1.ZOrder = 4;
            imageLayer.vineta.ZOrder = 1;
            imageLayer.vineta2.ZOrder = 2;
            imageLayer.vineta3.ZOrder = 2;

            TextMenuLayer.PlayMySound(mySoundPoolSelection, yeahBlueSound, 0.5f, 0.5f);

            imageLayer.name2.Opacity = 0;
            imageLayer.name3.Opacity = 0;
            imageLayer.name1.Opacity = 0;
            // The name starts invisible at scale 5.35, then over 0.5 s shrinks to screen-scaled
            // 0.8 while fading in.
            imageLayer.name1.Scale = 5.35f;
            Animations.SequenceAnimationSprite(imageLayer.name1, 1, false, Animations.ZoomTo(0.5f, MainActivity.ConvertScreenSize(0.8f, "width"), MainActivity.ConvertScreenSize(0.8f, "height"), "1.1"));
            Animations.SequenceAnimationSprite(imageLayer.name1, 1, false, Animations.OpacityTo(0.5f, 255, "1.1"));
        }
        else if (transition == "PantallaSeleccion/transicion_red.webp")
        {
            activateBlueBullet = false; activateYellowBullet = false; activateRedBullet = true;

            textLayer.transicionPlaneRed.Opacity = 255;
            textLayer.transicionPlaneYellow.Opacity = 0;
            textLayer.transicionPlaneBlue.Opacity = 0;

            imageLayer.vineta3.Opacity = 255;
            imageLayer.vineta2.Opacity = 0;
            imageLayer.vineta.Opacity = 0;
            imageLayer.plane3.Opacity = 255;
            imageLayer.plane2.Opacity = 255;
            imageLayer.plane.Opacity = 0;
            imageLayer.smallPlaneBlue.Opacity = 0;
            imageLayer.smallPlaneYellow.Opacity = 0;
            imageLayer.smallPlaneRed.Opacity = 255;

            animationMoveIn = Animations.MovePixels(0.3f, -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, (140))), 0, "1.1");
            animationZoomIn = Animations.ZoomTo(0.3f, 0.83f, 0.75f, "1.1");
            // plane2, yellow's big plane, is the one that slides out when red is chosen.
            imageLayer.plane2.RunActions(new CCSpawn(animationMoveIn, animationZoomIn));

            VinetaTransition(imageLayer.vineta3, MainActivity.GiveMePercentage(MainActivity.screenRight, 70f), MainActivity.GiveMePercentage(MainActivity.screenTop, 61f), MainActivity.ConvertScreenSize(0.8f, "width"), MainActivity.ConvertScreenSize(0.8f, "height"), 255, 0.3f, "1.1");
            VinetaTransition(imageLayer.vineta, MainActivity.GiveMePercentage(MainActivity.screenRight, 71f), MainActivity.GiveMePercentage(MainActivity.screenTop, 60f), 0.33f, 0.35f, 0, 0.3f, "1.1");
            VinetaTransition(imageLayer.vineta2, MainActivity.GiveMePercentage(MainActivity.screenRight, 71f), MainActivity.GiveMePercentage(MainActivity.screenTop, 60f), 1.25f, 1.25f, 0, 0.3f, "1.1");

            imageLayer.stats1.Opacity = 0;
            imageLayer.stats2.Opacity = 0;
            imageLayer.stats3.Opacity = 255;
            imageLayer.stats3.ZOrder = 4;
            imageLayer.vineta3.ZOrder = 1;
            imageLayer.vineta.ZOrder = 2;
            imageLayer.vineta2.ZOrder = 2;

            // Red's cheer plays at 0.4 volume, the blue and yellow ones at 0.5.
            TextMenuLayer.PlayMySound(mySoundPoolSelection, yeahRedSound, 0.4f, 0.4f);

            imageLayer.name1.Opacity = 0;
            imageLayer.name2.Opacity = 0;
            imageLayer.name3.Opacity = 0;
            imageLayer.name3.Scale = 5.35f;
            Animations.SequenceAnimationSprite(imageLayer.name3, 1, false, Animations.ZoomTo(0.5f, MainActivity.ConvertScreenSize(0.8f, "width"), MainActivity.ConvertScreenSize(0.8f, "height"), "1.1"));
            Animations.SequenceAnimationSprite(imageLayer.name3, 1, false, Animations.OpacityTo(0.5f, 255, "1.1"));
        }
        else if (transition == "PantallaSeleccion/transicion_yellow.webp")
        {
            activateBlueBullet = false; activateYellowBullet = true; activateRedBullet = false;

            textLayer.transicionPlaneYellow.Opacity = 255;
            textLayer.transicionPlaneRed.Opacity = 0;
            textLayer.transicionPlaneBlue.Opacity = 0;

            imageLayer.plane2.Opacity = 255;
            imageLayer.plane.Opacity = 255;
            imageLayer.plane3.Opacity = 0;
            imageLayer.smallPlaneBlue.Opacity = 0;
            imageLayer.smallPlaneYellow.Opacity = 255;
            imageLayer.smallPlaneRed.Opacity = 0;

            animationMoveIn = Animations.MovePixels(0.3f, -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, (140))), 0, "1.1");
            animationZoomIn = Animations.ZoomTo(0.3f, 0.83f, 0.75f, "1.1");
            // plane, blue's big plane, slides out when yellow is chosen; this branch sets no
            // vineta opacity directly, so only VinetaTransition's fades change them.
            imageLayer.plane.RunActions(new CCSpawn(animationMoveIn, animationZoomIn));

            VinetaTransition(imageLayer.vineta2, MainActivity.GiveMePercentage(MainActivity.screenRight, 71f), MainActivity.GiveMePercentage(MainActivity.screenTop, 60f), MainActivity.ConvertScreenSize(0.8f, "width"), MainActivity.ConvertScreenSize(0.8f, "height"), 255, 0.3f, "1.1");
            VinetaTransition(imageLayer.vineta3, MainActivity.GiveMePercentage(MainActivity.screenRight, 71f), MainActivity.GiveMePercentage(MainActivity.screenTop, 60f), 0.35f, 0.35f, 0, 0.3f, "1.1");
            VinetaTransition(imageLayer.vineta, MainActivity.GiveMePercentage(MainActivity.screenRight, 71f), MainActivity.GiveMePercentage(MainActivity.screenTop, 60f), 1.2f, 1.2f, 0, 0.3f, "1.1");


            imageLayer.stats1.Opacity = 0;
            imageLayer.stats2.Opacity = 255;
            imageLayer.stats3.Opacity = 0;
            imageLayer.stats2.ZOrder = 4;
            imageLayer.vineta2.ZOrder = 1;
            imageLayer.vineta3.ZOrder = 2;
            imageLayer.vineta.ZOrder = 2;

            TextMenuLayer.PlayMySound(mySoundPoolSelection, yeahYellowSound, 0.5f, 0.5f);

            imageLayer.name1.Opacity = 0;
            imageLayer.name3.Opacity = 0;
            imageLayer.name2.Opacity = 0;
            imageLayer.name2.Scale = 5.35f;
            Animations.SequenceAnimationSprite(imageLayer.name2, 1, false, Animations.ZoomTo(0.5f, MainActivity.ConvertScreenSize(0.8f, "width"), MainActivity.ConvertScreenSize(0.8f, "height"), "1.1"));
            Animations.SequenceAnimationSprite(imageLayer.name2, 1, false, Animations.OpacityTo(0.5f, 255, "1.1"));
        }
    }

    /// <summary>
    /// Moves sprite to an integer position and fades it to opacity together, both over time with
    /// the same easing type.
    /// </summary>
    public void PropertyTransition(CCSprite sprite, int posX, int posY, byte opacity, float time, string type)
    {
        CCFiniteTimeAction animationMove = Animations.MoveTo(time, posX, posY, type);
        CCFiniteTimeAction animationOpacity = Animations.OpacityTo(time, opacity, type);
        sprite.RunActions(new CCSpawn(animationMove, animationOpacity));
    }

    /// <summary>
    /// Like PropertyTransition plus a zoom; positions are rounded with Convert.ToInt32, which
    /// rounds to nearest and sends exact halves to the even integer (70.5 → 70, 71.5 → 72).
    /// </summary>
    public void VinetaTransition(CCSprite sprite, float posX, float posY, float zoomX, float zoomY, byte opacity, float time, string type)
    {
        CCFiniteTimeAction animationMove = Animations.MoveTo(time, Convert.ToInt32(posX), Convert.ToInt32(posY), type);
        CCFiniteTimeAction animationZoom = Animations.ZoomTo(time, zoomX, zoomY, type);
        CCFiniteTimeAction animationOpacity = Animations.OpacityTo(time, opacity, type);

        sprite.RunActions(new CCSpawn(animationMove, animationZoom, animationOpacity));
    }

    /// <summary>
    /// The setup runs inside a callback, so it happens when the sequence starts rather than at call
    /// time. It resets image to a small bottom-anchored sprite at GiveMePercentage(screenRight,
    /// 120) and (screenTop, 15), then spawns a 0.3 s move to the 40 mark and a zoom to
    /// screen-scaled 0.7. logicFinished is queued right after the setup in the same sequence.
    /// </summary>
    public void AnimationPlane(CCSprite image, CCCallFunc logicFinished)
    {
        CCCallFunc cCCallFunc_one = new CCCallFunc(() =>
        {
            image.BlendFunc = CCBlendFunc.NonPremultiplied;

            image.PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, (120.0f));
            image.PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, (15));
            image.AnchorPoint = Constants.mBottom;
            image.ScaleX = 0.1f;
            image.ScaleY = 0.1f;
            CCFiniteTimeAction animationMove = Animations.MoveTo(0.3f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, (40.0f))), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, (15))), "1.1");
            CCFiniteTimeAction animationZoom = Animations.ZoomTo(0.3f, MainActivity.ConvertScreenSize(0.7f, "width"), MainActivity.ConvertScreenSize(0.7f, "height"), "1.1");
            image.RunActions(new CCSpawn(animationMove, animationZoom));
        });

        Animations.SequenceAnimationSprite(image, 1, false, cCCallFunc_one, logicFinished);
    }

    void CreateSounds()
    {
        // One pool allowing up to 30 simultaneous streams.
        mySoundPoolSelection = new SoundPool.Builder().SetMaxStreams(30).Build();

        // Kept in a static on Constants so the constructor can set its volume and start it, and
        // ComeOnAnimation can pause it.
        Constants.suenaBackgroundSeleccion = MediaPlayer.Create(Android.App.Application.Context, Resource.Raw.intro);
        // Load returns an id at once while decoding continues in the background, so a sound played
        // before loading completes may not be heard.
        flyby = mySoundPoolSelection.Load(Android.App.Application.Context, Resource.Raw.flyby, 2);
        comeOnRedSound = mySoundPoolSelection.Load(Android.App.Application.Context, Resource.Raw.comeon_red, 2);
        comeOnYellowSound = mySoundPoolSelection.Load(Android.App.Application.Context, Resource.Raw.comeon_yellow, 2);
        comeOnBlueSound = mySoundPoolSelection.Load(Android.App.Application.Context, Resource.Raw.comeon_blue, 2);
        yeahBlueSound = mySoundPoolSelection.Load(Android.App.Application.Context, Resource.Raw.yeah_blue, 2);
        yeahYellowSound = mySoundPoolSelection.Load(Android.App.Application.Context, Resource.Raw.yeah_yellow, 2);
        yeahRedSound = mySoundPoolSelection.Load(Android.App.Application.Context, Resource.Raw.yeah_red, 2);
        swipeSound = mySoundPoolSelection.Load(Android.App.Application.Context, Resource.Raw.swipe, 2);
    }

    /// <summary>
    /// Go-button launch: the three locals are captured by the callback, ComeOnAnimation fills them
    /// through ref, and the callback builds BeachScene with rank 99 for every plane. The switch
    /// reads the field tipoJugador, not tipoPlayer; the only caller shown passes that field.
    /// </summary>
    public void ComienzaJuego(string tipoPlayer)
    {
        int numeroPlayer = 0;
        int datoVidas = 0;
        int datoTouches = 0;

        CCCallFunc cCCallFunc_logicPlane = new CCCallFunc(() =>

        {
            int datoRank = this.tipoJugador switch
            {
                "blue_player" => 99,
                "yellow_player" => 99,
                "red_player" => 99,
                _ => throw new System.Runtime.CompilerServices.SwitchExpressionException(this.tipoJugador),
            };
            Director.PushScene(new BeachScene(GameView, 0, datoRank, 100, ref datoVidas, ref numeroPlayer, ref datoTouches, 0));
        });

        ComeOnAnimation(tipoPlayer, ref numeroPlayer, ref datoVidas, ref datoTouches, cCCallFunc_logicPlane);
    }

    /// <summary>
    /// Sets the launch values: lives 2 for all, then player 1/2/3 and touches 4/3/2 for
    /// blue/yellow/red. It plays that plane's cheer and flies its transition sprite up by
    /// GiveMePercentage(screenTop, 140) over 1.2 s, and after a further 0.5 s logicPlane runs. An
    /// unknown tipoPlayer sets only datoVidas and never queues logicPlane, though the flyby and
    /// cleanup below still happen.
    /// </summary>
    public void ComeOnAnimation(string tipoPlayer, ref int numeroPlayer, ref int datoVidas, ref int datoTouches, CCFiniteTimeAction logicPlane)
    {
        datoVidas = 2;

        if (tipoPlayer == "blue_player")
        {
            numeroPlayer = 1;
            datoTouches = 4;
            TextMenuLayer.PlayMySound(mySoundPoolSelection, comeOnBlueSound, 0.3f, 0.3f);
            Animations.SequenceAnimationSprite(textLayer.transicionPlaneBlue, 1, false, Animations.MovePixels(1.2f, 0, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, (140))), "1.1"), Animations.WaitAction(0.5f), logicPlane);
        }
        else if (tipoPlayer == "yellow_player")
        {
            numeroPlayer = 2;
            datoTouches = 3;
            TextMenuLayer.PlayMySound(mySoundPoolSelection, comeOnYellowSound, 0.3f, 0.3f);
            Animations.SequenceAnimationSprite(textLayer.transicionPlaneYellow, 1, false, Animations.MovePixels(1.2f, 0, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, (140))), "1.1"), Animations.WaitAction(0.5f), logicPlane);
        }
        else if (tipoPlayer == "red_player")
        {
            numeroPlayer = 3;
            datoTouches = 2;
            TextMenuLayer.PlayMySound(mySoundPoolSelection, comeOnRedSound, 0.3f, 0.3f);
            Animations.SequenceAnimationSprite(textLayer.transicionPlaneRed, 1, false, Animations.MovePixels(1.2f, 0, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, (140))), "1.1"), Animations.WaitAction(0.5f), logicPlane);
        }

        // Plays for every plane, on top of the cheer.
        TextMenuLayer.PlayMySound(mySoundPoolSelection, flyby, 0.3f, 0.3f);
        // Three seconds after the launch, longer than the 1.7 s of actions before logicPlane, the
        // music string is switched, the intro MediaPlayer is paused and the pool is released,
        // after which this scene's sample ids refer to a released pool.
        Task.Delay(3000).ContinueWith(_ =>
        {
            MainActivity.myMusicString = "playing_1";
            Constants.suenaBackgroundSeleccion.Pause();
            mySoundPoolSelection.Release();
        });
    }


    }

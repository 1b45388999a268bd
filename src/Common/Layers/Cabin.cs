/*
 * Runs the cockpit interlude of the player ship on Android with CocosSharp. The game loop calls
 * CheckReload and CheckSpecial. When bullets are exhausted or the level bar holds a charge, and
 * the device tilts past a threshold, ZoomCabin hides the ship's extras. It then slides a
 * per-colour cabin sprite into view and fades in reload and special buttons. Tapping a fully
 * opaque button refills bullets or spends the level charge, then calls ZoomCabinBack, which
 * reverses the animation and removes the cabin. ZoomCabinBack also restores the ship and resets
 * onceCabin so the cycle can run again.
 */
using Android.Content.Res;
using Android.Media;
using CocosSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using WingsSavior.Common.Layers;
using WingsSavior.Common.Layers.Player;
using WingsSavior.Menu;
using WingsSavior.Common.Layers;

namespace WingsSavior.Common.Layers
{
    /// <summary>
    /// A layer that owns the cabin sprite, its two touch buttons and the sounds, and drives them
    /// through the action helpers inherited from Animations.
    /// </summary>
    public class Cabin:Animations
    {
        /// <summary>
        /// Pool for this class's own cues; the ints below are the sample ids it returned and are
        /// only meaningful for this pool.
        /// </summary>
        public SoundPool mySoundPool;
        public AccelerometerTest moveMobile;
        public Player.Player player;
        public HudPlayerInfo playerInfo;
        public HudLevelBar levelBar;
        public HudEffects effects;
        public Bullets bullets;
        /// <summary>
        /// Per-episode latches: true from the first frame the reload or special condition holds
        /// until it stops holding, so the tilt baseline and the on-screen hint are set only once
        /// per episode.
        /// </summary>
        public bool startReload, startSpecial;
        public string playerCabin;
        public int starsCount,soundCabin,specialSound,enterCabin,exitCabin,enterSpecial;
        

        /// <summary>
        /// Both buttons start at opacity 0 and only react to touches at exactly 255, so their
        /// opacity doubles as their enabled state.
        /// </summary>
        public CCSprite buttonReload;
        public CCSprite buttonSpecial;

        /// <summary>
        /// Built anew on each ZoomCabin call; the tap handlers and ZoomCabinBack read these fields,
        /// so they must run only after a ZoomCabin.
        /// </summary>
        public CCSpriteSheet cabinSheet;
        public CCSprite cabin;
        public CCLayer layer;
        public string tipoPlayer = "";
        public bool isInPlanet;

        /// <summary>
        /// Set true when a cabin transition starts and cleared by delayed actions once it has
        /// played out, so it marks an animation in progress.
        /// </summary>
        public bool isShown;
        /// <summary>
        /// The accelerometer Y reading captured when a reload or special episode starts;
        /// CheckReload and CheckSpecial share it and compare later readings against it.
        /// </summary>
        public float valueMovement;

        /// <summary>
        /// Gate that lets only one cabin open at a time: cleared when ZoomCabin is triggered and
        /// set back inside ZoomCabinBack's final callback.
        /// </summary>
        public bool onceCabin=true;

        /// <summary>
        /// Wires the shared HUD objects, loads every sound and builds both buttons with their touch
        /// handlers. It ends by starting the accelerometer, so tilt readings are available to the
        /// Check methods from the first frame.
        /// </summary>
        public Cabin(string tipoPlayer, Player.Player player,HudPlayerInfo playerInfo,HudEffects effects, HudLevelBar hudBar,Bullets bullets, int starsCount,CCLayer layer, HudTexts hudTexts)
        {
            this.player = player;
            this.playerInfo = playerInfo;
            this.effects = effects;
            this.tipoPlayer = tipoPlayer;
            this.levelBar = hudBar;
            this.bullets = bullets;
            this.starsCount= starsCount;
            this.layer= layer;

            moveMobile = new AccelerometerTest();

            // Builds a SoundPool that allows up to 30 simultaneous streams; each Load call below
            // passes priority 2 and returns an id later passed to PlayMySound.
            mySoundPool = new SoundPool.Builder().SetMaxStreams(30).Build();
            enterCabin = mySoundPool.Load(Android.App.Application.Context,Resource.Raw.enter_cabin,2);
            exitCabin = mySoundPool.Load(Android.App.Application.Context, Resource.Raw.exit_cabin, 2);
            enterSpecial = mySoundPool.Load(Android.App.Application.Context, Resource.Raw.enter_special, 2);

            // The cabin ambience is chosen from the player object's type, while specialSound below
            // uses the constructor argument. Both switch expressions have no default arm, so any
            // string other than the three listed throws at construction.
            soundCabin = player.playerType.tipoPlayer switch
            {
                "blue_player" => mySoundPool.Load(Android.App.Application.Context, Resource.Raw.civil_blue_cabin, 2),
                "yellow_player" => mySoundPool.Load(Android.App.Application.Context, Resource.Raw.civil_yellow_cabin, 2),
                "red_player" => mySoundPool.Load(Android.App.Application.Context, Resource.Raw.civil_red_cabin, 2),
            };

            specialSound = tipoPlayer switch
            {
                "blue_player" => mySoundPool.Load(Android.App.Application.Context, Resource.Raw.blue_special, 2),
                "yellow_player" => mySoundPool.Load(Android.App.Application.Context, Resource.Raw.yellow_special, 2),
                "red_player" => mySoundPool.Load(Android.App.Application.Context, Resource.Raw.red_special, 2),
            };
            // The initial positions are overwritten by ChangeButtonLocation each time the cabin
            // opens; the sprite stays invisible until then.
            buttonReload = new CCSprite("Hud/LevelBar/button_special")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                ScaleX = MainActivity.ConvertScreenSize(1, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1, "height"),

                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 93),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 13),
                AnchorPoint = Constants.lright,
                Opacity = 0
            };
            buttonSpecial = new CCSprite("Hud/LevelBar/button_special")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                ScaleX = MainActivity.ConvertScreenSize(1, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1, "height"),
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 7),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 13),
                AnchorPoint = Constants.lLeft,
                Opacity = 0
            };


            CCEventListenerTouchOneByOne eventListenerReload = new CCEventListenerTouchOneByOne();
            eventListenerReload.IsSwallowTouches = false;
            // Non-swallowing listener: it returns false for touches outside the button or while
            // the button is not fully opaque, letting other listeners still see those touches.
            eventListenerReload.OnTouchBegan = (touch, touchEvent) =>
            {
                var target = (CCSprite) touchEvent.CurrentTarget;
                CCPoint locationInNode = target.Layer.ScreenToWorldspace(touch.LocationOnScreen);
                CCSize s = target.ContentSize;

                // Opacity 150 is the dimmed state set by ChangeButtonOpacity, so a visible but
                // dimmed button ignores taps.
                if (!target.BoundingBoxTransformedToWorld.ContainsPoint(locationInNode)||buttonReload.Opacity!=255)
                    return false;

                // Refill count depends on the ship colour: red gets 10, yellow 7 and blue 4; an
                // unmatched type leaves numberBullets unchanged before RechargeBullets runs.
                switch (tipoPlayer)
                {
                    case "red_player":
                        playerInfo.numberBullets = 10;
                        break; 
                    case "yellow_player":
                        playerInfo.numberBullets = 7;
                        break;
                    case "blue_player":
                        playerInfo.numberBullets = 4;
                        break;
                }

                playerInfo.RechargeBullets();

                // Wrapped in a CCCallFunc so the close-down runs as an action on the cabin sprite
                // rather than inside the touch callback. It also hides both buttons and puts the
                // reload text back at centre-screen with zero scale and rotation, ready for its
                // next ShowReload.
                CCCallFunc hideAction = new CCCallFunc(() =>
                {
                    ZoomCabinBack(cabinSheet, cabin, bullets);

                    buttonReload.Opacity = 0;
                    buttonSpecial.Opacity = 0;

                    effects.reloadText.Opacity = 0;
                    effects.reloadText.PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50);
                    effects.reloadText.PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 49);
                    effects.reloadText.Rotation = 0;
                    effects.reloadText.Scale = 0;
                });

                // Queues the close-down on the cabin sprite; ZoomCabinBack then plays the exit
                // sound and starts its own delayed sequence.
                SequenceAnimationSprite(cabin, 1, false, hideAction);

                // The delayed reload sound is skipped entirely when the HUD has no sound pool.
                if (playerInfo.mySoundPool != null)
                {
                    CCCallFunc action2 = new CCCallFunc(() =>
                    {
                        TextMenuLayer.PlayMySound(playerInfo.mySoundPool, playerInfo.reloadSound, 0.1f, 0.1f);
                    });
                    // Runs on buttonReload only as a timer host: after a 0.7 WaitAction the reload
                    // sound plays, even though the button itself is being hidden.
                    SequenceAnimationSprite(buttonReload, 1, false, WaitAction(0.7f), action2);
                }

                return true;
            };

            buttonReload.AddEventListener(eventListenerReload);

            CCEventListenerTouchOneByOne eventListenerSpecial = new CCEventListenerTouchOneByOne();
            eventListenerSpecial.IsSwallowTouches = false;
            // Same hit and opacity test as the reload button; a special tap spends the level
            // charge through UseLevel instead of refilling bullets.
            eventListenerSpecial.OnTouchBegan = (touch, touchEvent) =>
            {
                var target = (CCSprite)touchEvent.CurrentTarget;
                CCPoint locationInNode = target.Layer.ScreenToWorldspace(touch.LocationOnScreen);
                CCSize s = target.ContentSize;

                if (!target.BoundingBoxTransformedToWorld.ContainsPoint(locationInNode) || buttonSpecial.Opacity != 255)
                    return false;

                hudBar.UseLevel(player, buttonSpecial,bullets);

                // Red ships play the special cue at 0.3, the other colours at 100.3, through the
                // same PlayMySound helper.
                if (player.playerType.tipoPlayer == "red_player")
                {
                    TextMenuLayer.PlayMySound(mySoundPool, specialSound,0.3f,0.3f);
                }
                else
                {
                    TextMenuLayer.PlayMySound(mySoundPool, specialSound, 100.3f, 100.3f);
                }

                // Each special use lowers the efficiency counter by one; UpdateEfficiency receives
                // the field by reference and may change it further.
                hudTexts.efficiency--;
                hudTexts.UpdateEfficiency(ref hudTexts.efficiency);

                // Besides closing the cabin, it parks the right-hand special text at x = -125 and
                // 65% of screen height with 0.7 scaling, ready for its next appearance.
                CCCallFunc hideActionSpecial = new CCCallFunc(() =>
                {
                    ZoomCabinBack(cabinSheet, cabin, bullets);

                    buttonSpecial.Opacity = 0;
                    buttonReload.Opacity = 0;
                    effects.specialTextRight.PositionX = -125;
                    effects.specialTextRight.PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 65);
                    effects.specialTextRight.ScaleX = MainActivity.ConvertScreenSize(0.7f, "width");
                    effects.specialTextRight.ScaleY = MainActivity.ConvertScreenSize(0.7f, "height");

                });

                SequenceAnimationSprite(cabin, 1, false, hideActionSpecial);

                CCCallFunc action2 = new CCCallFunc(() =>
                {
                    TextMenuLayer.PlayMySound(mySoundPool, enterSpecial,1.1f,1.1f);
                });
                // buttonReload again serves as the timer host, for the enter-special cue after the
                // 0.7 WaitAction.
                SequenceAnimationSprite(buttonReload, 1, false, WaitAction(0.7f), action2);

                return true;
            };

            buttonSpecial.AddEventListener(eventListenerSpecial);

            // Started last so the accelerometer begins delivering readings only once the buttons
            // and handlers exist.
            moveMobile.StartAccelerometer();
        }

        /// <summary>
        /// Reverses the cabin opening and hands control back to the ship. The arguments shadow the
        /// fields of the same names, and every caller in this class passes those fields. It needs a
        /// cabin built by ZoomCabin whose sheet has at least three frames.
        /// </summary>
        public void ZoomCabinBack(CCSpriteSheet cabinSheet,CCSprite cabin,Bullets bullets)
        {
            isShown = true;

            TextMenuLayer.PlayMySound(mySoundPool, exitCabin, 0.5f, 0.5f);

            // Everything ship-related is deferred into this callback, which the cabin runs first
            // in its sequence below; the cabin's fade-out follows after a 0.3 WaitAction.
            CCCallFunc reloadAction = new CCCallFunc(() =>
            {
                // Frames 2, 1, 0 replay the first three opening frames backwards; a sheet with
                // fewer than three frames throws here.
                List<CCSpriteFrame> reverseFrames = new List<CCSpriteFrame>();
                reverseFrames.Add(cabinSheet.Frames[2]);
                reverseFrames.Add(cabinSheet.Frames[1]);
                reverseFrames.Add(cabinSheet.Frames[0]);

                CCAnimate animation = new CCAnimate(new CCAnimation(reverseFrames, 0.1f));

               cabin.RunAction(animation);
               
               // The main ship sprite, made transparent and pushed down by ZoomCabin, fades back
               // to 255 and moves to x 360, y 0 after a 0.2 WaitAction.
               SequenceAnimationSprite(player.playerMovement.listNormal[0][0].Sprite,1,false,WaitAction(0.2f),OpacityTo(1,255, "1.1"));

               SequenceAnimationSprite(player.playerMovement.listNormal[0][0].Sprite,
                    1,
                    false,
                    WaitAction(0.2f),
                    MoveTo(0.7f, 360, System.Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 0)), "1.1")
               );

                // Restores the HUD indicators, drops the cabin sprite from the layer and
                // re-enables touch, firing and the extras. Setting onceCabin here is what allows
                // the next reload or special episode to open a cabin.
                CCCallFunc callFuncAction = new CCCallFunc(() =>
                {
                    player.playerCommon.mano.Opacity = 255;
                    player.playerCommon.indicatorExteriorSprite.Opacity = 255;
                    player.playerCommon.indicatorInteriorSprite.Opacity = 255;
                    // Removing the sprite means ZoomCabin must build a fresh one next time; the
                    // cabin field still refers to the removed sprite until then.
                    cabin.RemoveFromParent();
                    onceCabin = true;
                    player.continueGame = true;
                    player.detieneToque = false;
                    player.canFire = true;
                    player.playerCharacteristics.ShowPlayerElements(bullets,player.playerCharacteristics.listElements);
                    ShowPlayerElements();
                });

                CCCallFunc hideAction = new CCCallFunc(() =>
                {
                    isShown = false;
                });

                // Ordering on the ship sprite: WaitAction(1), restore callback, WaitAction(1),
                // then isShown is cleared, so isShown stays true until after the ship is back.
                SequenceAnimationSprite(player.playerMovement.listNormal[0][0].Sprite, 1, false, WaitAction(1), callFuncAction, WaitAction(1), hideAction);
            });

            SequenceAnimationSprite(cabin,
                1,
                false,
                reloadAction,
                WaitAction(0.3f),
                OpacityTo(0.1f, 0, "1.1")
                );
        }

        /// <summary>
        /// Opens the cabin. It plays the ambience and entry cues, hides the HUD indicators and
        /// loads the colour's cabin sheet into a new sprite placed just below the bottom edge. It
        /// then slides the ship out of view, zooms and animates the cabin, and fades the buttons in
        /// to the opacities ChangeButtonOpacity picks. Callers hide the ship's extras and clear
        /// onceCabin before calling it.
        /// </summary>
        private void ZoomCabin()
        {
            TextMenuLayer.PlayMySound(mySoundPool, soundCabin,0.1f,0.1f);

            TextMenuLayer.PlayMySound(mySoundPool, enterCabin, 1f, 1f);

            // isShown is cleared by the hideAction below after WaitAction(3), independently of
            // when ZoomCabinBack later runs.
            isShown = true;
            player.playerCommon.mano.Opacity = 0;
            player.playerCommon.indicatorExteriorSprite.Opacity=0;
            player.playerCommon.indicatorInteriorSprite.Opacity=0;

            // Maps the type string to the asset folder name; the same name also selects the button
            // layout in ChangeButtonLocation.
            switch (tipoPlayer)
            {
                case "red_player":
                    playerCabin = "RedPlayer";
                    break;
                case "yellow_player":
                    playerCabin = "YellowPlayer";
                    break;
                case "blue_player":
                    playerCabin = "BluePlayer";
                    break;
            }
            // Loads the plist from Player/RedPlayer, Player/YellowPlayer or Player/BluePlayer; the
            // frames it contains drive both the opening animation and the reverse in
            // ZoomCabinBack.
            cabinSheet = new CCSpriteSheet("Player/" + playerCabin + "/cabin.plist");
            cabin = new CCSprite();
            cabin.ScaleX = MainActivity.ConvertScreenSize(1, "width");
            cabin.ScaleY = MainActivity.ConvertScreenSize(1.2f, "height");
            cabin.PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50);
            // Negative Y at 4.57% of screen height with a middle-bottom anchor puts the cabin's
            // base slightly below the screen edge, so the zoom below grows it upward.
            cabin.PositionY = -MainActivity.GiveMePercentage(MainActivity.screenTop, 4.57f);
            cabin.Opacity = 0;
            cabin.AnchorPoint = CCPoint.AnchorMiddleBottom;
            cabin.BlendFunc = CCBlendFunc.NonPremultiplied;
            cabin.SpriteFrame = cabinSheet.Frames[0];
            // Z order 1 keeps the cabin below the buttons, which AddedToScene adds at 3.
            AddChild(cabin, 1);

            // Both start at 0, so if ChangeButtonOpacity matches none of its cases the buttons
            // stay invisible and untappable.
            byte opacitySpecial = 0;
            byte opacityReload = 0;
            ChangeButtonLocation(playerCabin);
            ChangeButtonOpacity(ref opacitySpecial,ref opacityReload);

            // Plays every frame of the sheet forward; it is queued after the cabin's fade-in so
            // the animation starts once the cabin is visible.
            CCCallFunc action_ = new CCCallFunc(() =>
            {
                CCAnimate animation = new CCAnimate(new CCAnimation(cabinSheet.Frames, 0.1f));
                cabin.RunAction(animation);
            });

            CCCallFunc hideAction = new CCCallFunc(() =>
            {
                isShown = false;
            });

            SequenceAnimationSprite(cabin, 1, false, WaitAction(3), hideAction);
            

            // Only the first normal sprite stays visible, so it alone is moved and faded below;
            // ZoomCabinBack restores just that sprite.
            player.playerMovement.listNormal[0][0].Sprite.Opacity = 255;
            player.playerMovement.listNormal[0][1].Sprite.Opacity = 0;
            player.playerMovement.listNormal[0][2].Sprite.Opacity = 0;

            // Blocks ship touch handling while the cabin is open; ZoomCabinBack's final callback
            // clears it.
            player.detieneToque = true;
            
            // Moves the whole player layer to y at 25% of screen height, while the main sprite
            // inside it is moved separately by the next action.
            SequenceAnimationLayer(player, 1, false, MoveTo(0.2f,0,System.Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop,25)), "1.1"));
            // After a 0.2 WaitAction the main sprite is shifted left by 7% of screen width and
            // down by 124% of screen height, taking it off screen.
            SequenceAnimationSprite(player.playerMovement.listNormal[0][0].Sprite, 1, false,
                WaitAction(0.2f),
                MovePixels(
                    0.3f, 
                    -System.Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 7)), 
                    -System.Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 124)), 
                    "1.1"));
            SequenceAnimationSprite(player.playerMovement.listNormal[0][0].Sprite, 1, false, WaitAction(0.2f), OpacityTo(0.3f, 0, "1.1"));

            
            // Cabin order: WaitAction(0.5), fade to 255, then the forward frame animation.
            SequenceAnimationSprite(cabin, 
                       1, 
                       false, 
                       WaitAction(0.5f),
                       OpacityTo(0.3f, 255, "1.1"),
                       action_);
           
            // The zoom to 1.65 times is queued as a separate sequence, so it overlaps the fade-in
            // rather than following it.
            SequenceAnimationSprite(cabin, 1, false, WaitAction(0.2f), ZoomBy(0.5f, 1.65f, 1.65f, "1.1"));
            // The buttons fade in only after WaitAction(1) and only to the opacities computed
            // above; a button that ends at 150 is visible but its handler rejects taps.
            SequenceAnimationSprite(buttonReload, 1, false, WaitAction(1f), OpacityTo(0.3f, opacityReload, "1.1"));
            SequenceAnimationSprite(buttonSpecial, 1, false, WaitAction(1f), OpacityTo(0.3f, opacitySpecial, "1.1"));
        }

        /// <summary>
        /// Lays out the two buttons to fit each cabin graphic. The yellow and red layouts also
        /// shrink them to 0.9 scale, while the blue layout keeps the scale set at construction. An
        /// unmatched name leaves the previous layout in place.
        /// </summary>
        private void ChangeButtonLocation(string playerCabin)
        {
            switch (playerCabin)
            {
                case "BluePlayer":
                    buttonReload.PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 23);
                    buttonReload.PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 2);
                    buttonSpecial.PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 74);
                    buttonSpecial.PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 2);
                    break;
                case "YellowPlayer":
                    buttonReload.PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 45);
                    buttonReload.PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 12);
                    buttonReload.ScaleX = MainActivity.ConvertScreenSize(0.9f,"width");
                    buttonReload.ScaleY = MainActivity.ConvertScreenSize(0.9f, "height");

                    buttonSpecial.PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 12);
                    buttonSpecial.PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 1);
                    buttonSpecial.ScaleX = MainActivity.ConvertScreenSize(0.9f, "width");
                    buttonSpecial.ScaleY = MainActivity.ConvertScreenSize(0.9f, "height");
                    break;
                case "RedPlayer":
                    buttonReload.PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 65);
                    buttonReload.PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 10);
                    buttonReload.ScaleX = MainActivity.ConvertScreenSize(0.9f, "width");
                    buttonReload.ScaleY = MainActivity.ConvertScreenSize(0.9f, "height");

                    buttonSpecial.PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 74);
                    buttonSpecial.PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 13);
                    buttonSpecial.ScaleX = MainActivity.ConvertScreenSize(0.9f, "width");
                    buttonSpecial.ScaleY = MainActivity.ConvertScreenSize(0.9f, "height");
                    break;
            }
        }

        /// <summary>
        /// Picks which button is usable, where 255 means tappable and 150 means shown dimmed. With
        /// no bullets and no charge, reload is 255 and special 150. With a charge and bullets,
        /// special is 255 and reload 150. With a charge and no bullets, both are 255. Any other
        /// mix, such as bullets left with a zero or negative counterBar, leaves both at their input
        /// values.
        /// </summary>
        private void ChangeButtonOpacity(ref byte opacitySpecial,ref byte opacityReload)
        {
            // Example: numberBullets 0 and counterBar 2 fail this test and the next, and match the
            // third, so both buttons become tappable.
            if (playerInfo.numberBullets <= 0 && levelBar.counterBar == 0)
            {
                opacitySpecial = 150;
                opacityReload = 255;
            }
            else if (levelBar.counterBar > 0 && playerInfo.numberBullets > 0)
            {
                opacitySpecial = 255;
                opacityReload = 150;
            }
            else if (levelBar.counterBar > 0 && playerInfo.numberBullets <= 0)
            {
                opacitySpecial = 255;
                opacityReload = 255;
            }
        }

        /// <summary>
        /// Called repeatedly while a level charge is available. The first call of an episode
        /// records the current tilt and shows the special hint. Any later reading that differs from
        /// that baseline by more than 0.1 opens the cabin. For example, with a baseline of 0.30, a
        /// reading of 0.45 triggers it and 0.38 does not.
        /// </summary>
        public void CheckSpecial(Bullets bullets)
        {
            // While a cabin is open onceCabin is false, so control falls to the else branch and
            // clears the latch; after the cabin closes, a new baseline is therefore captured.
            if (levelBar.counterBar > 0 && onceCabin)
            {
                if (!startSpecial)
                {
                    valueMovement = moveMobile.dataY;
                    startSpecial = true;
                    effects.ShowSpecialAction();
                }
                // The two comparisons together test the absolute difference against 0.1, so
                // tilting either way counts.
                if(moveMobile.dataY - valueMovement > 0.1f|| valueMovement - moveMobile.dataY > 0.1f)
                {
                    // Redundant with the outer test today, but it keeps the open sequence from
                    // running twice within the same call should the outer condition change.
                    if (onceCabin)
                    {
                        // The ship's extras are hidden before ZoomCabin so they are out of view
                        // while the ship slides away; ShowPlayerElements restores them in
                        // ZoomCabinBack.
                        HidePlayerElements();
                        player.playerCharacteristics.HidePlayerElements(bullets, player.playerCharacteristics.listElements);
                        onceCabin = false;
                        ZoomCabin();
                    }
                }
            }
            else
            {
                // Clearing the latch is what allows the baseline and hint to be set again on the
                // next episode.
                if (startSpecial)
                {
                    startSpecial = false;
                }
            }
        }

        /// <summary>
        /// Same tilt-trigger scheme as CheckSpecial, entered when bullets run out. It also shares
        /// valueMovement, so whichever check starts its episode last sets the baseline both compare
        /// against.
        /// </summary>
        public void CheckReload(Bullets bullets)
        {
            if (playerInfo.numberBullets <= 0 && onceCabin)
            {
                // Firing stays off from here until ZoomCabinBack's final callback sets canFire
                // back to true, including while the cabin is open.
                player.canFire = false;
                if (!startReload)
                {
                    valueMovement = moveMobile.dataY;
                    startReload = true;
                    effects.ShowReload();
                    bullets.WhiteEffect();
                    // The reload voice, white bullet effect and reload hint fire once per episode,
                    // guarded by startReload.
                    TextMenuLayer.PlayMySound(playerInfo.mySoundPool, playerInfo.reloadVoice,50f,50f);
                }
                if (moveMobile.dataY - valueMovement > 0.1f || valueMovement - moveMobile.dataY > 0.1f)
                {
                    if (onceCabin)
                    {
                        HidePlayerElements();
                        player.playerCharacteristics.HidePlayerElements(bullets, player.playerCharacteristics.listElements);
                        onceCabin = false;
                        ZoomCabin();
                    }
                }
            }
            else
            {
                if (startReload)
                {
                    startReload = false;
                }
            }
        }

        /// <summary>
        /// Restores the ship's extras according to colour and the number of rank stars. For 1, 2 or
        /// 3 stars it progressively shows more parts; any other count shows only the main shadow
        /// and, for red, repositions the turbine and resets the armour scales.
        /// </summary>
        public void ShowPlayerElements()
        {
            player.playerCommon.isHiddenStars = false;
            player.waitBullets = false;
            switch (player.playerType.tipoPlayer)
            {
                case "blue_player":
                    player.playerMovement.listSombras[0][0].Sprite.Opacity = 100;

                    // Blue shows one support and missile pair per star, so 2 stars shows pairs 1
                    // and 2.
                    if (player.playerCommon.rankStars.Count() == 1)
                    {
                        player.playerCharacteristics.soporte1.Opacity = 255;
                        player.playerCharacteristics.misil1.Opacity = 255;

                    }
                    else if (player.playerCommon.rankStars.Count() == 2)
                    {
                        player.playerCharacteristics.soporte1.Opacity = 255;
                        player.playerCharacteristics.misil1.Opacity = 255;
                        player.playerCharacteristics.soporte2.Opacity = 255;
                        player.playerCharacteristics.misil2.Opacity = 255;
                    }
                    else if (player.playerCommon.rankStars.Count() == 3)
                    {
                        player.playerCharacteristics.soporte1.Opacity = 255;
                        player.playerCharacteristics.misil1.Opacity = 255;
                        player.playerCharacteristics.soporte2.Opacity = 255;
                        player.playerCharacteristics.misil2.Opacity = 255;
                        player.playerCharacteristics.soporte3.Opacity = 255;
                        player.playerCharacteristics.misil3.Opacity = 255;
                    }
                    break;
                case "yellow_player":
                    player.playerMovement.listSombras[0][0].Sprite.Opacity = 100;

                    if (player.playerCommon.rankStars.Count() == 1)
                    {
                        player.playerMovement.listNormal[1][0].Sprite.Opacity = 255;
                    }
                    else if (player.playerCommon.rankStars.Count() == 2)
                    {
                        player.playerMovement.listNormal[1][0].Sprite.Opacity = 255;
                        player.playerMovement.listNormal[2][0].Sprite.Opacity = 255;
                    }
                    else if (player.playerCommon.rankStars.Count() == 3)
                    {
                        player.playerMovement.listNormal[1][0].Sprite.Opacity = 255;
                        player.playerMovement.listNormal[2][0].Sprite.Opacity = 255;
                        player.playerMovement.listNormal[3][0].Sprite.Opacity = 255;
                    }

                    // Yellow shows one shadow per star, except that 3 stars reveals shadows 1 to
                    // 4, one more than the three extra normal sprites.
                    if (player.playerCommon.rankStars.Count() == 1)
                    {
                        player.playerMovement.listSombras[1][0].Sprite.Opacity = 100;
                    }
                    else if (player.playerCommon.rankStars.Count() == 2)
                    {
                        player.playerMovement.listSombras[1][0].Sprite.Opacity = 100;
                        player.playerMovement.listSombras[2][0].Sprite.Opacity = 100;
                    }
                    else if (player.playerCommon.rankStars.Count() == 3)
                    {
                        player.playerMovement.listSombras[1][0].Sprite.Opacity = 100;
                        player.playerMovement.listSombras[2][0].Sprite.Opacity = 100;
                        player.playerMovement.listSombras[3][0].Sprite.Opacity = 100;
                        player.playerMovement.listSombras[4][0].Sprite.Opacity = 100;
                    }

                    break;
                case "red_player":
                    player.playerMovement.listSombras[0][0].Sprite.Opacity = 100;

                    // The turbine is placed relative to the main sprite, offset 0.2% of width
                    // right and 1% of height up; this undoes HidePlayerElements pushing it 1000
                    // units down.
                    player.playerCharacteristics.turbina.PositionX = player.playerMovement.listNormal[0][0].Sprite.PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 0.2f);
                    player.playerCharacteristics.turbina.PositionY = player.playerMovement.listNormal[0][0].Sprite.PositionY + MainActivity.GiveMePercentage(MainActivity.screenTop, 1);

                    if (player.playerCommon.rankStars.Count() == 1)
                    {
                        player.playerCharacteristics.redArmour.Opacity = 255;
                    }
                    else if (player.playerCommon.rankStars.Count() == 2)
                    {
                        player.playerCharacteristics.redArmour.Opacity = 255;
                        player.playerCharacteristics.orangeArmour.Opacity = 255;
                    }
                    else if (player.playerCommon.rankStars.Count() == 3)
                    {
                        player.playerCharacteristics.redArmour.Opacity = 255;
                        player.playerCharacteristics.orangeArmour.Opacity = 255;
                        player.playerCharacteristics.blueArmour.Opacity = 255;
                    }
                    // Scales are set on every call regardless of star count, so later changes to
                    // armour scale do not survive a cabin visit.
                    player.playerCharacteristics.redArmour.Scale = 1;
                    player.playerCharacteristics.orangeArmour.Scale = 1.5f;
                    player.playerCharacteristics.blueArmour.Scale = 1.3f;
                    break;
            }

        }

        /// <summary>
        /// Hides every extra for the ship's colour regardless of star count, so ShowPlayerElements
        /// can later reveal just the ones the rank allows. It also marks stars hidden, holds
        /// bullets and hides the tilt hint.
        /// </summary>
        public void HidePlayerElements()
        {
            player.playerCommon.isHiddenStars = true;
            player.waitBullets = true;
            effects.mobile.Opacity = 0;

            switch (player.playerType.tipoPlayer)
            {
                case "blue_player":
                    player.playerMovement.listSombras[0][0].Sprite.Opacity = 0;

                    player.playerCharacteristics.soporte1.Opacity = 0;
                    player.playerCharacteristics.soporte2.Opacity = 0;
                    player.playerCharacteristics.soporte3.Opacity = 0;
                    player.playerCharacteristics.misil1.Opacity = 0;
                    player.playerCharacteristics.misil2.Opacity = 0;
                    player.playerCharacteristics.misil3.Opacity = 0;
                    break;
                case "yellow_player":
                    bullets.protection1.Opacity = 0;
                    bullets.protection2.Opacity = 0;
                    bullets.protection3.Opacity = 0;

                    // Enumerable.Range(1, 3) yields 1, 2 and 3, matching the three extra normal
                    // sprites; the shadow loop below covers indices 1 to 4.
                    foreach (var i in Enumerable.Range(1, 3))
                    {
                        player.playerMovement.listNormal[i][0].Sprite.Opacity = 0;
                    }

                    player.playerMovement.listSombras[0][0].Sprite.Opacity = 0;
                    foreach (var i in Enumerable.Range(1, 4))
                    {
                        player.playerMovement.listSombras[i][0].Sprite.Opacity = 0;
                    }
                    break;
                case "red_player":
                    player.playerCharacteristics.redArmour.Opacity = 0;
                    player.playerCharacteristics.orangeArmour.Opacity = 0;
                    player.playerCharacteristics.blueArmour.Opacity = 0;

                    player.playerMovement.listSombras[0][0].Sprite.Opacity = 0;
                    // The turbine is moved 1000 units below the bullets' player sprite rather than
                    // faded out.
                    player.playerCharacteristics.turbina.PositionY = bullets.playerSprite.PositionY - 1000;
                    break;
            }
        }

        /// <summary>
        /// The buttons join the layer only when it enters a scene, at Z order 3 so they draw above
        /// the cabin at 1.
        /// </summary>
        protected override void AddedToScene()
        {
            base.AddedToScene();
            AddChild(buttonReload, 3);
            AddChild(buttonSpecial, 3);
        }
    }
}

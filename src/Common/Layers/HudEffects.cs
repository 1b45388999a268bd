/*
 * Draws and times the in-game HUD effects: explosions with score popups, a combo hit counter,
 * praise banners, the reload prompt, an animated phone hint and the per-colour special-move
 * cut-in. The constructor loads six sounds into one SoundPool and builds its sprites mostly
 * transparent, zero-scaled or at negative coordinates; AddedToScene attaches them by z-order, so
 * effects show only after the layer joins a scene. Gameplay code calls the public Show, Combo and
 * Efecto methods, and LogicaCombo with elapsed time, which after 4 s picks a praise banner from
 * numeroCombo through ShowGoodText and resets the count. The three stream fields let each new
 * praise sound pause the other two.
 */
using System;
using System.Collections.Generic;
using CocosSharp;
using WingsSavior.Common;
using WingsSavior.Common.Layers;
using WingsSavior.Common.Layers.Player;
using WingsSavior.Menu;
using Android.Media;
using Android.App;

namespace WingsSavior.Common.Layers
{
    public class HudEffects : Animations
    {
        /// <summary>
        /// Digit sprites of the floating score built by ExplosionAndScore through
        /// AddSpriteNumberOrLetters from the base class.
        /// </summary>
        List<CCSprite> listaExplosion = new List<CCSprite>();

        public SoundPool mySoundPool;
        /// <summary>
        /// Sample IDs returned by SoundPool.Load; they name loaded sounds, not playing streams.
        /// </summary>
        public int explosionSimple, action, good, super, awesome, coinGet;
        /// <summary>
        /// Stream IDs from the last play of each praise sound, kept so ShowGoodText can pause
        /// whichever other praise sound may still be playing.
        /// </summary>
        public int goodStream, superStream, awesomeStream;

        CCSpriteSheet spriteSheetExplosion;
        
        public CCSprite blackBackground;
        public CCSprite marcoPlayerSpecial;
        public CCSprite nameSpecial;
        public CCSprite textoHit;
        public CCSprite textoGood;
        public CCSprite reloadText;
        public CCSprite specialTextRight;
        public CCSprite frontTouch;
        public CCSprite mobile;
        public List<CCSprite> listaHit = new List<CCSprite>();

        public bool isCombo;
        /// <summary>
        /// Hit count read by LogicaCombo; this class only ever resets it to 0.
        /// </summary>
        public int numeroCombo;
        /// <summary>
        /// Seconds added up by LogicaCombo since its last reset; the combo window closes once this
        /// passes 4.
        /// </summary>
        public float tiempoCombo = 0;
        /// <summary>
        /// Overlay that EfectoSpecial pulses for the yellow player's special.
        /// </summary>
        public CCSprite blurToque;

        /// <summary>
        /// tipoPlayer picks the special-move frame and name art; only "red_player", "yellow_player"
        /// and "blue_player" set paths, and only yellow shifts the name upward.
        /// </summary>
        public HudEffects(string tipoPlayer)
        {
            // SoundPool.Load returns an ID at once and decodes asynchronously, so a sound played
            // right after construction may not be ready yet.
            mySoundPool = new SoundPool.Builder().SetMaxStreams(30).Build();
            explosionSimple = mySoundPool.Load(Application.Context, Resource.Raw.explosionSimple, 2);
            action = mySoundPool.Load(Application.Context, Resource.Raw.actionSound, 2);
            good = mySoundPool.Load(Application.Context, Resource.Raw.good, 2);
            super = mySoundPool.Load(Application.Context, Resource.Raw.super, 2);
            awesome = mySoundPool.Load(Application.Context, Resource.Raw.awesome, 2);
            coinGet = mySoundPool.Load(Application.Context, Resource.Raw.coinGet, 2);

            // Hidden by opacity 0; ShowReload restores opacity and scale on each call.
            reloadText = new CCSprite("Player/reload" + MainActivity.language + ".webp")
            {
                ScaleX = MainActivity.ConvertScreenSize(2.5f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(2.5f, "height"),
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 56f),
                Opacity = 0,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };

            // Starts at x = -125, left of the screen origin, and is flown in by ShowSpecialAction.
            specialTextRight = new CCSprite("Player/special_right" + MainActivity.language + ".webp")
            {
                ScaleX = MainActivity.ConvertScreenSize(0.5f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.5f, "height"),
                PositionX = -125,
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 65f),
                Opacity = 255,
                AnchorPoint = CCPoint.AnchorMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };

            blurToque = new CCSprite("Player/blur_toque")
            {
                AnchorPoint = Constants.lLeft,
                PositionX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 139f),
                PositionY = -MainActivity.GiveMePercentage(MainActivity.screenTop, 11f),
                ScaleX = MainActivity.ConvertScreenSize(6.6f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(6.3f, "height"),
                Opacity = 255,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };

            frontTouch = new CCSprite("Player/front_touch")
            {
                AnchorPoint = Constants.lLeft,
                PositionX = 0,
                PositionY = 0,
                ScaleX = MainActivity.ConvertScreenSize(1f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1f, "height"),
                Opacity = 0,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };

            spriteSheetExplosion = new CCSpriteSheet("Hud/explosion.plist");
            // Scale 0 hides the HIT label until ComboHit zooms it to 1.8.
            textoHit = new CCSprite("Hud/hit_image" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                Scale = 0,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 90f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 62f),
                AnchorPoint = Constants.mMiddle
            };
            // Placeholder at x = -580; ShowGoodText removes it and builds a fresh sprite from the
            // requested path every time.
            textoGood = new CCSprite("Hud/good" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                ScaleX = MainActivity.ConvertScreenSize(2f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(2f, "height"),
                PositionX = -580,
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 58f),
                AnchorPoint = Constants.mRight
            };
            // Dimming layer held at opacity 0 until EfectoSpecial fades it to 180 for about a
            // second.
            blackBackground = new CCSprite("Player/black_special")
            {
                AnchorPoint = Constants.mBottom,
                PositionX = 0,
                PositionY = 0,
                ScaleX = MainActivity.ConvertScreenSize(6.5f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(4f, "height"),
                Opacity = 0,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };

            //Player especiales
            string recuadro = "";
            string textName = "";
            // Only the yellow name gets this offset, 14 percent of screenTop above the shared 55
            // percent line.
            float correctionLyellow = 0;
            if (tipoPlayer == "red_player")
            {
                recuadro = "Player/RedPlayer/recuadro_red_special.webp";
                textName = "Player/RedPlayer/special_name" + MainActivity.language + ".webp";
            }
            else if (tipoPlayer == "yellow_player")
            {
                recuadro = "Player/YellowPlayer/recuadro_yellow_special.webp";
                textName = "Player/YellowPlayer/special_name" + MainActivity.language + ".webp";
                correctionLyellow = MainActivity.GiveMePercentage(MainActivity.screenTop, 14f);
            }
            else if (tipoPlayer == "blue_player")
            {
                recuadro = "Player/BluePlayer/recuadro_blue_special.webp";
                textName = "Player/BluePlayer/special_name" + MainActivity.language + ".webp";
            }

            // Parked at x = -70; EfectoSpecial slides it to a colour-specific spot and back.
            marcoPlayerSpecial = new CCSprite(recuadro)
            {
                AnchorPoint = Constants.lright,
                PositionX = -70,
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 55f),
                ScaleX = MainActivity.ConvertScreenSize(0.18f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.18f, "height"),
                Opacity = 255,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };
            // ScaleX 0 collapses the name to nothing; EfectoSpecial widens it to scaleW and
            // collapses it again.
            nameSpecial = new CCSprite(textName)
            {
                AnchorPoint = Constants.lLeft,
                PositionX = 0,
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 55f) + correctionLyellow,
                ScaleX = 0f,
                ScaleY = MainActivity.ConvertScreenSize(0.17f, "height"),
                Opacity = 255,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };

            var spriteSheetMobile = new CCSpriteSheet("Hud/Effects/mobile.plist");
            // Starts on the sheet's first frame at opacity 0; the looping animation below runs
            // from construction, so showing the phone needs only opacity 255.
            mobile = new CCSprite()
            {
                ScaleX = MainActivity.ConvertScreenSize(1f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1f, "height"),
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 53f),
                AnchorPoint = CCPoint.AnchorMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                SpriteFrame = spriteSheetMobile.Frames[0],
                Opacity = 0
            };

            CCFiniteTimeAction animateMobile;
            // Each frame lasts 0.2 s and CCRepeatForever restarts the cycle, so a sheet of 5
            // frames would loop every 1.0 s.
            var listaCCFrameMobile = new CCAnimation(spriteSheetMobile.Frames, 0.2f);
            animateMobile = new CCRepeatForever(new CCAnimate(listaCCFrameMobile));

            mobile.RunActions(animateMobile);
        }

        /// <summary>
        /// Z-orders: dimming background and praise banner at 0, HIT label at 1, special frame and
        /// name at 12, and the phone, reload text, special label and both touch overlays at 13,
        /// above the dimmed background.
        /// </summary>
        protected override void AddedToScene()
        {
            base.AddedToScene();
            AddChild(textoHit, 1);
            AddChild(blackBackground, 0);
            AddChild(nameSpecial, 12);
            AddChild(marcoPlayerSpecial, 12);
            AddChild(textoGood, 0);
            AddChild(mobile, 13);
            AddChild(reloadText, 13);
            AddChild(specialTextRight, 13);
            AddChild(blurToque, 13);
            AddChild(frontTouch, 13);
        }

        /// <summary>
        /// Three sequences run in parallel on the special label with matching timing: after 0.1 s
        /// it moves, zooms to 2.3 and spins 360° in 0.3 s, holds 0.3 s, then moves to 18/81
        /// percent, shrinks to 0.7 and spins -360° in 0.3 s, ending about 1.0 s later with its
        /// starting rotation.
        /// </summary>
        public void ShowSpecialAction()
        {
            Animations.SequenceAnimationSprite(specialTextRight, 1, false,
                                                                 Animations.WaitAction(0.1f), Animations.MoveTo(0.3f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 40f)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 80f)), "1.2"),
                                                                 Animations.WaitAction(0.3f), Animations.MoveTo(0.3f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 18f)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 81f)), "1.2"));
            Animations.SequenceAnimationSprite(specialTextRight, 1, false,
                                                                 Animations.WaitAction(0.1f), Animations.ZoomTo(0.3f, MainActivity.ConvertScreenSize(2.3f, "width"), MainActivity.ConvertScreenSize(2.3f, "height"), "1.2"),
                                                                 Animations.WaitAction(0.3f), Animations.ZoomTo(0.3f, MainActivity.ConvertScreenSize(0.7f, "width"), MainActivity.ConvertScreenSize(0.7f, "height"), "1.2"));
            Animations.SequenceAnimationSprite(specialTextRight, 1, false,
                                                                 Animations.WaitAction(0.1f), Animations.RotateBy(0.3f, 360, "1.1"),
                                                                 Animations.WaitAction(0.3f), Animations.RotateBy(0.3f, -360, "1.1"));

            TextMenuLayer.PlayMySound(mySoundPool, action, 0.8f, 0.8f);

            // The phone hint becomes visible and follows the same 0.1/0.3/0.3/0.3 s timing, ending
            // at 6/76 percent and scale 0.35; this class never sets its opacity back to 0.
            mobile.Opacity = 255;
            Animations.SequenceAnimationSprite(mobile, 1, false,
                                                                 Animations.WaitAction(0.1f), Animations.MoveTo(0.3f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 40f)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 78f)), "1.2"),
                                                                 Animations.WaitAction(0.3f), Animations.MoveTo(0.3f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 6f)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 76f)), "1.2"));
            Animations.SequenceAnimationSprite(mobile, 1, false,
                                                                 Animations.WaitAction(0.1f), Animations.ZoomTo(0.3f, MainActivity.ConvertScreenSize(2f, "width"), MainActivity.ConvertScreenSize(2f, "height"), "1.2"),
                                                                 Animations.WaitAction(0.3f), Animations.ZoomTo(0.3f, MainActivity.ConvertScreenSize(0.35f, "width"), MainActivity.ConvertScreenSize(0.35f, "height"), "1.2"));
        }

        /// <summary>
        /// Opacity and scale are reset on every call, so a repeated reload prompt starts large even
        /// if the previous one ended shrunk.
        /// </summary>
        public void ShowReload()
        {

            reloadText.Opacity = 255;
            reloadText.ScaleX = MainActivity.ConvertScreenSize(2.5f, "width");
            reloadText.ScaleY = MainActivity.ConvertScreenSize(2.5f, "height");
            // Placed last in the move sequence, so the -3.5° tilt applies once the text reaches
            // its corner at 0.65 s and stays afterwards.
            var callF2 = new CCCallFunc(delegate
            {
                reloadText.Rotation = -3.5f;
            });

            Animations.SequenceAnimationSprite(reloadText, 1, false, Animations.WaitAction(0.5f), Animations.MoveTo(0.15f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 16f)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 83f)) + 4, "1.1"), callF2);
            // Runs alongside the move with the same 0.5 s wait and 0.15 s duration, so the text
            // lands already shrunk to 0.85.
            Animations.SequenceAnimationSprite(reloadText, 1, false, Animations.WaitAction(0.5f), Animations.ZoomTo(0.15f, MainActivity.ConvertScreenSize(0.85f, "width"), MainActivity.ConvertScreenSize(0.85f, "height"), "1.1"));

            // Same phone hint animation as in ShowSpecialAction.
            mobile.Opacity = 255;
            Animations.SequenceAnimationSprite(mobile, 1, false,
                                                                 Animations.WaitAction(0.1f), Animations.MoveTo(0.3f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 40f)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 78f)), "1.2"),
                                                                 Animations.WaitAction(0.3f), Animations.MoveTo(0.3f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 6f)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 76f)), "1.2"));
            Animations.SequenceAnimationSprite(mobile, 1, false,
                                                                 Animations.WaitAction(0.1f), Animations.ZoomTo(0.3f, MainActivity.ConvertScreenSize(2f, "width"), MainActivity.ConvertScreenSize(2f, "height"), "1.2"),
                                                                 Animations.WaitAction(0.3f), Animations.ZoomTo(0.3f, MainActivity.ConvertScreenSize(0.35f, "width"), MainActivity.ConvertScreenSize(0.35f, "height"), "1.2"));
        }

        /// <summary>
        /// Only the three localized banner paths get a sound; any other path still shows as a
        /// banner, silently.
        /// </summary>
        public void ShowGoodText(string text)
        {
            // In Spanish the banner exits to 158 percent of screenRight instead of 153.
            int correction = 0;
            if (MainActivity.language == "_es")
            {
                correction = 5;
            }

            // Each branch starts its own praise sound and pauses the other two streams, so a newer
            // banner cuts off an older praise clip instead of overlapping it.
            if (text == "Hud/good"+ MainActivity.language + ".webp")
            {
                goodStream = TextMenuLayer.PlayMySound(mySoundPool, good, 0.7f, 0.7f);
                mySoundPool.Pause(superStream);
                mySoundPool.Pause(awesomeStream);
            }

            else if (text == "Hud/very_good" + MainActivity.language + ".webp")
            {
                superStream = TextMenuLayer.PlayMySound(mySoundPool, super, 0.3f, 0.3f);
                mySoundPool.Pause(awesomeStream);
                mySoundPool.Pause(goodStream);
            }
            else if (text == "Hud/awesome" + MainActivity.language + ".webp")
            {
                awesomeStream = TextMenuLayer.PlayMySound(mySoundPool, awesome, 1.3f, 1.3f);
                mySoundPool.Pause(superStream);
                mySoundPool.Pause(goodStream);
            }

            // The previous banner is removed with cleanup before its replacement is built, so one
            // banner exists at a time; the new one starts at 153 percent, past the right edge,
            // anchored on its right side.
            textoGood.RemoveFromParent(true);
            textoGood = new CCSprite(text)
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                ScaleX = MainActivity.ConvertScreenSize(2f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(2f, "height"),
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 153f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 58f),
                AnchorPoint = Constants.mRight
            };
            AddChild(textoGood, 0);

            // Slides in to 96 percent in 0.2 s, holds 0.5 s and slides back out in 0.2 s, 0.9 s in
            // all.
            Animations.SequenceAnimationSprite(textoGood, 1, false, Animations.MoveTo(0.2f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 96f)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 58f)), "1.2"),
                                                                    Animations.WaitAction(0.5f), Animations.MoveTo(0.2f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 153 + correction)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 58f)), "1.1"));
        }

        public void ExplosionAndScore(float posX, float posY, string puntuacion, string typeExplosion)
        {
            // Only the "normal" type plays the explosion animation and sound; any other type shows
            // just the score popup.
            if(typeExplosion == "normal")
            {
                Animations.AnimaSprite(this, spriteSheetExplosion, MainActivity.ConvertScreenSize(1.1f, "width"), posX, posY, CCPoint.AnchorMiddle, 0.08f, 0.4f, 7);
                TextMenuLayer.PlayMySound(mySoundPool, explosionSimple, 0.23f, 0.23f);
            }

            // The score string is spelled in ScoreExplo digits at the explosion point, spaced by
            // minus 2 percent of screenRight.
            AddSpriteNumberOrLetters(this, listaExplosion, "Hud/Numbers/ScoreExplo",
                                                                posX, posY, 0f, 0f, -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 2f)), 0.1f, 0.9f, puntuacion, 255, "zoomUp", 8, CCPoint.AnchorMiddle, false,
                                                                MainActivity.ConvertScreenSize(1.1f, "width"), MainActivity.ConvertScreenSize(1.1f, "height"));
        }

        /// <summary>
        /// Scores of 0 or 1 draw nothing. Single digits 2–9 start at 76 percent with spacing 15; 10
        /// and above start further left at 66 percent with spacing 50.
        /// </summary>
        public void ComboHit(int score)
        {
            int correction = 0;
            // In Spanish the counter sits 3 points higher, at 67 percent of screenTop instead of
            // 64.
            if (MainActivity.language == "_es")
            {
                correction = 3;
            }

            if (score > 1)
            {
                if (score > 9)
                {
                    UpdateInfoNumbers(this, listaHit, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 66f)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 64 + correction)), score, false, 255, 50, CCPoint.AnchorMiddle, true);
                }
                else
                {
                    UpdateInfoNumbers(this, listaHit, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 76f)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 64 + correction)), score, false, 255, 15, CCPoint.AnchorMiddle, true);
                }

                // Grows the HIT label to 1.8 in 0.3 s; UpdateInfoNumbers, called just before,
                // queued a shrink to 0 after 1 s on the same label.
                Animations.SequenceAnimationSprite(textoHit, 1, false, Animations.ZoomTo(0.3f, MainActivity.ConvertScreenSize(1.8f, "width"), MainActivity.ConvertScreenSize(1.8f, "height"), "1.1"));
            }
        }

        /// <summary>
        /// With isRemoved true it only calls removeSpriteCharacters on the list. Otherwise it does
        /// the same, rebuilds the value from the red number sheet starting at opacity 0, fades each
        /// digit to opacity in 0.5 s and shrinks the digits and the HIT label to 0 after 1 s.
        /// </summary>
        void UpdateInfoNumbers(CCLayer layer, List<CCSprite> list, int posX, int posY, int value, bool isRemoved, byte opacity, int numberSpace, CCPoint posicion, bool toRight)
        {
            if (isRemoved == false)
            {
                string spriteSheetPath = "Hud/Numbers/Red";
                removeSpriteCharacters(list);
                AddSpriteNumberOrLetters(layer, list, spriteSheetPath,
                                                              posX, posY, MainActivity.ConvertScreenSize(0.8f, "width"), MainActivity.ConvertScreenSize(0.8f, "height"), numberSpace, 0.1f, 3f, value.ToString(), 0, "zoom", 10, posicion, toRight, MainActivity.ConvertScreenSize(2.7f, "width"), MainActivity.ConvertScreenSize(2.7f, "height"));
                foreach (var caracter in list)
                {
                    Animations.SequenceAnimationSprite(caracter, 1, false, Animations.OpacityTo(0.5f, opacity, "1.1"));
                    Animations.SequenceAnimationSprite(caracter, 1, false, Animations.WaitAction(1f), Animations.ZoomTo(0.1f, 0, 0, "1.1"));
                }
                Animations.SequenceAnimationSprite(textoHit, 1, false, Animations.WaitAction(1f), Animations.ZoomTo(0.1f, 0, 0, "1.1"));
            }
            else
            {
                removeSpriteCharacters(list);
            }
        }

        /// <summary>
        /// Hides the combo counter, blocks firing through waitBullets and plays the per-colour
        /// cut-in; the dim background fades to 180 in 0.05 s, holds 1 s and fades out in 0.2 s.
        /// </summary>
        public void EfectoSpecial(Player.Player jugador)
        {
            int correccionPosX = -10;
            int correccionPosY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 67f));
            var scaleW = MainActivity.ConvertScreenSize(0.17f, "width");
            var scaleH = MainActivity.ConvertScreenSize(0.15f, "height");

            // Scale 0 hides the HIT label and its digits while the cut-in plays.
            textoHit.Scale = 0;
            foreach (var caracter in listaHit)
            {
                caracter.Scale = 0;
            }

            jugador.waitBullets = true;
            Animations.SequenceAnimationSprite(blackBackground, 1, false, Animations.OpacityTo(0.05f, 180, "1.1"),
                                                                           Animations.WaitAction(1f), Animations.OpacityTo(0.2f, 0, "1.1"));
            // Fires when the frame's sequence ends, 0.1 + 0.8 + 0.05 = 0.95 s in, and re-enables
            // firing. For the yellow player it also clears finishedSpecialYellow, pulses the blur
            // overlay between opacity 100 and 220, and sets the flag back to true after vidaFriend
            // seconds.
            var disappearSpecial = new CCCallFunc(delegate
            {
                jugador.waitBullets = false;

                if (jugador.playerType.tipoPlayer == "yellow_player")
                {
                    jugador.playerCharacteristics.finishedSpecialYellow = false;
                    Animations.SequenceAnimationSprite(blurToque, 1, true,
                                                                 Animations.OpacityTo(0.3f, 100, "1.1"), Animations.OpacityTo(0.3f, 220, "1.1"));
                    Animations.SequenceAnimationSprite(blurToque, 1, false, Animations.WaitAction(jugador.playerCharacteristics.vidaFriend), new CCCallFunc(delegate
                    {
                        jugador.playerCharacteristics.finishedSpecialYellow = true;
                    }));

                }
            });

            // Target spot of the frame per colour; any other type keeps x = -10 and 67 percent of
            // screenTop. Blue and red reassign the same 0.17/0.15 scales set above.
            if (jugador.playerType.tipoPlayer == "blue_player")
            {
                correccionPosX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 67f));
                correccionPosY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 55f));
                scaleW = MainActivity.ConvertScreenSize(0.17f, "width");
                scaleH = MainActivity.ConvertScreenSize(0.15f, "height");
            }
            else if (jugador.playerType.tipoPlayer == "yellow_player")
            {
                correccionPosX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 69f));
                correccionPosY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 60f));
            }
            else if (jugador.playerType.tipoPlayer == "red_player")
            {
                correccionPosX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 76f));
                correccionPosY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 55f));
                scaleW = MainActivity.ConvertScreenSize(0.17f, "width");
                scaleH = MainActivity.ConvertScreenSize(0.15f, "height");
            }

            // The frame darts to its target in 0.1 s, holds 0.8 s, then returns to x = -40 before
            // disappearSpecial fires.
            Animations.SequenceAnimationSprite(marcoPlayerSpecial, 1, false, Animations.MoveTo(0.1f, correccionPosX, correccionPosY, "1.2"),
                                                                                         Animations.WaitAction(0.8f), Animations.MoveTo(0.05f, -40, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 55f)), "1.2"), disappearSpecial);

            // The name opens to full width at 0.2–0.3 s, holds 0.3 s and collapses its width at
            // 0.65 s, before the frame leaves.
            Animations.SequenceAnimationSprite(nameSpecial, 1, false, Animations.WaitAction(0.2f), Animations.ZoomTo(0.1f, scaleW, scaleH, "1.2"),
                                                                                      Animations.WaitAction(0.3f), Animations.ZoomTo(0.05f, 0, scaleH, "1.2"));
        }

        /// <summary>
        /// Adds the elapsed seconds and, once the total passes 4, turns numeroCombo into a banner:
        /// 3–4 hits give good, 5–7 very good, 8 or more awesome, 2 or fewer nothing. For example, 6
        /// hits at 4.02 s show very_good. Both counters then reset, so the window counts from the
        /// last reset, not from the first hit.
        /// </summary>
        public void LogicaCombo(float frameTimeInSeconds)
        {
            tiempoCombo += frameTimeInSeconds;

            if ((4f - tiempoCombo) < 0)
            {
                if (numeroCombo > 2 && numeroCombo <= 4)
                {
                    ShowGoodText("Hud/good" + MainActivity.language + ".webp");
                }
                else if (numeroCombo > 4 && numeroCombo <= 7)
                {
                    ShowGoodText("Hud/very_good" + MainActivity.language + ".webp");
                }
                else if (numeroCombo > 7)
                {
                    ShowGoodText("Hud/awesome" + MainActivity.language + ".webp");
                }

                numeroCombo = 0;
                tiempoCombo = 0;
            }
        }
    }
}

/*
 * Builds and animates the player's projectiles and special attacks as children of one CocosSharp
 * layer, with the behaviour for each player type chosen by a type string. The constructor loads
 * the sound effects into one SoundPool and creates a hidden player sprite whose position anchors
 * the missiles and rays. It then adds either the yellow protection sprites or the red rays.
 * AddBullet routes each shot to the red, yellow or blue builder, which reads the player's
 * rank-star count to pick sprites, extra shots and enemy damage. Bomb and ray specials are timed
 * as chains of waits and CCCallFunc callbacks. Their short-lived sprites sit in the public lists
 * until a final callback removes them.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using CocosSharp;
using System;
using System.Collections.Generic;
using WingsSavior.Menu;

namespace WingsSavior.Common.Layers.Player
{
    /// <summary>
    /// A layer-level node derived from Animations. Every sprite it creates is added with
    /// base.AddChild: bullets, bombs and rays at z 0, and the flash overlay and the sphere effect
    /// at z 2. The public lists let other code walk the live sprites.
    /// </summary>
    public class Bullets : Animations
    {
        /// <summary>
        /// Created in the constructor with room for 30 simultaneous streams. Every sound ID below
        /// belongs to this pool and is passed with it to TextMenuLayer.PlayMySound.
        /// </summary>
        public SoundPool mySoundPool;

        /// <summary>
        /// Every shot sprite from the three bullet builders is appended here as well as added as a
        /// child. The Move methods step one of these sprites at a time.
        /// </summary>
        public List<CCSprite> balas;
        public bool maxLevel;
        public bool finishedMaxLevelSequence;

        /// <summary>
        /// Holds only the most recent sphere from AddEffectBola. Each call replaces it, so the
        /// callbacks work on a local copy instead.
        /// </summary>
        public CCSprite bolaEffect;

        /// <summary>
        /// A single rotate-by of -360 degrees over 2 seconds, handed to RepeatForever for each of
        /// the three protection sprites.
        /// </summary>
        private CCRotateBy rotateFriends = new CCRotateBy(2, -360);

        public CCSprite spaceProtection;
        /// <summary>
        /// AddProtection creates these at scale 0 and opacity 0, so they spin unseen until other
        /// code scales or shows them.
        /// </summary>
        public CCSprite protection1;
        public CCSprite protection2;
        public CCSprite protection3;

        /// <summary>
        /// An invisible reference sprite (opacity 0). Its position is the origin for StandardBomb
        /// missiles and for the rays. It also hosts the timing sequences for the whistle sound and
        /// for the lightning removal.
        /// </summary>
        public CCSprite playerSprite;
        /// <summary>
        /// Only AddRays builds these. RedRayAnimation assumes they exist, so it needs a player
        /// built as red_player.
        /// </summary>
        public CCSprite ray1;
        public CCSprite ray2;
        public CCSprite ray3;
        public CCSprite bomb1;
        public CCSprite bomb21;
        public CCSprite bomb22;
        public CCSprite bomb23;
        public CCSprite bomb3;

        /// <summary>
        /// A full-layer flash sprite anchored by Constants.lLeft at the origin. It stays at opacity
        /// 0 except while WhiteEffect runs.
        /// </summary>
        CCSprite whiteEffect;

        /// <summary>
        /// Explosion sprites from StandardBomb. Each is removed by the last callback of its own
        /// bomb chain.
        /// </summary>
        public List<CCSprite> additionalBombs;
        /// <summary>
        /// Sphere sprites from AddEffectBola. Each is listed from 0.5 s after creation until its
        /// removal callback runs.
        /// </summary>
        public List<CCSprite> magicSpheres;
        /// <summary>
        /// Explosion sprites from BlueBomb1, BlueBomb2 and BlueBomb3. Each is removed once its
        /// final shrink has played.
        /// </summary>
        public List<CCSprite> bombs;
        /// <summary>
        /// Holds the three persistent rays from AddRays. While it lasts, it also holds the
        /// lightning sprite from the top-rank red shot.
        /// </summary>
        public List<CCSprite> rays;

        /// <summary>
        /// Set while a lightning sprite is showing or cooling down. It stops the red rank-3 shot
        /// from stacking more than one.
        /// </summary>
        private bool isLighting1;

        /// <summary>
        /// Sound IDs returned by SoundPool.Load. specialSoundRayo to specialSoundRayo3 go with
        /// special_ray1 to special_ray3, exploL1 to exploL3 with BlueBomb1 to BlueBomb3, and
        /// specialSoundSilbido with the delayed whistle in BlueBomb.
        /// </summary>
        public int specialSoundRayo;
        public int specialSoundRayo2;
        public int specialSoundRayo3;
        public int exploL1;
        public int exploL2;
        public int exploL3;
        public int specialSoundSilbido;

        /// <summary>
        /// tipoPlayer picks the extra sprites: yellow_player gets the protection sprites,
        /// red_player gets the rays, and any other value gets neither.
        /// </summary>
        public Bullets(string tipoPlayer) : base()
        {
            this.mySoundPool = new SoundPool.Builder().SetMaxStreams(30).Build();

            // Each Load returns an ID at once. The IDs are used only later, when callbacks hand
            // them to PlayMySound.
            this.specialSoundRayo = this.mySoundPool.Load(Application.Context, Resource.Raw.LaserEffect1, 2);
            this.specialSoundRayo2 = this.mySoundPool.Load(Application.Context, Resource.Raw.LaserEffect2, 2);
            this.specialSoundRayo3 = this.mySoundPool.Load(Application.Context, Resource.Raw.LaserEffect3, 2);
            this.specialSoundSilbido = this.mySoundPool.Load(Application.Context, Resource.Raw.SilbidoEffect, 2);
            this.exploL1 = this.mySoundPool.Load(Application.Context, Resource.Raw.Explosion1, 2);
            this.exploL2 = this.mySoundPool.Load(Application.Context, Resource.Raw.Explosion2, 2);
            this.exploL3 = this.mySoundPool.Load(Application.Context, Resource.Raw.Explosion3, 2);

            // All lists start empty and are filled only by the builder methods below.
            this.balas = new List<CCSprite>();
            this.bombs = new List<CCSprite>();
            this.additionalBombs = new List<CCSprite>();
            this.rays = new List<CCSprite>();
            this.magicSpheres = new List<CCSprite>();

            // This must be created before AddRays runs at the end of the constructor, because each
            // ray copies playerSprite's position when it is built.
            this.playerSprite = new CCSprite("Player/YellowPlayer/player")
            {
                ScaleX = MainActivity.ConvertScreenSize(0.1f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.1f, "height"),
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 25),
                Opacity = 0,
                AnchorPoint = CCPoint.AnchorMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };
            base.AddChild(playerSprite, 0);

            // Scaled far past the screen size so the flash covers it. Added at z 2 so it draws
            // over the z 0 bullets and bombs.
            this.whiteEffect = new CCSprite("Hud/Effects/white_effect")
            {
                AnchorPoint = Constants.lLeft,
                PositionX = 0,
                PositionY = 0,
                ScaleX = MainActivity.ConvertScreenSize(2.7f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(3.2f, "height"),
                Opacity = 0,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };
            base.AddChild(whiteEffect, 2);

            // An exact, case-sensitive string match. An unmatched type leaves the protection and
            // ray fields null.
            if (tipoPlayer == "yellow_player")
                AddProtection();
            else if (tipoPlayer == "red_player")
                AddRays();
        }

        /// <summary>
        /// Adds one more protection sprite at the fixed point (360, 360) with opacity 200. It goes
        /// into no list, and each call overwrites the field.
        /// </summary>
        public void AddSpaceProtection()
        {
            this.spaceProtection = new CCSprite("Player/space_protection")
            {
                ScaleX = MainActivity.ConvertScreenSize(1, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1, "height"),
                PositionX = 360,
                PositionY = 360,
                Opacity = 200,
                AnchorPoint = CCPoint.AnchorMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };
            base.AddChild(spaceProtection, 0);
        }

        /// <summary>
        /// Dispatches on the player's tipoPlayer string; an unknown type fires nothing. The blue
        /// builder receives neither bulletType nor sizeXMaxFactor.
        /// </summary>
        public void AddBullet(Player player, string bulletType, float posX, float posY, float sizeX, float sizeY, float sizeXMaxFactor)
        {
            if (player.playerType.tipoPlayer == "red_player")
                this.RedPlayerBullet(player, bulletType, posX, posY, sizeX, sizeY, sizeXMaxFactor);
            else if(player.playerType.tipoPlayer == "yellow_player")
                this.YellowPlayerBullet(player, bulletType, posX, posY, sizeX, sizeY, sizeXMaxFactor);
            else if (player.playerType.tipoPlayer == "blue_player")
                this.BluePlayerBullet(player, posX, posY, sizeX, sizeY);
        }

        /// <summary>
        /// Flashes the overlay: opacity rises to 255 in 0.02 s, holds for 0.1 s, and falls back to
        /// 0 in 0.02 s, about 0.14 s in all. The bomb explosions call it at the moment of impact.
        /// </summary>
        public void WhiteEffect()
        {
            SequenceAnimationSprite(whiteEffect, 1, false, OpacityTo(0.02f, 255, "1.1"), WaitAction(0.1f), OpacityTo(0.02f, 0, "1.1"));
        }

        /// <summary>
        /// time is the sphere's lifetime in seconds. number is the count passed along with the
        /// grow-and-shrink pair.
        /// </summary>
        public void AddEffectBola(float time, uint number)
        {
            this.bolaEffect = new CCSprite("Player/YellowPlayer/bola_effect")
            {
                ScaleX = 0,
                ScaleY = 0,
                PositionX = 360,
                PositionY = 360,
                Opacity = 255,
                AnchorPoint = CCPoint.AnchorMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };
            base.AddChild(bolaEffect, 2);
            // Captured in a local so each callback removes its own sphere, even after a later call
            // has replaced bolaEffect.
            var bola = this.bolaEffect;
            var removeBola = new CCCallFunc(delegate
            {
                bola.RemoveFromParent(true);
                magicSpheres.Remove(bola);
            });

            var addMagicSphere = new CCCallFunc(delegate
            {
                magicSpheres.Add(bola);
            });

            // Each pulse grows the sphere to the converted 1.2 scale in 0.5 s, then settles it to
            // 0.5 in another 0.5 s. Both axes use the width conversion.
            Animations.SequenceAnimationSprite(bolaEffect, number, false, ZoomTo(0.5f, MainActivity.ConvertScreenSize(1.2f, "width"), MainActivity.ConvertScreenSize(1.2f, "width"), "1.1"), ZoomTo(0.5f, MainActivity.ConvertScreenSize(0.5f, "width"), MainActivity.ConvertScreenSize(0.5f, "width"), "1.1"));
            // Removal after time seconds runs in its own sequence, apart from the pulses.
            Animations.SequenceAnimationSprite(bolaEffect, 1, false, WaitAction(time), removeBola);

            // The sphere joins magicSpheres only after 0.5 s, when the first growth phase ends.
            // For example, with time 3 it is listed from 0.5 s until 3 s.
            Animations.SequenceAnimationSprite(bolaEffect, 1, false, WaitAction(0.5f), addMagicSphere);
        }

        /// <summary>
        /// Always fires one main yellow bullet. The rank-star count then adds side shots from
        /// friends that have already entered, or starts a friend's entry. With zero stars only the
        /// main bullet is fired.
        /// </summary>
        public void YellowPlayerBullet(Player player, string bulletType, float posX, float posY, float sizeX, float sizeY, float sizeXMaxFactor)
        {
            // Places the main bullet 3.5 percent of screenTop above posY, and 2 units to the right
            // of posX.
            var bulletOffsetY = MainActivity.GiveMePercentage(MainActivity.screenTop, 3.5f);

            // The incoming bulletType is replaced, so callers cannot change the main bullet's
            // sprite.
            bulletType = "Player/YellowPlayer/yellow_bullet";
            CCSprite bala = new CCSprite(bulletType)
            {
                ScaleX = sizeX,
                ScaleY = sizeY,
                PositionX = posX + 2,
                PositionY = posY + bulletOffsetY,
                Opacity = 255,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied,
            };
            balas.Add(bala);
            base.AddChild(bala, 0);

            // At rank 1, the first call finds animationFriend1 false: it starts the entry and
            // fires no side shot. Calls after that fire one shot 15 percent of screenRight to the
            // left and set the damage to 12.
            if (player.playerCommon.rankStars.Count == 1)
            {
                if (player.playerMovement.animationFriend1)
                {
                    player.playerType.danoEnemigo = 12; 

                    CCSprite balaSimple = new CCSprite("Player/YellowPlayer/single_bullet")
                    {
                        ScaleX = sizeX - MainActivity.ConvertScreenSize(0.25f, "width"),
                        ScaleY = sizeY - MainActivity.ConvertScreenSize(1f, "height"),
                        PositionX = posX - MainActivity.GiveMePercentage(MainActivity.screenRight, 15),
                        PositionY = posY + MainActivity.GiveMePercentage(MainActivity.screenTop, 3),
                        Opacity = 255,
                        AnchorPoint = CCPoint.AnchorMiddleBottom,
                        BlendFunc = CCBlendFunc.NonPremultiplied,
                    };
                    balas.Add(balaSimple);
                    base.AddChild(balaSimple, 0);
                    // Once this is set, the entry check below cannot start again, even if
                    // animationFriend1 is later cleared.
                    player.playerMovement.sombra1check = true;
                }
                // The shot branch above runs before this check sets the flag, so a single call
                // never both starts the entry and fires the friend's shot.
                if (player.playerMovement.animationFriend1 == false && player.playerMovement.sombra1check == false) //If false, then player does not have Friend1
                {
                    player.playerMovement.animationFriend1 = true;
                    // Friend 1 flies in from (200, 600) at scale 3 to (250, 20), shrinking to the
                    // converted 0.7 width scale over 1 s.
                    AnimateFriendEnter(player, 1, 200, 600, 250, 20, 1, 3, MainActivity.ConvertScreenSize(0.7f, "width"));
                }
            }
            else if (player.playerCommon.rankStars.Count == 2)
            {
                // Rank 2 fires two side shots, 15 percent of screenRight to either side, and
                // leaves danoEnemigo as it was.
                if (player.playerMovement.animationFriend2)
                {
                    // Side shots are made smaller than the main bullet by subtracting converted
                    // 0.25 from the X scale and converted 1 from the Y scale. They sit 3 percent
                    // of screenTop above posY.
                    CCSprite balaSimple1 = new CCSprite("Player/YellowPlayer/single_bullet")
                    {
                        ScaleX = sizeX - MainActivity.ConvertScreenSize(0.25f, "width"),
                        ScaleY = sizeY - MainActivity.ConvertScreenSize(1f, "height"),
                        PositionX = posX - MainActivity.GiveMePercentage(MainActivity.screenRight, 15),
                        PositionY = posY + MainActivity.GiveMePercentage(MainActivity.screenTop, 3),
                        Opacity = 255,
                        AnchorPoint = CCPoint.AnchorMiddleBottom,
                        BlendFunc = CCBlendFunc.NonPremultiplied,
                    };
                    balas.Add(balaSimple1);
                    base.AddChild(balaSimple1, 0);
                    CCSprite balaSimple2 = new CCSprite("Player/YellowPlayer/single_bullet")
                    {
                        ScaleX = sizeX - MainActivity.ConvertScreenSize(0.25f, "width"),
                        ScaleY = sizeY - MainActivity.ConvertScreenSize(1f, "height"),
                        PositionX = posX + MainActivity.GiveMePercentage(MainActivity.screenRight, 15),
                        PositionY = posY + MainActivity.GiveMePercentage(MainActivity.screenTop, 3),
                        Opacity = 255,
                        AnchorPoint = CCPoint.AnchorMiddleBottom,
                        BlendFunc = CCBlendFunc.NonPremultiplied,
                    };
                    balas.Add(balaSimple2);
                    base.AddChild(balaSimple2, 0);
                    // Both checks are set, so neither friend's entry can restart at this rank.
                    player.playerMovement.sombra1check = true;
                    player.playerMovement.sombra2check = true;
                }
                if (player.playerMovement.animationFriend2 == false && player.playerMovement.sombra2check == false) //If false, then player does not have Friend
                {
                    player.playerMovement.animationFriend2 = true;
                    // Friend 2 enters from (400, 600) to (470, 20), with the same duration and
                    // scales as friend 1.
                    AnimateFriendEnter(player, 2, 400, 600, 470, 20, 1, 3, MainActivity.ConvertScreenSize(0.7f, "width"));
                }
            }
            else if(player.playerCommon.rankStars.Count >= 3)
            {
                if (player.playerMovement.animationFriend3)
                {
                    // Rank 3 and above sets the damage to 90. It adds a third shot, back_bullets,
                    // centred on posX and only 1 percent of screenTop above posY.
                    player.playerType.danoEnemigo = 90;
                    CCSprite balaSimple1 = new CCSprite("Player/YellowPlayer/single_bullet")
                    {
                        ScaleX = sizeX - MainActivity.ConvertScreenSize(0.25f, "width"),
                        ScaleY = sizeY - MainActivity.ConvertScreenSize(1f, "height"),
                        PositionX = posX - MainActivity.GiveMePercentage(MainActivity.screenRight, 15),
                        PositionY = posY + MainActivity.GiveMePercentage(MainActivity.screenTop, 3),
                        Opacity = 255,
                        AnchorPoint = CCPoint.AnchorMiddleBottom,
                        BlendFunc = CCBlendFunc.NonPremultiplied,
                    };
                    balas.Add(balaSimple1);
                    base.AddChild(balaSimple1, 0);
                    CCSprite balaSimple2 = new CCSprite("Player/YellowPlayer/single_bullet")
                    {
                        ScaleX = sizeX - MainActivity.ConvertScreenSize(0.25f, "width"),
                        ScaleY = sizeY - MainActivity.ConvertScreenSize(1f, "height"),
                        PositionX = posX + MainActivity.GiveMePercentage(MainActivity.screenRight, 15),
                        PositionY = posY + MainActivity.GiveMePercentage(MainActivity.screenTop, 3),
                        Opacity = 255,
                        AnchorPoint = CCPoint.AnchorMiddleBottom,
                        BlendFunc = CCBlendFunc.NonPremultiplied
                    };
                    balas.Add(balaSimple2);
                    base.AddChild(balaSimple2, 0);
                    CCSprite balaSimple3 = new CCSprite("Player/YellowPlayer/back_bullets")
                    {
                        ScaleX = sizeX - MainActivity.ConvertScreenSize(0.25f, "width"),
                        ScaleY = sizeY - MainActivity.ConvertScreenSize(1f, "height"),
                        PositionX = posX,
                        PositionY = posY + MainActivity.GiveMePercentage(MainActivity.screenTop, 1),
                        Opacity = 255,
                        AnchorPoint = CCPoint.AnchorMiddleBottom,
                        BlendFunc = CCBlendFunc.NonPremultiplied
                    };
                    balas.Add(balaSimple3);
                    base.AddChild(balaSimple3, 0);
                    // All three checks are set, so no friend entry restarts once this rank fires.
                    player.playerMovement.sombra1check = true;
                    player.playerMovement.sombra2check = true;
                    player.playerMovement.sombra3check = true;
                }
                if (player.playerMovement.animationFriend3 == false && player.playerMovement.sombra3check == false) //If false, then player does not have Friend
                {
                    player.playerMovement.animationFriend3 = true;
                    // Friend 3 enters along the centre, from (360, 600) to (360, -50), over 1.5 s,
                    // starting from scale 2.5.
                    AnimateFriendEnter(player, 3, 360, 600, 360, -50, 1.5f, 2.5f, MainActivity.ConvertScreenSize(0.7f, "width"));
                }
            }
        }
        /// <summary>
        /// Needs listNormal[numberFriend] to hold at least three entries with a Sprite. All three
        /// sprites are snapped to the origin and start scale, then moved and zoomed to the
        /// destination together. RedRayAnimation uses index 0 of listNormal for the player itself,
        /// so the friends use indexes 1 to 3.
        /// </summary>
        public void AnimateFriendEnter(Player player, int numberFriend, int originX, int originY, int destX, int destY, float duration, float originalScale, float endScale)
        {
            // The ease type string handed to every move and zoom below. All three sprites share it
            // and the same duration, so they stay in step.
            string type = "2.1";

            // Position and scale are set directly before animating, so the entry starts from the
            // same place wherever the sprites were before.
            player.playerMovement.listNormal[numberFriend][0].Sprite.PositionX = originX;
            player.playerMovement.listNormal[numberFriend][1].Sprite.PositionX = originX;
            player.playerMovement.listNormal[numberFriend][2].Sprite.PositionX = originX;
            player.playerMovement.listNormal[numberFriend][0].Sprite.PositionY = originY;
            player.playerMovement.listNormal[numberFriend][1].Sprite.PositionY = originY;
            player.playerMovement.listNormal[numberFriend][2].Sprite.PositionY = originY;
            player.playerMovement.listNormal[numberFriend][0].Sprite.Scale = originalScale;
            player.playerMovement.listNormal[numberFriend][1].Sprite.Scale = originalScale;
            player.playerMovement.listNormal[numberFriend][2].Sprite.Scale = originalScale;

            // Move and zoom are started as separate sequences rather than one chain, each over the
            // same duration.
            Animations.SequenceAnimationSprite(player.playerMovement.listNormal[numberFriend][0].Sprite, 1, false, Animations.MoveTo(duration, destX, destY, type));
            Animations.SequenceAnimationSprite(player.playerMovement.listNormal[numberFriend][1].Sprite, 1, false, Animations.MoveTo(duration, destX, destY, type));
            Animations.SequenceAnimationSprite(player.playerMovement.listNormal[numberFriend][2].Sprite, 1, false, Animations.MoveTo(duration, destX, destY, type));
            Animations.SequenceAnimationSprite(player.playerMovement.listNormal[numberFriend][0].Sprite, 1, false, Animations.MoveTo(duration, destX, destY, type));
            Animations.SequenceAnimationSprite(player.playerMovement.listNormal[numberFriend][0].Sprite, 1, false, Animations.ZoomTo(duration, endScale, endScale, type));
            Animations.SequenceAnimationSprite(player.playerMovement.listNormal[numberFriend][1].Sprite, 1, false, Animations.ZoomTo(duration, endScale, endScale, type));
            Animations.SequenceAnimationSprite(player.playerMovement.listNormal[numberFriend][2].Sprite, 1, false, Animations.ZoomTo(duration, endScale, endScale, type));
        }
        /// <summary>
        /// Used for the yellow player only. Creates three rotating sprites stacked at the same
        /// point, each starting at scale 0 and opacity 0.
        /// </summary>
        public void AddProtection()
        {
            protection1 = new CCSprite("Player/YellowPlayer/special1")
            {
                ScaleX = 0,
                ScaleY = 0,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 30),
                Opacity = 0,
                AnchorPoint = CCPoint.AnchorMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };
            // Spins -360 degrees every 2 seconds, endlessly. All three sprites receive the same
            // rotateFriends instance.
            protection1.RepeatForever(rotateFriends);
            base.AddChild(protection1, 0);

            protection2 = new CCSprite("Player/YellowPlayer/special2")
            {
                ScaleX = 0,
                ScaleY = 0,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 30),
                Opacity = 0,
                AnchorPoint = CCPoint.AnchorMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };
            protection2.RepeatForever(rotateFriends);
            base.AddChild(protection2, 0);

            protection3 = new CCSprite("Player/YellowPlayer/special3")
            {
                ScaleX = 0,
                ScaleY = 0,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 30),
                Opacity = 0,
                AnchorPoint = CCPoint.AnchorMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };
            protection3.RepeatForever(rotateFriends);
            base.AddChild(protection3, 0);
        }

        /// <summary>
        /// Fires one blue bullet, placed 7 percent of screenTop above posY, higher than the yellow
        /// and red offsets. If canBomb is set, it also launches StandardBomb missiles that match
        /// the rank-star count and clears canBomb.
        /// </summary>
        public void BluePlayerBullet(Player player, float posX, float posY, float sizeX, float sizeY)
        {
            var bulletOffsetY = MainActivity.GiveMePercentage(MainActivity.screenTop, 7f);

            CCSprite bala = new CCSprite("Player/BluePlayer/blue_bullet")
            {
                ScaleX = sizeX,
                ScaleY = sizeY,
                PositionX = posX + 2,
                PositionY = posY + bulletOffsetY,
                Opacity = 255,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied,
            };
            balas.Add(bala);
            base.AddChild(bala, 0);


            // canBomb is cleared inside each rank branch, so one call launches at most one volley.
            // With 0 stars, or more than 3, nothing is launched and canBomb stays set.
            if (player.playerCharacteristics.canBomb)
            {
                if (player.playerCommon.rankStars.Count == 1)
                {
                    // Shows the launcher sprite and hides missile 1, then restores the missile
                    // after 1 s as a reload cue.
                    player.playerCharacteristics.soporte1.Opacity = 255;
                    player.playerCharacteristics.misil1.Opacity = 0;

                    var addMisil = new CCCallFunc(delegate
                    {
                        player.playerCharacteristics.misil1.Opacity = 255;
                    });
                    SequenceAnimationSprite(player.playerCharacteristics.misil1, 1, false, WaitAction(1f), addMisil);

                    player.playerCharacteristics.canBomb = false;
                    StandardBomb(player, 100, 0, 0, 0, 0, "misil_bomba1", "bomba1", 1);
                }
                else if (player.playerCommon.rankStars.Count == 2)
                {
                    player.playerCharacteristics.soporte1.Opacity = 255;
                    player.playerCharacteristics.misil1.Opacity = 0;

                    var addMisil = new CCCallFunc(delegate
                    {
                        player.playerCharacteristics.misil1.Opacity = 255;
                    });
                    SequenceAnimationSprite(player.playerCharacteristics.misil1, 1, false, WaitAction(1f), addMisil);

                    // Missile 2 stays visible for 1.3 s, matching the 1.3 s delay its StandardBomb
                    // waits before launching. It then hides for 1 s.
                    player.playerCharacteristics.soporte2.Opacity = 255;


                    var eliminarMisil2 = new CCCallFunc(delegate
                    {
                        player.playerCharacteristics.misil2.Opacity = 0;
                    });
                    var addMisil2 = new CCCallFunc(delegate
                    {
                        player.playerCharacteristics.misil2.Opacity = 255;
                    });
                    SequenceAnimationSprite(player.playerCharacteristics.misil2, 1, false, WaitAction(1.3f), eliminarMisil2, WaitAction(1f), addMisil2);

                    player.playerCharacteristics.canBomb = false;
                    StandardBomb(player, 100, 0, 0, 0, 0, "misil_bomba1", "bomba1", 1);
                    // The second bomb starts 1.3 s after the first, from the right-hand launch
                    // slot.
                    StandardBomb(player, -100, 0, 0, 0, 1.3f, "misil_bomba1", "bomba1", 2);
                }
                else if (player.playerCommon.rankStars.Count == 3)
                {
                    player.playerCharacteristics.canBomb = false;

                    player.playerCharacteristics.soporte1.Opacity = 255;
                    player.playerCharacteristics.misil1.Opacity = 0;
                    var addMisil = new CCCallFunc(delegate
                    {
                        player.playerCharacteristics.misil1.Opacity = 255;
                    });
                    SequenceAnimationSprite(player.playerCharacteristics.misil1, 1, false, WaitAction(1f), addMisil);

                    player.playerCharacteristics.soporte2.Opacity = 255;
                    var eliminarMisil2 = new CCCallFunc(delegate
                    {
                        player.playerCharacteristics.misil2.Opacity = 0;
                    });
                    var addMisil2 = new CCCallFunc(delegate
                    {
                        player.playerCharacteristics.misil2.Opacity = 255;
                    });
                    SequenceAnimationSprite(player.playerCharacteristics.misil2, 1, false, WaitAction(1.3f), eliminarMisil2, WaitAction(1f), addMisil2);

                    // Missile 3 hides after 1.3 s and returns 1 s later, the same timing as
                    // missile 2.
                    player.playerCharacteristics.soporte3.Opacity = 255;
                    var eliminarMisil3 = new CCCallFunc(delegate
                    {
                        player.playerCharacteristics.misil3.Opacity = 0;
                    });
                    var addMisil3 = new CCCallFunc(delegate
                    {
                        player.playerCharacteristics.misil3.Opacity = 255;
                    });
                    SequenceAnimationSprite(player.playerCharacteristics.misil3, 1, false, WaitAction(1.3f), eliminarMisil3, WaitAction(1f), addMisil3);

                    StandardBomb(player, 100, 0, 0, 0, 0, "misil_bomba1", "bomba1", 1);
                    StandardBomb(player, -100, 0, 0, 0, 1.3f, "misil_bomba1", "bomba1", 2);
                    // The third bomb uses the top-centre slot and a Y offset of 100, so its
                    // missile flies 100 units past the blast point. It launches 0.9 s in.
                    StandardBomb(player, 0, 0, 0, 100, 0.9f, "misil_bomba2", "bomba2", 3);
                }
            }
        }
        /// <summary>
        /// Launches one small missile from a slot around playerSprite and plays an explosion at a
        /// fixed point 250 above that slot. posMisil picks the slot: 1 is (-60, 50), 2 is (60, 50),
        /// 3 is (0, 120), and any other value is (0, 0). Timeline from the call: the missile leaves
        /// at delay and flies 0.6 s; the bomb grows at delay+0.6, explodes at delay+0.95, shrinks
        /// at delay+1.65 and is removed at delay+2.25.
        /// </summary>
        public void StandardBomb(Player player, float posXOri, float posYOri, int posXDest, int posYDest, float delay, string typeMisile, string typeBomb, int posMisil)
        {
            int oriX = 0;
            int oriY = 0;
            if(posMisil == 1)
            {
                oriX = -60;
                oriY = 50;
            }
            else if (posMisil == 2)
            {
                oriX = 60;
                oriY = 50;
            }
            else if (posMisil == 3)
            {
                oriX = 0;
                oriY = 120;
            }
                // The missile stays hidden until moveMissile runs, so nothing shows during the
                // delay.
                var misil = new CCSprite("Player/BluePlayer/" + typeMisile)
                {
                    ScaleX = MainActivity.ConvertScreenSize(3f, "width"),
                    ScaleY = MainActivity.ConvertScreenSize(3f, "height"),
                    PositionX = playerSprite.PositionX + oriX,
                    PositionY = playerSprite.PositionY + oriY,
                    AnchorPoint = CCPoint.AnchorMiddle,
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                    Opacity = 0
                };
                base.AddChild(misil, 0);


                // The bomb's frames come from a plist named by typeBomb. Frames[0] is the still
                // frame shown while the bomb grows.
                CCSpriteSheet spriteSheetTest = new CCSpriteSheet("Player/BluePlayer/" + typeBomb + ".plist");
                // Example: with playerSprite at (360, 200) and posMisil 1, the bomb sits at (300,
                // 500). It keeps that spot even if playerSprite moves later.
                CCSprite bomba = new CCSprite()
                {
                    ScaleX = 0,
                    ScaleY = 0,
                    PositionX = playerSprite.PositionX + oriX,
                    PositionY = playerSprite.PositionY + 250 + oriY,
                    AnchorPoint = CCPoint.AnchorMiddle,
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                    SpriteFrame = spriteSheetTest.Frames[0],
                    Opacity = 254
                };
                // Listed from creation, including during the delay, until removeBomb runs.
                additionalBombs.Add(bomba);
                base.AddChild(bomba, 0);



                // The target is read from playerSprite when this callback runs, so a moved player
                // changes where the missile ends. The bomb's spot, by contrast, was fixed at
                // creation. The missile shrinks from 0.2 s to 0.6 s into its flight, reaching zero
                // size as it arrives.
                var moveMissile = new CCCallFunc(delegate
                {
                    misil.Opacity = 255;
                    Animations.SequenceAnimationSprite(misil, 1, false, Animations.MoveTo(0.6f, Convert.ToInt32(playerSprite.PositionX) + oriX + posXDest, Convert.ToInt32(playerSprite.PositionY) + oriY + posYDest + 250, "1.1"));
                    Animations.SequenceAnimationSprite(misil, 1, false, WaitAction(0.2f), Animations.ZoomTo(0.4f, 0, 0, "1.1"));
                });
                var addBomb = new CCCallFunc(delegate
                {
                    Animations.SequenceAnimationSprite(bomba, 1, false, Animations.ZoomTo(0.4f, MainActivity.ConvertScreenSize(1.2f, "width"), MainActivity.ConvertScreenSize(1.2f, "height"), "1.1"));
                });
                var explosion = new CCCallFunc(delegate
                {
                    // Frames play at 0.1 s each while the bomb fades out between 0.4 s and 0.6 s.
                    var animate = new CCAnimate(new CCAnimation(spriteSheetTest.Frames, 0.1f));
                    bomba.RunActions(new CCFiniteTimeAction[] { animate });

                    SequenceAnimationSprite(bomba, 1, false, WaitAction(0.4f), Animations.OpacityTo(0.2f, 0, "1.1"));
                });
                // Shrinks the bomb, then removes the bomb, the missile and the list entry
                // together, so both sprites live until the end of the chain.
                var removeMissil = new CCCallFunc(delegate
                {
                    var removeBomb = new CCCallFunc(delegate
                    {
                        bomba.RemoveFromParent(true);
                        misil.RemoveFromParent(true);
                        additionalBombs.Remove(bomba);
                    });
                    SequenceAnimationSprite(bomba, 1, false, Animations.ZoomTo(0.3f, 0, 0, "1.1"), WaitAction(0.3f), removeBomb);
                });
                // The whole timeline runs on the bomb sprite, which carries every callback for
                // both sprites.
                SequenceAnimationSprite(bomba, 1, false, WaitAction(delay), moveMissile, WaitAction(0.6f), addBomb, WaitAction(0.35f), explosion, WaitAction(0.7f), removeMissil);
        }
        /// <summary>
        /// Fires a single large missile from the player's start area to a target 56.34 percent of
        /// screenTop up. The missile launches at 0.7 s and flies for 1.4 s. At 1.2 s the bomb grows
        /// with exploL1. At 1.55 s the missile is removed mid-flight, the frames play and the
        /// screen flashes. The shrink starts at 1.85 s and removal follows at 2.45 s.
        /// </summary>
        public void BlueBomb1(Player player)
        {
            player.timeSpecial = 1;

            var misil = new CCSprite("Player/BluePlayer/misil_bomba1")
            {
                ScaleX = MainActivity.ConvertScreenSize(5f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(5f, "height"),
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 25),
                AnchorPoint = CCPoint.AnchorMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                Opacity = 0
            };
            base.AddChild(misil, 0);

            CCSpriteSheet spriteSheetTest = new CCSpriteSheet("Player/BluePlayer/bomba1.plist");
            CCSprite bomba = new CCSprite()
            {
                ScaleX = 0,
                ScaleY = 0,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 56.34f),
                AnchorPoint = CCPoint.AnchorMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                SpriteFrame = spriteSheetTest.Frames[0],
                Opacity = 255
            };
            // Goes into bombs, not additionalBombs, which keeps the specials apart from the
            // StandardBomb volleys.
            bombs.Add(bomba);
            base.AddChild(bomba, 0);



            var moveMissile = new CCCallFunc(delegate
            {
                misil.Opacity = 255;
                Animations.SequenceAnimationSprite(misil, 1, false, Animations.MoveTo(1.4f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 50)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 56.34f)), "1.2"));
                // The shrink starts 0.3 s into the flight and ends at 0.8 s, just before the
                // explosion removes the sprite 0.85 s into the flight.
                Animations.SequenceAnimationSprite(misil, 1, false, WaitAction(0.3f), Animations.ZoomTo(0.5f, 0, 0, "1.1"));
            });
            var addBomb = new CCCallFunc(delegate
            {
                WingsSavior.Menu.TextMenuLayer.PlayMySound(this.mySoundPool, this.exploL1, 300.3f, 300.3f);
                Animations.SequenceAnimationSprite(bomba, 1, false, Animations.ZoomTo(0.4f, MainActivity.ConvertScreenSize(2.5f, "width"), MainActivity.ConvertScreenSize(2.5f, "height"), "1.1"));
            });
            var explosion = new CCCallFunc(delegate
            {
                misil.RemoveFromParent(true);
                var animate = new CCAnimate(new CCAnimation(spriteSheetTest.Frames, 0.1f));
                bomba.RunActions(new CCFiniteTimeAction[] { animate });

                // The fade starts 0.4 s after the explosion, while the frame animation is still
                // running.
                SequenceAnimationSprite(bomba, 1, false, WaitAction(0.4f), Animations.OpacityTo(0.2f, 0, "1.1"));
                WhiteEffect();
            });
            var removeMissil = new CCCallFunc(delegate
            {
                
                var removeBomb = new CCCallFunc(delegate
                {
                    bomba.RemoveFromParent(true);
                    bombs.Remove(bomba);
                });
                SequenceAnimationSprite(bomba, 1, false, Animations.ZoomTo(0.3f, 0, 0, "1.1"), WaitAction(0.3f), removeBomb);
            });
            SequenceAnimationSprite(bomba, 1, false, WaitAction(0.7f), moveMissile, WaitAction(0.5f), addBomb, WaitAction(0.35f), explosion, WaitAction(0.3f), removeMissil);
        }

        /// <summary>
        /// Fires a spinning missile that grows instead of shrinking. It starts visible and at once
        /// rotates to 1200 degrees over 1.5 s, moves to the target in 1 s and zooms to 0.5. At 1.4
        /// s the bomb grows to scale 4. At 1.75 s the missile is removed, the frames play, the
        /// screen flashes and exploL3 sounds. At 2.45 s the bomb flattens, and it is removed at
        /// 3.55 s.
        /// </summary>
        public void BlueBomb3(Player player)
        {
            player.timeSpecial = 1;

            var misil = new CCSprite("Player/BluePlayer/misil_bomba3")
            {
                ScaleX = MainActivity.ConvertScreenSize(1f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1f, "height"),
                PositionX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 50)),
                PositionY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 25)),
                AnchorPoint = CCPoint.AnchorMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                Opacity = 255
            };
            base.AddChild(misil, 0);

            CCSpriteSheet spriteSheetTest = new CCSpriteSheet("Player/BluePlayer/bomba3.plist");
            CCSprite bomba = new CCSprite()
            {
                ScaleX = 0,
                ScaleY = 0,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 56.34f),
                AnchorPoint = CCPoint.AnchorMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                SpriteFrame = spriteSheetTest.Frames[0],
                Opacity = 255
            };
            bombs.Add(bomba);
            base.AddChild(bomba, 0);

            var moveMissile = new CCCallFunc(delegate
            {
                Animations.SequenceAnimationSprite(misil, 1, false, Animations.RotateTo(1.5f, 1200, "1.1"));
                Animations.SequenceAnimationSprite(misil, 1, false, Animations.MoveTo(1, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 50)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 56.34f)), "1.1"));
                Animations.SequenceAnimationSprite(misil, 1, false, Animations.ZoomTo(1.5f, MainActivity.ConvertScreenSize(0.5f, "width"), MainActivity.ConvertScreenSize(0.5f, "width"), "1.1"));
            });
            var playSound = new CCCallFunc(delegate
            {
                WingsSavior.Menu.TextMenuLayer.PlayMySound(this.mySoundPool, this.exploL3, 200.3f, 200.3f);

            });
            var addBomb = new CCCallFunc(delegate
            {
                Animations.SequenceAnimationSprite(bomba, 1, false, Animations.ZoomTo(0.4f, MainActivity.ConvertScreenSize(4f, "width"), MainActivity.ConvertScreenSize(4f, "height"), "1.1"));
            });
            var explosion = new CCCallFunc(delegate
            {
                misil.RemoveFromParent(true);
                var animate = new CCAnimate(new CCAnimation(spriteSheetTest.Frames, 0.1f));
                bomba.RunActions(new CCFiniteTimeAction[] { animate });
                WhiteEffect();
            });
            var removeMissil = new CCCallFunc(delegate
            {
                var removeBomb = new CCCallFunc(delegate
                {
                    bomba.RemoveFromParent(true);
                    bombs.Remove(bomba);
                });
                // Over 0.8 s, zooms X to the width-converted 100 while Y goes to 0, stretching the
                // blast into a flat line before removal.
                SequenceAnimationSprite(bomba, 1, false, Animations.ZoomTo(0.8f, MainActivity.ConvertScreenSize(100f, "width"), 0, "1.1"), WaitAction(0.3f), removeBomb);
            });
            // There is no opening wait, so moveMissile fires at once, and playSound follows the
            // explosion with no gap.
            SequenceAnimationSprite(bomba, 1, false, moveMissile, WaitAction(1.4f), addBomb, WaitAction(0.35f), explosion, playSound, WaitAction(0.7f), removeMissil);
        }

        

        /// <summary>
        /// Flies a missile from (posX1, posY1) to a blast at (posX2, posY2), launching after 0.3 s
        /// plus wait. From launch: the flight takes 1.4 s and shrinks between 0.3 s and 0.8 s. At
        /// 1.1 s the bomb grows with exploL2. At 1.4 s it explodes and the screen flashes, then it
        /// shrinks at once and is removed 0.3 s later.
        /// </summary>
        public void BlueBomb2(Player player, int posX1, int posY1, int posX2, int posY2, float wait)
        {
            //wait es el retraso de la animacion hasta comenzar (delay)

            player.timeSpecial = 1;

            var misil = new CCSprite("Player/BluePlayer/misil_bomba2")
            {
                ScaleX = MainActivity.ConvertScreenSize(5f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(5f, "height"),
                PositionX = posX1,
                PositionY = posY1,
                AnchorPoint = CCPoint.AnchorMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                Opacity = 0
            };
            base.AddChild(misil, 0);

            CCSpriteSheet spriteSheetTest = new CCSpriteSheet("Player/BluePlayer/bomba2.plist");
            CCSprite bomba = new CCSprite()
            {
                ScaleX = 0,
                ScaleY = 0,
                PositionX = posX2,
                PositionY = posY2,
                AnchorPoint = CCPoint.AnchorMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                SpriteFrame = spriteSheetTest.Frames[0],
                Opacity = 255
            };
            bombs.Add(bomba);
            base.AddChild(bomba, 0);

            var moveMissile = new CCCallFunc(delegate
            {
                misil.Opacity = 255;
                // The bomb is already at opacity 255 from creation; its scale of 0 keeps it hidden
                // until addBomb runs.
                bomba.Opacity = 255;
                Animations.SequenceAnimationSprite(misil, 1, false, Animations.MoveTo(1.4f, posX2, posY2, "1.1"));
                Animations.SequenceAnimationSprite(misil, 1, false, WaitAction(0.3f), Animations.ZoomTo(0.5f, 0, 0, "1.1"));
            });
            var addBomb = new CCCallFunc(delegate
            {
                WingsSavior.Menu.TextMenuLayer.PlayMySound(this.mySoundPool, this.exploL2, 300.3f, 300.3f);
                Animations.SequenceAnimationSprite(bomba, 1, false, Animations.ZoomTo(0.4f, MainActivity.ConvertScreenSize(3f, "width"), MainActivity.ConvertScreenSize(3f, "height"), "1.1"));
            });
            var explosion = new CCCallFunc(delegate
            {
                misil.RemoveFromParent(true);
                var animate = new CCAnimate(new CCAnimation(spriteSheetTest.Frames, 0.1f));
                bomba.RunActions(new CCFiniteTimeAction[] { animate });
                WhiteEffect();
            });
            var removeMissil = new CCCallFunc(delegate
            {
                var removeBomb = new CCCallFunc(delegate
                {
                    bomba.RemoveFromParent(true);
                    bombs.Remove(bomba);
                });
                // There is no wait between the shrink and removeBomb, so the frame animation is
                // cut short after 0.3 s.
                SequenceAnimationSprite(bomba, 1, false, Animations.ZoomTo(0.3f, 0, 0, "1.1"), removeBomb);
            });
            // Two waits in a row: a fixed 0.3 s lead, then the stagger for this missile.
            SequenceAnimationSprite(bomba, 1, false, WaitAction(0.3f), WaitAction(wait), moveMissile, WaitAction(1.1f), addBomb, WaitAction(0.3f), explosion, removeMissil);
        }
        /// <summary>
        /// counter picks the special: 1 gives one large bomb, 2 gives three staggered bombs, and 3
        /// gives the spinning bomb. Other values only play the whistle. For every counter, the
        /// whistle is scheduled on playerSprite 1 s after the call.
        /// </summary>
        public void BlueBomb(Player player, int counter)
        {
            var directSound = new CCCallFunc(delegate
            {
                WingsSavior.Menu.TextMenuLayer.PlayMySound(this.mySoundPool, this.specialSoundSilbido, 0.8f, 0.8f);
            });
            SequenceAnimationSprite(playerSprite, 1, false, WaitAction(1f), directSound);

            if (counter == 1)
            {
                BlueBomb1(player);
            }
            else if(counter == 2)
            {
                // Each missile has the same X at start and target, so it flies straight along Y.
                // Launches are staggered by 0, 0.3 and 0.5 s.
                BlueBomb2(player, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 48)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 28)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 48)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 56)), 0f);
                BlueBomb2(player, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 28)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 44)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 28)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 68)), 0.3f);
                BlueBomb2(player, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 64)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 33)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 64)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 65)), 0.5f);
            }
            else if(counter == 3)
            {
                BlueBomb3(player);
            }
        }

        /// <summary>
        /// Used for the red player only: three looping ray animations, each anchored at its bottom
        /// on playerSprite. They are kept at ScaleX 0, so they stay invisible until RedRayAnimation
        /// widens one. Each sheet plays at 0.1 s a frame, forever. RedRayAnimation repeats the
        /// ScaleY values 1.61, 1.62 and 1.63; if the two ever differ, a ray changes height while it
        /// zooms.
        /// </summary>
        public void AddRays()
        {
            CCSpriteSheet spriteSheetTest = new CCSpriteSheet("Player/RedPlayer/special_ray1.plist");
            this.ray1 = new CCSprite()
            {
                ScaleX = 0,
                ScaleY = MainActivity.ConvertScreenSize(1.61f, "width"),
                PositionX = playerSprite.PositionX,
                PositionY = playerSprite.PositionY + 5,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                SpriteFrame = spriteSheetTest.Frames[0],
                Opacity = 255
            };
            rays.Add(this.ray1);
            base.AddChild(this.ray1, 0);
            var rayAnim1 = new CCAnimate(new CCAnimation(spriteSheetTest.Frames, 0.1f));
            var rayRepeat1 = new CCRepeatForever(rayAnim1);
            this.ray1.RunActions(new CCFiniteTimeAction[] { rayRepeat1 });


            CCSpriteSheet spriteSheetTest2 = new CCSpriteSheet("Player/RedPlayer/special_ray2.plist");
            this.ray2 = new CCSprite()
            {
                ScaleX = 0,
                ScaleY = MainActivity.ConvertScreenSize(1.62f, "width"),
                PositionX = playerSprite.PositionX,
                PositionY = playerSprite.PositionY + 0,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                SpriteFrame = spriteSheetTest2.Frames[0],
                Opacity = 255
            };
            rays.Add(this.ray2);
            base.AddChild(this.ray2, 0);
            var rayAnim2 = new CCAnimate(new CCAnimation(spriteSheetTest2.Frames, 0.1f));
            var rayRepeat2 = new CCRepeatForever(rayAnim2);
            this.ray2.RunActions(new CCFiniteTimeAction[] { rayRepeat2 });


            CCSpriteSheet spriteSheetTest3 = new CCSpriteSheet("Player/RedPlayer/special_ray3.plist");
            this.ray3 = new CCSprite()
            {
                ScaleX = 0,
                ScaleY = MainActivity.ConvertScreenSize(1.63f, "width"),
                PositionX = playerSprite.PositionX,
                PositionY = playerSprite.PositionY + 0,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                SpriteFrame = spriteSheetTest3.Frames[0],
                Opacity = 255
            };
            rays.Add(this.ray3);
            base.AddChild(this.ray3, 0);
            var rayAnim3 = new CCAnimate(new CCAnimation(spriteSheetTest3.Frames, 0.1f));
            var rayRepeat3 = new CCRepeatForever(rayAnim3);
            this.ray3.RunActions(new CCFiniteTimeAction[] { rayRepeat3 });
        }

        /// <summary>
        /// Sets specialActivated and readyToFire at once. After 0.9 s it widens the chosen ray with
        /// its sound and holds it for duration seconds. It then narrows the ray and clears
        /// readyToFire, isUsingSpecial and specialActivated. An unmatched type string animates
        /// nothing but still clears the flags at the end.
        /// </summary>
        public void RedRayAnimation(Player player, string type, float duration)
        {
            player.playerCharacteristics.specialActivated = true;
            player.readyToFire = true;
            // This starting value is overwritten inside the callback before any use.
            float sizeX = MainActivity.ConvertScreenSize(1.2f, "width");

            // Width targets of 0.5, 0.9 and 1.2 (converted) make each higher ray wider. The
            // widening takes 0.5 s.
            var addSpecialRay1 = new CCCallFunc(delegate
            {
                switch (type)
                {
                    case "special_ray1":
                        WingsSavior.Menu.TextMenuLayer.PlayMySound(this.mySoundPool, this.specialSoundRayo, 0.3f, 0.3f);
                        sizeX = MainActivity.ConvertScreenSize(0.5f, "width");
                        SequenceAnimationSprite(ray1, 1, false, Animations.ZoomTo(0.5f, sizeX, MainActivity.ConvertScreenSize(1.61f, "width"), "1.1"));
                        break;

                    case "special_ray2":
                        WingsSavior.Menu.TextMenuLayer.PlayMySound(this.mySoundPool, this.specialSoundRayo2, 0.3f, 0.3f);
                        sizeX = MainActivity.ConvertScreenSize(0.9f, "width");
                        SequenceAnimationSprite(ray2, 1, false, Animations.ZoomTo(0.5f, sizeX, MainActivity.ConvertScreenSize(1.62f, "width"), "1.1"));
                        break;

                    case "special_ray3":
                        WingsSavior.Menu.TextMenuLayer.PlayMySound(this.mySoundPool, this.specialSoundRayo3, 0.3f, 0.3f);
                        sizeX = MainActivity.ConvertScreenSize(1.2f, "width");
                        SequenceAnimationSprite(ray3, 1, false, Animations.ZoomTo(0.5f, sizeX, MainActivity.ConvertScreenSize(1.63f, "width"), "1.1"));
                        break;
                }
            }); //Ray growing on x axis

            // Narrows the ray back to ScaleX 0 over 0.5 s, but the flags are cleared at once,
            // before the narrowing finishes.
            var removeSpecialRay1 = new CCCallFunc(delegate
            {
                switch (type)
                {
                    case "special_ray1":
                        SequenceAnimationSprite(ray1, 1, false, Animations.ZoomTo(0.5f, 0, MainActivity.ConvertScreenSize(1.61f, "width"), "1.1"));
                        break;

                    case "special_ray2":
                        SequenceAnimationSprite(ray2, 1, false, Animations.ZoomTo(0.5f, 0, MainActivity.ConvertScreenSize(1.62f, "width"), "1.1"));
                        break;

                    case "special_ray3":
                        SequenceAnimationSprite(ray3, 1, false, Animations.ZoomTo(0.5f, 0, MainActivity.ConvertScreenSize(1.63f, "width"), "1.1"));
                        break;
                }
                player.readyToFire = false;
                player.isUsingSpecial = false;
                player.playerCharacteristics.specialActivated = false;
            });

            // The timer runs on the sprite of listNormal[0][0]. With counter 2, for example, the
            // ray widens at 0.9 s and starts closing at 3.9 s.
            SequenceAnimationSprite(player.playerMovement.listNormal[0][0].Sprite, 1, false, WaitAction(0.9f), addSpecialRay1, WaitAction(duration), removeSpecialRay1);
        }
        /// <summary>
        /// counter values 1, 2 and 3 map to rays 1 to 3, held for 2, 3 and 4 s. Any other counter
        /// does nothing and leaves the flags as they were.
        /// </summary>
        public void RedRay(Player player, int counter)
        {
            if(counter == 1)
            {
                RedRayAnimation(player, "special_ray1", 2);
            }
            else if (counter == 2)
            {
                RedRayAnimation(player, "special_ray2", 3);
            }
            else if (counter == 3)
            {
                RedRayAnimation(player, "special_ray3", 4);
            }
        }
        /// <summary>
        /// Picks the sprite, scale and enemy damage from the rank-star count. 0 stars gives 18, 1
        /// star 23, 2 stars 28, and 3 or more gives 33 plus two side shots and a lightning burst.
        /// Only rank 0 uses the screen-relative offset; higher ranks place the bullet a fixed 40
        /// units above posY.
        /// </summary>
        public void RedPlayerBullet(Player player, string bulletType, float posX, float posY, float sizeX, float sizeY, float sizeXMaxFactor)
        {
            var bulletOffsetY = MainActivity.GiveMePercentage(MainActivity.screenTop, 3.52f);

            // This is the rank 0 scale; each higher branch overwrites it with a larger value.
            var size = MainActivity.ConvertScreenSize(0.5f, "width");
            if (player.playerCommon.rankStars.Count == 0)
            {
                player.playerType.danoEnemigo = 18;
                bulletType = "Player/RedPlayer/red_bullet_rank0";
                CCSprite bala = new CCSprite(bulletType)
                {
                    Scale = size,
                    PositionX = posX,
                    PositionY = posY + bulletOffsetY,
                    Opacity = 255,
                    AnchorPoint = CCPoint.AnchorMiddleBottom,
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                };
                balas.Add(bala);
                base.AddChild(bala, 0);
            }
            else if (player.playerCommon.rankStars.Count == 1)
            {
                player.playerType.danoEnemigo = 23;
                size = MainActivity.ConvertScreenSize(2.2f, "width");
                CCSprite bala = new CCSprite("Player/RedPlayer/red_bullet_rank1")
                {
                    Scale = size,
                    PositionX = posX,
                    PositionY = posY + 40,
                    Opacity = 255,
                    AnchorPoint = CCPoint.AnchorMiddleBottom,
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                };
                balas.Add(bala);
                base.AddChild(bala, 0);
            }
            else if (player.playerCommon.rankStars.Count == 2)
            {
                player.playerType.danoEnemigo = 28;
                size = MainActivity.ConvertScreenSize(2.4f, "width");
                CCSprite bala = new CCSprite("Player/RedPlayer/red_bullet_rank2")
                {
                    Scale = size,
                    PositionX = posX,
                    PositionY = posY + 40,
                    Opacity = 255,
                    AnchorPoint = CCPoint.AnchorMiddleBottom,
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                };
                balas.Add(bala);
                base.AddChild(bala, 0);
            }
            else if (player.playerCommon.rankStars.Count >= 3)
            {
                player.playerType.danoEnemigo = 33;
                size = MainActivity.ConvertScreenSize(2.6f, "width");
                CCSprite bala = new CCSprite("Player/RedPlayer/red_bullet_rank2")
                {
                    Scale = size,
                    PositionX = posX,
                    PositionY = posY + 40,
                    Opacity = 255,
                    AnchorPoint = CCPoint.AnchorMiddleBottom,
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                };
                balas.Add(bala);
                base.AddChild(bala, 0);
                // The side shots sit 20 units to either side and 10 units up, sharing the main
                // bullet's scale.
                CCSprite bala2 = new CCSprite("Player/RedPlayer/blue_bullet")
                {
                    Scale = size,
                    PositionX = posX - 20,
                    PositionY = posY + 10,
                    Opacity = 255,
                    AnchorPoint = CCPoint.AnchorMiddleBottom,
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                };
                balas.Add(bala2);
                base.AddChild(bala2, 0);
                CCSprite bala3 = new CCSprite("Player/RedPlayer/blue_bullet")
                {
                    Scale = size,
                    PositionX = posX + 20,
                    PositionY = posY + 10,
                    Opacity = 255,
                    AnchorPoint = CCPoint.AnchorMiddleBottom,
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                };
                balas.Add(bala3);
                base.AddChild(bala3, 0);
                // Allows one lightning at a time: it is removed after 1 s and the flag clears 0.5
                // s later. While firing continues, a new one can therefore start at most every 1.5
                // s.
                if (this.isLighting1 == false)
                {
                    this.isLighting1 = true;
                    CCSpriteSheet spriteSheetTest = new CCSpriteSheet("Player/RedPlayer/lighting.plist");
                    var lighting = new CCSprite()
                    {
                        ScaleX = MainActivity.ConvertScreenSize(1.01f, "width"),
                        ScaleY = MainActivity.ConvertScreenSize(2.5f, "height"),
                        PositionX = posX,
                        PositionY = posY,
                        AnchorPoint = CCPoint.AnchorMiddleBottom,
                        BlendFunc = CCBlendFunc.NonPremultiplied,
                        SpriteFrame = spriteSheetTest.Frames[0],
                        Opacity = 255
                    };
                    // Kept in rays for the second it is shown, next to the three special rays.
                    rays.Add(lighting);
                    base.AddChild(lighting, 0);
                    var anim = new CCAnimate(new CCAnimation(spriteSheetTest.Frames, 0.1f));
                    var rep = new CCRepeatForever(anim);

                    lighting.RunActions(new CCFiniteTimeAction[] { rep });

                    var removeLighting = new CCCallFunc(delegate
                    {
                        rays.Remove(lighting);
                        lighting.RemoveFromParent(true);
                    });
                    var restartLighting = new CCCallFunc(delegate
                    {
                        this.isLighting1 = false;
                    });
                    // The timer runs on the hidden playerSprite, so the chain does not depend on
                    // the lightning sprite it removes.
                    SequenceAnimationSprite(playerSprite, 1, false, WaitAction(1), removeLighting, WaitAction(.5f), restartLighting);
                }
            }
           
        }
        /// <summary>
        /// Moves the sprite by moveY units along Y; a negative value moves it down.
        /// </summary>
        public void MoveRedBullet(CCSprite bala, int moveY)
        {
            bala.PositionY += moveY;
        }
        public void MoveYellowBullet(CCSprite bala, int moveY)
        {
            // A yellow bullet whose ScaleX is exactly 1.3 stays put; any other ScaleX moves by
            // moveY.
            if(bala.ScaleX != 1.3f)
                bala.PositionY += moveY;
        }

        /// <summary>
        /// Uses the same single step as MoveRedBullet, with no scale check.
        /// </summary>
        public void MoveBlueBullet(CCSprite bala, int moveY)
        {
            bala.PositionY += moveY;
        }
    }
}

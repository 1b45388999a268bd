/*
 * Creates enemy bullet sprites on this layer and starts their motion and effects. AddBullet turns
 * a bullet kind into an asset path, a scale, a motion kind and two flags. It then builds the
 * sprite, adds it both as a child and to the shared balas list, and runs the motion through
 * AnimationType and the SequenceAnimationSprite, MoveTo, ZoomTo, RotateBy and WaitAction helpers
 * inherited from Animations. Only the cono and ray bullets remove themselves from balas and the
 * scene; every other sprite stays in balas until outside code removes it.
 */
using CocosSharp;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;

namespace WingsSavior.Common.Layers
{
    public class BulletsEnemy : Animations
    {
        /// <summary>
        /// Loaded only by the bullet_beach_super_torreta case and kept across calls; the animated
        /// branch reads its Frames, so it must be set whenever isBalaAnimated is true.
        /// </summary>
        CCSpriteSheet spriteSheetBullet;
        /// <summary>
        /// Live bullets of this layer, shared by reference with callers of GetBullets; entries are
        /// added by AddBullet and removed here only by the cono and ray callbacks.
        /// </summary>
        public List<CCSprite> balas;
        /// <summary>
        /// Fields, not locals: each matched case overwrites both, but a bulletType that matches no
        /// case keeps the values from the previous AddBullet call.
        /// </summary>
        public bool isBalaRotating, isBalaAnimated;
        public bool finishedMaxLevelSequence;

        public BulletsEnemy()
        {
            this.balas = new List<CCSprite>();
        }

        /// <summary>
        /// Spawns one bullet at (posX, posY) aimed at (destinationX, destinationY); bulletType is
        /// reused, first as the kind key and then as the texture path given to the CCSprite
        /// constructor.
        /// </summary>
        public void AddBullet(string bulletType, float posX, float posY, float destinationX, float destinationY, float bulletSpeed)
        {
            // Defaults are screen-converted scales that stand for the kinds that do not override
            // them, such as bullet_soldier, which keeps all three.
            float bulletHeight = MainActivity.ConvertScreenSize(0.2f, "height");
            // bulletWidth is only a source value here: the police, police2 and apache cases copy
            // it into both scales, so those bullets get the converted 2.1 in both directions.
            float bulletWidth = MainActivity.ConvertScreenSize(2.1f, "width");
            float bulletScaleX = MainActivity.ConvertScreenSize(0.2f, "width");
            // Selects the motion switch below; it stays empty for an unmatched kind, which then
            // takes the default downward move.
            string bulletMove = "";
            // Set to "type" only by bullet_pinza, which hides that sprite after it is built.
            string bulletIsInvisible = "";

            // An unknown kind matches no case, so the sprite is built from the raw bulletType
            // string with the default scales and the flag values left from the last call.
            switch (bulletType)
            {
                case "drill":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = false;
                    bulletMove = "bullet_drill";
                    bulletScaleX = MainActivity.ConvertScreenSize(1.35f, "width");
                    bulletHeight = MainActivity.ConvertScreenSize(1.35f, "height");
                    // The drill uses the boat texture, but its motion case hides it and never
                    // moves it.
                    bulletType = "Beach/Elementos/bullet_boat";
                    break;
                case "bullet_cono":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = true;
                    bulletMove = "bullet_directed";
                    bulletScaleX = MainActivity.ConvertScreenSize(0.2f, "width");
                    bulletHeight = MainActivity.ConvertScreenSize(0.3f, "height");
                    bulletType = "Planet/Enemies/bullet_cono";
                    break;
                case "bullet_super_rayo":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = false;
                    bulletMove = "bullet_rayo";
                    bulletType = "Planet/Boss/super_ray";
                    bulletWidth = 1;
                    // Width scale starts at zero; the bullet_rayo motion case later widens it and
                    // then shrinks it again.
                    bulletScaleX = MainActivity.ConvertScreenSize(0, "width");
                    bulletHeight = MainActivity.ConvertScreenSize(4.3f, "height");
                    break;
                case "canon_bullet":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = false;
                    bulletMove = "canon_bullet";
                    bulletType = "Forest/Boss/canon_bullet";
                    bulletScaleX = MainActivity.ConvertScreenSize(2.5f, "width");
                    bulletHeight = MainActivity.ConvertScreenSize(2.2f, "height");
                    break;
                case "bullet_crystal":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = false;
                    bulletMove = "bullet_train";
                    bulletType = "Planet/Boss/bullet_rayo";
                    bulletScaleX = MainActivity.ConvertScreenSize(2, "width");
                    bulletHeight = MainActivity.ConvertScreenSize(1.7f, "height");
                    break;
                case "bullet_train":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = false;
                    bulletMove = "bullet_train";
                    bulletType = "Mountains/bullet_train";
                    bulletScaleX = MainActivity.ConvertScreenSize(2, "width");
                    bulletHeight = MainActivity.ConvertScreenSize(1.7f, "height");
                    break;
                case "bullet_beam":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = false;
                    bulletMove = "bullet_beam";
                    bulletType = "Planet/Boss/bullet_beam";
                    // Both scales start at zero, so the bullet is invisible until the ZoomTo in
                    // the bullet_beam motion case grows it.
                    bulletScaleX = 0;
                    bulletHeight = 0;
                    break;
                case "bullet_beam2":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = false;
                    bulletMove = "bullet_beam2";
                    bulletType = "Planet/Boss/bullet_beam2";
                    bulletScaleX = 0;
                    bulletHeight = 0;
                    break;
                case "bullet_long":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = false;
                    bulletMove = "bullet_train";
                    bulletType = "City/Boss/bullet_long";
                    bulletScaleX = MainActivity.ConvertScreenSize(5.5f, "width");
                    bulletHeight = MainActivity.ConvertScreenSize(4, "height");
                    break;
                case "bullet_normal_ray":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = false;
                    bulletMove = "bullet_train";
                    bulletType = "Space/bullet_rayo";
                    bulletScaleX = MainActivity.ConvertScreenSize(2, "width");
                    bulletHeight = MainActivity.ConvertScreenSize(2, "height");
                    break;
                case "bullet_rayo":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = false;
                    bulletMove = "bullet_rayo";
                    bulletType = "Space/bullet_ray";
                    bulletWidth = 1;
                    bulletScaleX = MainActivity.ConvertScreenSize(0, "width");
                    bulletHeight = MainActivity.ConvertScreenSize(4.3f, "height");
                    break;
                case "bullet_torreta":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = true;
                    bulletMove = "bullet_directed";
                    bulletType = "Mountains/bullet_torreta";
                    bulletScaleX = MainActivity.ConvertScreenSize(3.1f, "width");
                    bulletHeight = MainActivity.ConvertScreenSize(3.5f, "height");
                    break;
                case "bullet_boat":
                    // A raw value, not passed through ConvertScreenSize, so this bullet keeps the
                    // same scale on every screen size.
                    bulletWidth = 0.6f;
                    this.isBalaAnimated = false;
                    this.isBalaRotating = true;
                    bulletMove = "bullet_directed";
                    bulletType = "Beach/Elementos/bullet_boat";
                    bulletScaleX = bulletWidth;
                    bulletHeight = bulletWidth;
                    break;
                case "bullet_police":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = true;
                    bulletMove = "bullet_directed";
                    bulletType = "City/bullet_police";
                    bulletScaleX = bulletWidth;
                    bulletHeight = bulletWidth;
                    break;
                case "bullet_police2":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = true;
                    bulletMove = "bullet_directed";
                    bulletType = "City/bullet_police2";
                    bulletScaleX = bulletWidth;
                    bulletHeight = bulletWidth;
                    break;
                case "bullet_helicopter":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = true;
                    bulletMove = "bullet_helicopter";
                    bulletType = "City/bullet_helicopter";
                    bulletScaleX = MainActivity.ConvertScreenSize(1.92f, "width");
                    bulletHeight = MainActivity.ConvertScreenSize(1.72f, "height");
                    break;
                case "bullet_apache":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = false;
                    bulletMove = "bullet_apache";
                    bulletType = "Forest/bullet";
                    bulletScaleX = bulletWidth;
                    bulletHeight = bulletWidth;
                    break;
                case "bullet_pinza":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = false;
                    bulletMove = "bullet_apache";
                    bulletType = "Forest/bullet";
                    bulletIsInvisible = "type";
                    bulletScaleX = MainActivity.ConvertScreenSize(4.1f, "width");
                    // Both scales come from the "width" conversion, unlike the other cases, which
                    // use "height" for the Y scale.
                    bulletHeight = MainActivity.ConvertScreenSize(4.1f, "width");
                    break;
                case "bullet_soldier":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = false;
                    bulletMove = "bullet_directed";
                    bulletType = "Forest/bulletSoldier";
                    break;
                case "bullet_plane":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = false;
                    bulletScaleX = MainActivity.ConvertScreenSize(2.8f, "width");
                    bulletHeight = MainActivity.ConvertScreenSize(2.8f, "height");
                    bulletMove = "bullet_directed";
                    bulletType = "Mountains/bullet_plane";
                    break;
                case "bullet_beach_metralleta":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = false;
                    bulletMove = "bullet_plane";
                    bulletType = "Beach/Boss/bala_metralleta";
                    bulletScaleX = MainActivity.ConvertScreenSize(2.2f, "width");
                    bulletHeight = MainActivity.ConvertScreenSize(2.4f, "height");
                    break;
                case "bullet_beach_torreta":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = true;
                    bulletMove = "bullet_directed";
                    bulletType = "Beach/Boss/bala_torreta";
                    bulletScaleX = MainActivity.ConvertScreenSize(1.2f, "width");
                    bulletHeight = MainActivity.ConvertScreenSize(1.2f, "height");
                    break;
                case "bullet_green":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = true;
                    bulletMove = "bullet_directed";
                    bulletType = "Space/normal_bullet";
                    bulletScaleX = MainActivity.ConvertScreenSize(1.2f, "width");
                    bulletHeight = MainActivity.ConvertScreenSize(1.4f, "height");
                    break;
                case "zigzag_bullet":
                    this.isBalaAnimated = false;
                    this.isBalaRotating = true;
                    bulletMove = "bullet_directed";
                    bulletType = "Space/zigzag_bullet";
                    bulletScaleX = MainActivity.ConvertScreenSize(1.2f, "width");
                    bulletHeight = MainActivity.ConvertScreenSize(1.4f, "height");
                    break;
                case "bullet_beach_super_torreta":
                    this.isBalaAnimated = true;
                    this.isBalaRotating = false;
                    // A new sheet is loaded on each spawn of this kind and replaces the sheet held
                    // in the field.
                    this.spriteSheetBullet = new CCSpriteSheet("Beach/Boss/bala_boss_beach.plist");
                    bulletMove = "bullet_directed";
                    bulletType = "Beach/Boss/bala_boss_beach";
                    bulletScaleX = MainActivity.ConvertScreenSize(0.4f, "width");
                    bulletHeight = MainActivity.ConvertScreenSize(0.4f, "height");
                    break;

            }

            CCSprite bullet = null;

            // Animated bullets start on frame 0 of the sheet and use the bullet z-order; all
            // others load a single texture and use the lower background z-order.
            if (this.isBalaAnimated)
            {
                bullet = new CCSprite {
                    AnchorPoint = CCPoint.AnchorMiddle,
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                    ScaleX = bulletScaleX,
                    ScaleY = bulletHeight,
                    PositionX = posX,
                    PositionY = posY,
                    Opacity = 255,
                    SpriteFrame = this.spriteSheetBullet.Frames[0]
                };

                AddChild(bullet, (int)EntitiesOrder.bullet);
            
                balas.Add(bullet);

                // Loops through all sheet frames at 0.1 seconds each for as long as the sprite
                // exists.
                bullet.RunActions(new CCRepeatForever(new CCAnimate(new CCAnimation(this.spriteSheetBullet.Frames, 0.1f))));
            } else {
                bullet = new CCSprite(bulletType)
                {
                    ScaleX = bulletScaleX,
                    ScaleY = bulletHeight,
                    PositionX = posX,
                    PositionY = posY,
                    Opacity = 255,
                    AnchorPoint = CCPoint.AnchorMiddle,
                    BlendFunc = CCBlendFunc.NonPremultiplied
                };

                // Added to balas before it is attached as a child, the reverse of the animated
                // branch; both end with the sprite in the list and on the layer.
                balas.Add(bullet);

                AddChild(bullet, (int)EntitiesOrder.background);

                // Compared against the asset path because bulletType was already rewritten by the
                // switch; the cono bullet is removed from balas and its parent once the two-second
                // wait finishes.
                if (bulletType == "Planet/Enemies/bullet_cono") {
                    var removeBullet = new CCCallFunc(() => {
                        this.balas.Remove(bullet);
                        bullet.RemoveFromParent();
                    });

                    SequenceAnimationSprite(bullet, 1, false, WaitAction(2), removeBullet);
                }

                if (bulletIsInvisible == "type") {
                    bullet.Opacity = 0;
                }
            }

            // Runs after the sprite exists and after any opacity change, so every motion case acts
            // on the final sprite.
            switch (bulletMove) {
                case "bullet_train" :
                    // Top-middle anchor makes the rotation below pivot the sprite about its top
                    // edge.
                    bullet.AnchorPoint = CCPoint.AnchorMiddleTop;

                    var direction = -1;

                    // Tilt is the horizontal gap divided by 15. With posX 400 and destinationX 100
                    // the destination is left of 360 and the gap 300 gives Rotation 20. With posX
                    // 200 and destinationX 500 the gap is -300 and gives -20. With posX 600 and
                    // destinationX 500 the gap 100 is multiplied by direction, giving about -6.67.
                    // A destinationX of exactly 360 leaves Rotation at 0.
                    if((destinationX - 360) < 0) {
                        var offsetX = bullet.PositionX - destinationX;
                        if(offsetX >= 0) {
                            bullet.Rotation = offsetX/15;
                        } else {
                            bullet.Rotation = offsetX/15;
                        }
                    } else if ((destinationX - 360) > 0) {
                        var offsetX = bullet.PositionX - destinationX;
                        if(offsetX >= 0) {
                            bullet.Rotation = (offsetX/15) * direction;
                        } else {
                            bullet.Rotation = offsetX/15;
                        }
                    } else {
                        bullet.Rotation = 0;
                    }
                
                    // The tilt only orients the sprite; the movement itself is the straight MoveTo
                    // to the destination.
                    AnimationType(bullet, posX, posY, destinationX, destinationY, "bullet_directed", bulletSpeed);
                    break;
                case "bullet_beam" :
                    // Same anchor and tilt rule as bullet_train; the rotation is applied before
                    // the zoom starts.
                    bullet.AnchorPoint = CCPoint.AnchorMiddleTop;

                    var direction3 = -1;

                    if((destinationX - 360) < 0) {
                        var offsetX = bullet.PositionX - destinationX;
                        if(offsetX >= 0) {
                            bullet.Rotation = offsetX/15;
                        } else {
                            bullet.Rotation = offsetX/15;
                        }
                    } else if ((destinationX - 360) > 0) {
                        var offsetX = bullet.PositionX - destinationX;
                        if(offsetX >= 0) {
                            bullet.Rotation = (offsetX/15) * direction3;
                        } else {
                            bullet.Rotation = offsetX/15;
                        }
                    } else {
                        bullet.Rotation = 0;
                    }

                    // Grows the zero-scale sprite to the converted 1.7 size over 0.7 seconds while
                    // it moves toward the destination.
                    SequenceAnimationSprite(bullet, 0, true, ZoomTo(0.7f, MainActivity.ConvertScreenSize(1.7f, "width"), MainActivity.ConvertScreenSize(1.7f, "height"), "1.1"));
                
                    AnimationType(bullet, posX, posY, destinationX, destinationY, "bullet_directed", bulletSpeed);
                    break;
                case "bullet_beam2" :
                    // Same tilt rule as bullet_train and bullet_beam, with a smaller and faster
                    // zoom after it.
                    bullet.AnchorPoint = CCPoint.AnchorMiddleTop;

                    var direction2 = -1;

                    if((destinationX - 360) < 0) {
                        var offsetX = bullet.PositionX - destinationX;
                        if(offsetX >= 0) {
                            bullet.Rotation = offsetX/15;
                        } else {
                            bullet.Rotation = offsetX/15;
                        }
                    } else if ((destinationX - 360) > 0) {
                        var offsetX = bullet.PositionX - destinationX;
                        if(offsetX >= 0) {
                            bullet.Rotation = (offsetX/15) * direction2;
                        } else {
                            bullet.Rotation = offsetX/15;
                        }
                    } else {
                        bullet.Rotation = 0;
                    }

                    // Grows the zero-scale sprite to the converted 1.0 size over 0.5 seconds.
                    SequenceAnimationSprite(bullet, 0, true, ZoomTo(0.5f, MainActivity.ConvertScreenSize(1, "width"), MainActivity.ConvertScreenSize(1, "height"), "1.1"));

                    AnimationType(bullet, posX, posY, destinationX, destinationY, "bullet_directed", bulletSpeed);
                    break;
                // Plain straight move to the destination; the turret, boat, police, helicopter and
                // similar kinds also spin if isBalaRotating was set.
                case "bullet_directed" :
                    AnimationType(bullet, posX, posY, destinationX, destinationY, "bullet_directed", bulletSpeed);
                    break;
                case "bullet_rayo" :
                    // The ray never moves; it is anchored at its top and only changes width at the
                    // spawn point.
                    bullet.AnchorPoint = CCPoint.AnchorMiddleTop;

                    // Detaches the sprite and then drops it from balas, the reverse of the cono
                    // callback's order.
                    var removeBullet6 = new CCCallFunc(() => {
                        bullet.RemoveFromParent();
                        this.balas.Remove(bullet);
                    });

                    // Widens the zero-width ray to the converted 1.3 width over 0.5 seconds while
                    // the height stays at the converted 4.3.
                    SequenceAnimationSprite(bullet, 1, false, ZoomTo(0.5f, MainActivity.ConvertScreenSize(1.3f, "width"), MainActivity.ConvertScreenSize(4.3f, "height"), "1.1"));
                
                    // After a three-second wait the width shrinks back to zero, and the callback
                    // then removes the ray.
                    SequenceAnimationSprite(bullet, 1, false, WaitAction(3), ZoomTo(0.5f, MainActivity.ConvertScreenSize(0, "width"), MainActivity.ConvertScreenSize(4.3f, "height"), "1.1"), removeBullet6);
                    break;
                case "canon_bullet":
                    // Alternates between a near-square zoom and a wider, flatter zoom, 0.5 seconds
                    // each, while the ball moves to its target.
                    SequenceAnimationSprite(bullet, 0, true, ZoomTo(0.5f, MainActivity.ConvertScreenSize(2.2f, "width"), MainActivity.ConvertScreenSize(2.2f, "height"), "1.1"), ZoomTo(0.5f, MainActivity.ConvertScreenSize(2.7f, "width"), MainActivity.ConvertScreenSize(1.7f, "height"), "1.1"));
                    AnimationType(bullet, posX, posY, destinationX, destinationY, "bullet_directed", bulletSpeed);
                    break;
                case "bullet_drill" :
                    // The drill is hidden and gets no movement here, so it stays where it spawned
                    // and in balas until outside code handles it.
                    bullet.Opacity = 0;
                    break;
                // Reached by bullet_apache, bullet_pinza and any unmatched kind; the zero
                // destination is ignored because the apache motion only falls straight down.
                default:
                    AnimationType(bullet, posX, posY, 0, 0, "bullet_apache", bulletSpeed);
                    break;
            }

            // Adds a spin of 20 degrees every 0.01 seconds on top of any motion already started.
            if(this.isBalaRotating) {
               SequenceAnimationSprite(bullet, 0, true, RotateBy(0.01f, 20, ""));
            }
        }

        /// <summary>
        /// Returns the same list object, not a copy, so changes made by a caller change this
        /// layer's bullet list.
        /// </summary>
        public List<CCSprite> GetBullets() {
            return this.balas;
        }

        /// <summary>
        /// Starts one MoveTo for the sprite, with bulletSpeed as its first argument; any type other
        /// than the two checked below starts nothing.
        /// </summary>
        public void AnimationType(CCSprite bullet, float posX, float posY, float destinationX, float destinationY, string type, float bulletSpeed)
        {
            if(type == "bullet_apache") {
                // Falls straight down to y = -1000 at the spawn column. Convert.ToInt32 rounds the
                // float to the nearest integer, with halves going to the even value, so posX 12.5
                // gives 12.
                SequenceAnimationSprite(bullet, 1, false, MoveTo(bulletSpeed, Convert.ToInt32(posX), -1000, "1.2"));

                return;
            }
            if(type == "bullet_directed") {
                // Coordinates are rounded to integers in the same way, so a target of 100.6, 40.5
                // becomes 101, 40.
                SequenceAnimationSprite(bullet, 1, false, MoveTo(bulletSpeed, Convert.ToInt32(destinationX), Convert.ToInt32(destinationY), "1.2"));
            }
        }
    }

    /// <summary>
    /// Cast to int as z-order in AddChild: background is 0 and bullet is 1, so animated bullets are
    /// drawn above the single-texture ones.
    /// </summary>
    public enum EntitiesOrder
    {
        background,
        bullet
    }
}

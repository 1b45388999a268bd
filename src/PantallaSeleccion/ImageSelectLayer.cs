/*
 * Builds the sprites of the plane-selection screen and adds two kinds of short-lived effects. The
 * constructor only creates and positions sprites. AddedToScene attaches them to this layer by
 * z-order and then starts the pass effect. Three colour variants of the small plane, stats panel,
 * vineta, large plane and name are built together, and only the first of each set starts opaque.
 * AddBullet and AddPassEffect create temporary sprites, and each one removes itself when its move
 * ends.
 */
using Android.Content;
using Android.Gms.Ads;
using CocosSharp;
using System;
using WingsSavior.Common;

namespace WingsSavior.PantallaSeleccion
{
    class ImageSelectLayer : CCLayer
    {
        /// <summary>
        /// For plane and name, the plain or 1 member loads the blue image, 2 the yellow one and 3
        /// the red one. The passEffect2 field is a different sprite from the local of the same name
        /// inside AddPassEffect.
        /// </summary>
        public CCSprite smallPlaneBlue, smallPlaneYellow, smallPlaneRed, vineta, vineta2, vineta3,
                        stats1, stats2, stats3, plane, plane2, plane3, name1, name2, name3,
                        backgroundBlueBack, backgroundBlueTop, backgroundBlueBottom, passEffect2;

        /// <summary>
        /// Nothing is attached here; every sprite waits for AddedToScene. Most scales use base +
        /// factor * base, which is base * (1 + factor). For example, ScaleX 1.25 with screenXFactor
        /// 0.2 gives 1.25 + 0.25 = 1.5. Some sprites go through ConvertScreenSize instead.
        /// </summary>
        public ImageSelectLayer() : base()
        {
            // Placed at a fixed pixel offset of (-150, -30) with a lower-left anchor, starts fully
            // transparent, and is added at z 1 in AddedToScene.
            passEffect2 = new CCSprite("PantallaSeleccion/pass_effect2")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = -150,
                PositionY = -30,
                AnchorPoint = CCPoint.AnchorLowerLeft,
                ScaleX = 0.95f + MainActivity.screenXFactor * 0.95f,
                ScaleY = 0.59f + MainActivity.screenYFactor * 0.59f,
                Opacity = 0,
            };

            // The lower-left anchor at the 0% point of both axes makes the image grow up and right
            // from the corner. Its z of 0 puts it beneath every other sprite. This sprite also
            // runs the action sequence started by AddPassEffect.
            backgroundBlueBack = new CCSprite("PantallaSeleccion/background_blue0.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 0),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 0),
                AnchorPoint = CCPoint.AnchorLowerLeft,
                ScaleX = 1.25f + MainActivity.screenXFactor * 1.25f,
                ScaleY = 0.9f + MainActivity.screenYFactor * 0.9f,
                Opacity = 255,
            };

            // The upper-left anchor at 100% of screenTop makes the image hang down from the top
            // edge. The file name includes MainActivity.language, so each language value needs its
            // own image.
            backgroundBlueTop = new CCSprite("PantallaSeleccion/background_blue_top" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 0),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 100),
                AnchorPoint = CCPoint.AnchorUpperLeft,
                ScaleX = 1.39f + MainActivity.screenXFactor * 1.39f,
                ScaleY = 1.07f + MainActivity.screenYFactor * 1.07f,
                Opacity = 255,
            };

            // Anchored at its bottom centre near 51% of the width. The negated percentage of
            // screenTop puts its base below y = 0, so part of the image lies under the bottom
            // edge.
            backgroundBlueBottom = new CCSprite("PantallaSeleccion/background_blue_bottom.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 51),
                PositionY = -MainActivity.GiveMePercentage(MainActivity.screenTop, 8),
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                ScaleX = 1.39f + MainActivity.screenXFactor * 1.39f,
                ScaleY = 1.07f + MainActivity.screenYFactor * 1.07f,
                Opacity = 255,
            };

            // The three small planes share one position, and yellow and red start at opacity 0, so
            // only blue shows at first. Blue is scaled through ConvertScreenSize, while the other
            // two use the base * (1 + factor) form.
            smallPlaneBlue = new CCSprite("PantallaSeleccion/blue_plane_small.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 2),
                PositionY = MainActivity.screenTop - MainActivity.GiveMePercentage(MainActivity.screenTop, 50),
                AnchorPoint = CCPoint.AnchorLowerLeft,
                ScaleX = MainActivity.ConvertScreenSize(1.4f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.4f, "height"),
                Opacity = 255,
            };

            smallPlaneYellow = new CCSprite("PantallaSeleccion/yellow_plane_small.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 2),
                PositionY = MainActivity.screenTop - MainActivity.GiveMePercentage(MainActivity.screenTop, 50),
                AnchorPoint = CCPoint.AnchorLowerLeft,
                ScaleX = 1.4f + MainActivity.screenXFactor * 1.4f,
                ScaleY = 1.4f + MainActivity.screenYFactor * 1.4f,
                Opacity = 0,
            };

            smallPlaneRed = new CCSprite("PantallaSeleccion/red_plane_small.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 2),
                PositionY = MainActivity.screenTop - MainActivity.GiveMePercentage(MainActivity.screenTop, 50),
                AnchorPoint = CCPoint.AnchorLowerLeft,
                ScaleX = 1.4f + MainActivity.screenXFactor * 1.4f,
                ScaleY = 1.4f + MainActivity.screenYFactor * 1.4f,
                Opacity = 0,
            };

            // The stats panels are language-specific images that share one position. stats1 starts
            // opaque and the other two start hidden.
            stats1 = new CCSprite("PantallaSeleccion/stats1" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 2),
                PositionY = MainActivity.screenTop - MainActivity.GiveMePercentage(MainActivity.screenTop, 60),
                AnchorPoint = CCPoint.AnchorLowerLeft,
                ScaleX = 1.1f + MainActivity.screenXFactor * 1.1f,
                ScaleY = 1.1f + MainActivity.screenYFactor * 1.1f,
                Opacity = 255,
            };

            stats2 = new CCSprite("PantallaSeleccion/stats2" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 2),
                PositionY = MainActivity.screenTop - MainActivity.GiveMePercentage(MainActivity.screenTop, 60),
                AnchorPoint = CCPoint.AnchorLowerLeft,
                ScaleX = 1.1f + MainActivity.screenXFactor * 1.1f,
                ScaleY = 1.1f + MainActivity.screenYFactor * 1.1f,
                Opacity = 0,
            };

            stats3 = new CCSprite("PantallaSeleccion/stats3" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 2),
                PositionY = MainActivity.screenTop - MainActivity.GiveMePercentage(MainActivity.screenTop, 60),
                AnchorPoint = CCPoint.AnchorLowerLeft,
                ScaleX = 1.1f + MainActivity.screenXFactor * 1.1f,
                ScaleY = 1.1f + MainActivity.screenYFactor * 1.1f,
                Opacity = 0,
            };

            // vineta sits at 61% of screenTop, while vineta2 and vineta3 are placed at screenTop
            // minus 60% of it. vineta2 is also one percent further right. Only vineta starts
            // visible.
            vineta = new CCSprite("PantallaSeleccion/vineta1.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 70),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 61),
                AnchorPoint = CCPoint.AnchorMiddle,
                Opacity = 255,
                ScaleX = MainActivity.ConvertScreenSize(0.8f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.8f, "height"),
            };

            vineta2 = new CCSprite("PantallaSeleccion/vineta2.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 71),
                PositionY = MainActivity.screenTop - MainActivity.GiveMePercentage(MainActivity.screenTop, 60),
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(0.8f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.8f, "height"),
                Opacity = 0,
            };

            vineta3 = new CCSprite("PantallaSeleccion/vineta3.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 70),
                PositionY = MainActivity.screenTop - MainActivity.GiveMePercentage(MainActivity.screenTop, 60),
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(0.8f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.8f, "height"),
                Opacity = 0,
            };

            // Anchored at the bottom centre, so its base rests on the chosen point. The blue plane
            // starts visible at a converted scale of 0.7. plane2 and plane3 start at 0.1 * (1 +
            // factor), at a spot offset from Constants, and at opacity 0, so they cannot be seen
            // until their opacity is raised.
            plane = new CCSprite("PantallaSeleccion/blue_plane.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 40),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 15),
                AnchorPoint = Constants.mBottom,
                Opacity = 255,
                ScaleX = MainActivity.ConvertScreenSize(0.7f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.7f, "height"),
            };

            plane2 = new CCSprite("PantallaSeleccion/yellow_plane.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = Constants.colLeft1 + 220,
                PositionY = Constants.linBot2 + 210,
                AnchorPoint = Constants.mBottom,
                Opacity = 0,
                ScaleX = 0.1f + MainActivity.screenXFactor * 0.1f,
                ScaleY = 0.1f + MainActivity.screenYFactor * 0.1f,
            };

            plane3 = new CCSprite("PantallaSeleccion/red_plane.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = Constants.colLeft1 + 220,
                PositionY = Constants.linBot2 + 210,
                AnchorPoint = Constants.mBottom,
                Opacity = 0,
                ScaleX = 0.1f + MainActivity.screenXFactor * 0.1f,
                ScaleY = 0.1f + MainActivity.screenYFactor * 0.1f,
            };

            // The names share one position. They are added at z 4, the highest in this layer, so
            // they draw over the planes and stats.
            name1 = new CCSprite("PantallaSeleccion/blue_name.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 60),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 43),
                AnchorPoint = Constants.mMiddle,
                Opacity = 255,
                ScaleX = MainActivity.ConvertScreenSize(0.8f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.8f, "height"),
            };

            name2 = new CCSprite("PantallaSeleccion/yellow_name.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 60),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 43),
                AnchorPoint = Constants.mMiddle,
                Opacity = 0,
                ScaleX = MainActivity.ConvertScreenSize(0.8f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.8f, "height"),
            };

            name3 = new CCSprite("PantallaSeleccion/red_name.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 60),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 43),
                AnchorPoint = Constants.mMiddle,
                Opacity = 0,
                ScaleX = MainActivity.ConvertScreenSize(0.8f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.8f, "height"),
            };
        }

        /// <summary>
        /// Spawns a one-off sprite whose image is named by stringType, on the given layer rather
        /// than this one. It moves the sprite to screenTop - 50 at the same x over 0.5 s and then
        /// removes it. Convert.ToInt32 rounds half to even, so posX 120.5 targets 120 and 121.5
        /// targets 122. The bullet can therefore drift up to half a unit sideways while it rises.
        /// </summary>
        public void AddBullet(CCLayer layer, string stringType, float posX, float posY)
        {
            CCSprite bullet = new CCSprite("PantallaSeleccion/" + stringType + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = posX,
                PositionY = posY,
                AnchorPoint = CCPoint.AnchorMiddle,
                ScaleX = MainActivity.ConvertScreenSize(0.6f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.7f, "height"),
                Opacity = 255,
            };

            // At z 2 on the caller's layer, so its draw order depends on what else that layer
            // holds.
            layer.AddChild(bullet, 2);

            // Removal is the last step of the bullet's own sequence, so each bullet is detached
            // once its move ends. Passing true also stops any actions still attached to it.
            CCCallFunc e = new CCCallFunc(() =>
            {
                bullet.RemoveFromParent(true);
            });

            Animations.SequenceAnimationSprite(bullet, 1, false,
                Animations.MoveTo(0.5f, Convert.ToInt32(posX), MainActivity.screenTop - 50, "1.1"),
                e);
        }

        /// <summary>
        /// Runs a0 on backgroundBlueBack followed by a one-second wait. Each time a0 runs, it
        /// builds two new sprites. Each sprite removes itself after its upward move, so repeated
        /// runs do not pile up children.
        /// </summary>
        public void AddPassEffect()
        {
            CCCallFunc a0 = new CCCallFunc(() =>
            {
                // Starts at 25% of screenTop and moves to 141% in 2.5 s. passEffect2 starts lower
                // at 18% and takes 3 s. That is 116 / 2.5 = 46.4 percent per second against 123 /
                // 3 = 41, so the lower streak is slower. With the upper-left anchor, a target
                // above 100% carries the whole sprite past the top edge.
                CCSprite passEffect1 = new CCSprite("PantallaSeleccion/pass_effect1")
                {
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                    PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 3),
                    PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 25),
                    AnchorPoint = CCPoint.AnchorUpperLeft,
                    ScaleX = MainActivity.ConvertScreenSize(1f, "width"),
                    ScaleY = MainActivity.ConvertScreenSize(1f, "height"),
                    Opacity = 255,
                };

                // This AddChild belongs to the layer, because the lambda captures this. z 1 keeps
                // the streaks under the top and bottom frame at z 2.
                AddChild(passEffect1, 1);

                CCCallFunc a1 = new CCCallFunc(() =>
                {
                    passEffect1.RemoveFromParent(true);
                });

                Animations.SequenceAnimationSprite(passEffect1, 1, false,
                    Animations.MoveTo(2.5f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 3)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 141)), "1.1"),
                    a1);

                // This local hides the passEffect2 field. The field sprite is not touched here,
                // and a2 removes only this local sprite.
                CCSprite passEffect2 = new CCSprite("PantallaSeleccion/pass_effect2")
                {
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                    PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 3),
                    PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 18),
                    AnchorPoint = CCPoint.AnchorUpperLeft,
                    ScaleX = MainActivity.ConvertScreenSize(1.4f, "width"),
                    ScaleY = MainActivity.ConvertScreenSize(1f, "height"),
                    Opacity = 255,
                };

                AddChild(passEffect2, 1);

                CCCallFunc a2 = new CCCallFunc(() =>
                {
                    passEffect2.RemoveFromParent(true);
                });

                Animations.SequenceAnimationSprite(passEffect2, 1, false,
                    Animations.MoveTo(3f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 3)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 141)), "1.1"),
                    a2);
            });

            // The sequence is run on the background sprite, which must already be in this layer,
            // so this call comes after the AddChild calls in AddedToScene.
            Animations.SequenceAnimationSprite(backgroundBlueBack, 0, true,
                a0,
                Animations.WaitAction(1));
        }

        /// <summary>
        /// Higher z draws on top: background 0, vineta sprites and the pass effect 1, top and
        /// bottom frame 2, planes, stats and small planes 3, names 4. Within one z value, the order
        /// of these calls sets the order of drawing.
        /// </summary>
        protected override void AddedToScene()
        {
            base.AddedToScene();

            AddChild(backgroundBlueBack, 0);
            AddChild(vineta, 1);
            AddChild(vineta2, 1);
            AddChild(vineta3, 1);
            AddChild(backgroundBlueTop, 2);
            AddChild(backgroundBlueBottom, 2);
            AddChild(passEffect2, 1);

            AddChild(plane, 3);
            AddChild(plane2, 3);
            AddChild(plane3, 3);
            AddChild(stats1, 3);
            AddChild(stats2, 3);
            AddChild(stats3, 3);
            AddChild(smallPlaneBlue, 3);
            AddChild(smallPlaneYellow, 3);
            AddChild(smallPlaneRed, 3);

            AddChild(name1, 4);
            AddChild(name2, 4);
            AddChild(name3, 4);

            // Started last, after backgroundBlueBack and the rest of the layer are attached.
            AddPassEffect();
        }
    }
}

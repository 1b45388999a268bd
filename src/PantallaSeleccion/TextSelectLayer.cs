/*
 * Sets up the buttons, a countdown digit, three transition sprites and a hole sprite. The
 * constructor creates the sprites and starts the countdown at once. The countdown keeps its state
 * in number and counters: a0 shows the digit for number and pushes it to the front of counters.
 * Three seconds later, a1 removes that digit and decrements number. AddedToScene attaches the
 * remaining sprites by z-order and starts their animations.
 */
using System.Collections.Generic;
using Android.Gms.Ads;
using Android.Content;
using CocosSharp;
using WingsSavior.Common;

namespace WingsSavior.PantallaSeleccion
{
    class TextSelectLayer : Animations
    {
        public CCSprite buttonGo, buttonArrow, transicionPlaneBlue, transicionPlaneYellow, transicionPlaneRed, hole;

        /// <summary>
        /// Index 0 is always the digit most recently created by a0. a1 reads and removes index 0,
        /// so a0 must run before a1, or counters[0] throws on an empty list.
        /// </summary>
        public List<CCSprite> counters = new List<CCSprite>();
        /// <summary>
        /// The digit the next a0 will show. It starts at 8 and a1 lowers it by one, so the first
        /// digit shown is 8 and the next is 7.
        /// </summary>
        public int number = 8;

        public TextSelectLayer() : base()
        {
            buttonGo = new CCSprite("PantallaSeleccion/buttonGo" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 6),
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(0.9f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.9f, "height"),
            };

            buttonArrow = new CCSprite("PantallaSeleccion/buttonArrow" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 70),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 25),
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(1.1f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.1f, "height"),
                Opacity = 220,
            };

            // The image path is built from number, so each value reached needs a matching file
            // under Hud/Numbers/HighScore/Red. The digit starts at scale 0, so the ZoomTo grows it
            // to 2.5 over 0.5 s.
            CCCallFunc a0 = new CCCallFunc(() =>
            {
                CCSprite c0 = new CCSprite($"Hud/Numbers/HighScore/Red/{number}")
                {
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                    PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                    PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 91) + 2,
                    AnchorPoint = Constants.mMiddle,
                    ScaleX = MainActivity.ConvertScreenSize(0, "width"),
                    ScaleY = MainActivity.ConvertScreenSize(0, "height"),
                };

                counters.Insert(0, c0);
                AddChild(c0, 5);

                Animations.SequenceAnimationSprite(c0, 1, false,
                    Animations.ZoomTo(0.5f, MainActivity.ConvertScreenSize(2.5f, "width"), MainActivity.ConvertScreenSize(2.5f, "height"), "1.2")
                    );
            });

            // Decrements before removal, so the next a0 loads the lower digit. This reads index 0
            // and assumes a0 has already pushed a sprite.
            CCCallFunc a1 = new CCCallFunc(() =>
            {
                number -= 1;
                counters[0].RemoveFromParent(true);
                counters.RemoveAt(0);
            });

            // Shows the 9 image but sits at opacity 0, and nothing here raises it. It serves as
            // the node that runs the a0, wait, a1 sequence.
            CCSprite counter = new CCSprite("Hud/Numbers/HighScore/Red/9")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = Constants.colRight1 - 140,
                PositionY = Constants.linTop1 - 200,
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(3, "width"),
                ScaleY = MainActivity.ConvertScreenSize(3, "height"),
                Opacity = 0
            };

            AddChild(counter, 5);

            // The 0.5 s zoom finishes within the 3 s wait, so each digit sits at full size for
            // about 2.5 s before a1 removes it.
            Animations.SequenceAnimationSprite(counter, 0, true, 
                a0,
                Animations.WaitAction(3),
                a1);


            // With y = 0 and a middle-top anchor, each transition image hangs entirely below the
            // bottom edge. Only blue starts opaque.
            transicionPlaneBlue = new CCSprite("PantallaSeleccion/transicion_blue.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = 0,
                AnchorPoint = CCPoint.AnchorMiddleTop,
                ScaleX = MainActivity.ConvertScreenSize(0.9f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.85f, "height"),
                Opacity = 255,
            };

            transicionPlaneRed = new CCSprite("PantallaSeleccion/transicion_red.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = 0,
                AnchorPoint = CCPoint.AnchorMiddleTop,
                ScaleX = MainActivity.ConvertScreenSize(0.9f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.85f, "height"),
                Opacity = 0,
            };

            transicionPlaneYellow = new CCSprite("PantallaSeleccion/transicion_yellow.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = 0,
                AnchorPoint = CCPoint.AnchorMiddleTop,
                ScaleX = MainActivity.ConvertScreenSize(0.9f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.85f, "height"),
                Opacity = 0,
            };

            hole = new CCSprite("Menu/hole.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 46),
                AnchorPoint = CCPoint.AnchorMiddle,
                Opacity = 255,
                ScaleX = MainActivity.ConvertScreenSize(1, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1, "height"),
            };
        }

        /// <summary>
        /// z-order: transition sprites 9, above hole 8, above buttonArrow 7, above buttonGo 6.
        /// </summary>
        protected override void AddedToScene()
        {
            base.AddedToScene();

            AddChild(buttonGo, 6);
            AddChild(buttonArrow, 7);

            AddChild(transicionPlaneBlue, 9);
            AddChild(transicionPlaneRed, 9);
            AddChild(transicionPlaneYellow, 9);

            AddChild(hole, 8);

            // Grows the hole from scale 1 to 130 * (1 + factor) over 1 s. For example,
            // screenXFactor 0.5 gives 130 + 65 = 195.
            Animations.SequenceAnimationSprite(hole, 1, false,
                Animations.ZoomTo(1f, 130 + MainActivity.screenXFactor * 130, 130 + MainActivity.screenYFactor * 130, "1.1"));

            // Alternates between 0.9 and 1.2 times (1 + factor), one second each way.
            Animations.SequenceAnimationSprite(buttonGo, 0, true,
                Animations.ZoomTo(1f, 0.9f + MainActivity.screenXFactor * 0.9f, 0.9f + MainActivity.screenYFactor * 0.9f, "4.2"),
                Animations.ZoomTo(1f, 1.2f + MainActivity.screenXFactor * 1.2f, 1.2f + MainActivity.screenYFactor * 1.2f, "5.3"));

            // The arrow's move and fade run side by side. The move takes 1.3 + 0.5 + 0.1 = 1.9 s
            // and the fade 0.9 + 0.2 + 0.4 + 0.4 = 1.9 s, so each pass lines up. The -120 and +120
            // moves cancel out, so the arrow ends where it began.
            Animations.SequenceAnimationSprite(buttonArrow, 0, true,
                Animations.MovePixels(1.3f, -120, 0, "1.1"),
                Animations.WaitAction(0.5f),
                Animations.MovePixels(0.1f, 120, 0, "1.1"));

            Animations.SequenceAnimationSprite(buttonArrow, 0, true,
                Animations.OpacityTo(0.9f, 220, "1.1"),
                Animations.WaitAction(0.2f),
                Animations.OpacityTo(0.4f, 0, "1.1"),
                Animations.WaitAction(0.4f));
        }
    }
}

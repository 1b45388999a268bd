/*
 * Shows a three-page how-to-play slideshow with next and back buttons over a background. count
 * holds the index of the visible page. The next handler reveals the following page; on reaching
 * the last page it hides itself, shows back and resets count to 0. The back handler then restores
 * the first page and the next button. AddedToScene attaches every sprite and fades in the
 * background, the first page and next.
 */
using CocosSharp;
using Android.Content;
using Android.OS;
using Android;
using WingsSavior.Common;
using WingsSavior.Menu;
using System.Collections.Generic;

namespace WingsSavior.PantallaHow
{
    internal class ImageHowLayer : CCLayer
    {
        // Sprites
        public int count;
        public CCSprite background;
        public CCSprite buttonNext;
        public CCSprite buttonBack;

        public CCSprite instructions1;
        public CCSprite instructions2;
        public CCSprite instructions3;

        /// <summary>
        /// Page order is the order of the Add calls below. Both handlers compare a page's list
        /// index with count.
        /// </summary>
        public List<CCSprite> listInstructions = new List<CCSprite>();

        public ImageHowLayer()
        {
            background = new CCSprite("PantallaHow/background.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = 0,
                PositionY = 0,
                AnchorPoint = CCPoint.AnchorLowerLeft,
                Opacity = 0,
                ScaleX = MainActivity.ConvertScreenSize(1.6f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1f, "height")
            };

            instructions1 = new CCSprite("PantallaHow/instructions1" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 55),
                AnchorPoint = CCPoint.AnchorMiddle,
                Opacity = 0,
                ScaleX = MainActivity.ConvertScreenSize(1.8f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.8f, "height")
            };
            listInstructions.Add(instructions1);

            instructions2 = new CCSprite("PantallaHow/instructions2" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 55),
                AnchorPoint = CCPoint.AnchorMiddle,
                Opacity = 0,
                ScaleX = MainActivity.ConvertScreenSize(1.8f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.8f, "height")
            };
            listInstructions.Add(instructions2);

            instructions3 = new CCSprite("PantallaHow/instructions3" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 55),
                AnchorPoint = CCPoint.AnchorMiddle,
                Opacity = 0,
                ScaleX = MainActivity.ConvertScreenSize(1.8f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.8f, "height")
            };
            listInstructions.Add(instructions3);

            buttonBack = new CCSprite("PantallaHow/back_button" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 10),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 20),
                AnchorPoint = CCPoint.AnchorLowerLeft,
                Opacity = 0,
                ScaleX = MainActivity.ConvertScreenSize(1.5f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.5f, "height")
            };

            // Percentage points the next button moves left for Spanish, taking it from 75% to 68%
            // of screenRight.
            int espacio = 0;

            if(MainActivity.language == "_es")
            {
                espacio = 7;
            }

            buttonNext = new CCSprite("PantallaHow/next_button" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 75 - espacio),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 20),
                AnchorPoint = CCPoint.AnchorLowerLeft,
                Opacity = 0,
                ScaleX = MainActivity.ConvertScreenSize(1.5f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.5f, "height")
            };

            var buttonNextListener = new CCEventListenerTouchOneByOne();
            // Other listeners still receive the touch.
            buttonNextListener.IsSwallowTouches = false;

            buttonNextListener.OnTouchBegan = (touch, touchEvent) =>
            {
				var button = touchEvent.CurrentTarget as CCSprite;
                var locationInNode = button.Layer.ScreenToWorldspace(touch.LocationOnScreen);
                var rect = button.BoundingBoxTransformedToWorld;

                // Requires full opacity. The button therefore ignores taps while fading in, until
                // about 2.2 s after AddedToScene, and while hidden after the last page.
                if (rect.ContainsPoint(locationInNode) && buttonNext.Opacity == 255)
                {
                    foreach(var instruction in listInstructions)
                    {
						// IndexOf finds the sprite by reference; since the three sprites are
						// distinct, it matches the loop position. Only the page at count + 1
						// becomes visible.
						int index = listInstructions.IndexOf(instruction);
                        if (index == count + 1)
                        {
                            instruction.Opacity = 255;
                        }
                        else 
                        {
                            instruction.Opacity = 0;
                        }  
                    }
                    // Trace from count 0: the first tap shows instructions2 and sets count to 1.
                    // The next tap shows instructions3 and sets count to 2, which equals Count -
                    // 1. count then resets to 0, back appears and next hides.
                    count = count + 1;
                    if (count == listInstructions.Count - 1)
                    {
                        count = 0;
                        buttonBack.Opacity = 255;
                        buttonNext.Opacity = 0;
                    }

                    return true;
                }

                return false;
            };

            buttonNext.AddEventListener(buttonNextListener);

            var buttonBackListener = new CCEventListenerTouchOneByOne();
            buttonBackListener.IsSwallowTouches = false;

            buttonBackListener.OnTouchBegan = (touch, touchEvent) =>
            {
				var button = touchEvent.CurrentTarget as CCSprite;
                var locationInNode = button.Layer.ScreenToWorldspace(touch.LocationOnScreen);
                var rect = button.BoundingBoxTransformedToWorld;

                // Only the hit test gates this handler; the button's opacity is not checked here.
                if (rect.ContainsPoint(locationInNode))
                {
					buttonBack.Opacity = 0;
					buttonNext.Opacity = 255;
					// Shows the page at count. After the last page count is 0, so this brings back
					// instructions1 and hides the others.
					foreach (var instruction in listInstructions)
					{
						int index = listInstructions.IndexOf(instruction);
						if (index == count)
						{
							instruction.Opacity = 255;
						}
						else
						{
							instruction.Opacity = 0;
						}
					}
					return true;
                }

                return false;
            };

            buttonBack.AddEventListener(buttonBackListener);
		}

		/// <summary>
		/// The background goes at z 0, under the pages and buttons at z 1. The background fades in
		/// over 1 s, while the first page and next wait 1.2 s and then fade over 1 s. The other
		/// pages and back stay hidden.
		/// </summary>
		protected override void AddedToScene()
        {
            base.AddedToScene();

            AddChild(background, 0);

            AddChild(instructions1, 1);
            AddChild(instructions2, 1);
            AddChild(instructions3, 1);

            AddChild(buttonNext, 1);
            AddChild(buttonBack, 1);

            Animations.SequenceAnimationSprite(background, 1, false, Animations.OpacityTo(1, 255, "1.1"));
            Animations.SequenceAnimationSprite(instructions1, 1, false, Animations.WaitAction(1.2f), Animations.OpacityTo(1, 255, "1.1"));
            Animations.SequenceAnimationSprite(buttonNext, 1, false, Animations.WaitAction(1.2f), Animations.OpacityTo(1, 255, "1.1"));
        }
    }
}

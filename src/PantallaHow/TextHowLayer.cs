/*
 * Holds the exit button and the two hole sprites used for the transition to the menu. HowScene
 * attaches the exit listener and animates both holes.
 */
using CocosSharp;
using Android.Content;
using Android.OS;
using Android;
using WingsSavior.Common;
using WingsSavior.Menu;

namespace WingsSavior.PantallaHow
{
    internal class TextHowLayer : CCLayer
    {
        // Sprites
        public CCSprite smallHole;
        public CCSprite hole;
        public CCSprite buttonExit;

        public TextHowLayer()
        {
            // Starts fully opaque at a 120 factor per axis, far beyond the 1.1 that GoToMenuScreen
            // shrinks it to.
            hole = new CCSprite("Menu/hole.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 50),
                AnchorPoint = CCPoint.AnchorMiddle,
                Opacity = 255,
                ScaleX = MainActivity.ConvertScreenSize(120, "width"),
                ScaleY = MainActivity.ConvertScreenSize(120, "height")
            };

            // Stays hidden at a 20 factor until GoToMenuScreen fades it in.
            smallHole = new CCSprite("Menu/small_hole.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 50),
                AnchorPoint = CCPoint.AnchorMiddle,
                Opacity = 0,
                ScaleX = MainActivity.ConvertScreenSize(20, "width"),
                ScaleY = MainActivity.ConvertScreenSize(20, "height")
            };

            // Reuses the records screen's localised exit image. No Opacity is set, so it keeps the
            // sprite's default; GoToMenuScreen sets it to 0.
            buttonExit = new CCSprite("PantallaRecords/exit" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 12),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 95),
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(0.7f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.7f, "height")
            };
        }

        /// <summary>
        /// The holes go on z 2, so they draw above the exit button at z 0.
        /// </summary>
        protected override void AddedToScene()
        {
            base.AddedToScene();

            AddChild(buttonExit, 0);
            AddChild(hole, 2);
            AddChild(smallHole, 2);
        }
    }
}

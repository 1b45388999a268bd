/*
 * Builds four full-screen intro background sprites on one layer and attaches them once the layer
 * joins a scene. At the start only the first is visible; the other three sit at opacity 0.
 */
using CocosSharp;
using Android.Content;
using Android.OS;
using Android;
using WingsSavior.Menu;

namespace WingsSavior.Intro
{
    internal class ImageIntroLayer : CCLayer
    {
        // Sprites
        public CCSprite background1;
        public CCSprite background2;
        public CCSprite background3;
        public CCSprite background4;

        public ImageIntroLayer()
        {
            // X and Y come from GiveMePercentage of screenRight and screenTop. Each scale factor
            // goes through ConvertScreenSize per axis, so width and height stretch separately.
            background1 = new CCSprite("Intro/background1.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 0),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 0),
                AnchorPoint = CCPoint.AnchorLowerLeft,
                ScaleX = MainActivity.ConvertScreenSize(1.2f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.8f, "height"),
                Opacity = 255
            };

            // Unlike the others, this one uses a vertical factor of 1 rather than 1.8, and it
            // starts hidden.
            background2 = new CCSprite("Intro/background2.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 0),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 0),
                AnchorPoint = CCPoint.AnchorLowerLeft,
                ScaleX = MainActivity.ConvertScreenSize(1.2f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1f, "height"),
                Opacity = 0
            };

            // Anchored at its upper-left corner at 100% of screenTop, so this image hangs down
            // from the top edge instead of rising from the bottom.
            background3 = new CCSprite("Intro/background3.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 0),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 100),
                AnchorPoint = CCPoint.AnchorUpperLeft,
                ScaleX = MainActivity.ConvertScreenSize(1.2f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.8f, "height"),
                Opacity = 0
            };

            // Has the widest horizontal factor of the four: 1.4, against 1.2 for the rest.
            background4 = new CCSprite("Intro/background4.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 0),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 0),
                AnchorPoint = CCPoint.AnchorLowerLeft,
                ScaleX = MainActivity.ConvertScreenSize(1.4f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.8f, "height"),
                Opacity = 0
            };
        }

        /// <summary>
        /// The sprites are created in the constructor but attached only here, after
        /// base.AddedToScene. All four share z 0, so each later one draws over the earlier ones,
        /// leaving background4 on top.
        /// </summary>
        protected override void AddedToScene()
        {
            base.AddedToScene();

            AddChild(background1, 0);
            AddChild(background2, 0);
            AddChild(background3, 0);
            AddChild(background4, 0);
        }
    }
}

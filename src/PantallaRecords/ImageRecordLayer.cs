/*
 * Draws the records screen's backdrop. One sprite is built in the constructor, but it is attached
 * to the layer only when the layer is added to a scene.
 */
using Android.OS;
using Android.Util;
using CocosSharp;
using WingsSavior.Common;

namespace WingsSavior.PantallaRecords
{
    class ImageRecordLayer : CCLayer
    {
        public CCSprite background;

        public ImageRecordLayer()
        {
            // Anchored at its lower-left corner and nudged left of the origin. Each axis is
            // stretched by its own screen-converted factor.
            background = new CCSprite("PantallaRecords/background_records.webp",null)
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 2),
                PositionY = 0,
                AnchorPoint = CCPoint.AnchorLowerLeft,
                ScaleX = MainActivity.ConvertScreenSize(0.9f,"width"),
                ScaleY = MainActivity.ConvertScreenSize(1.1f, "height"),
                Opacity = 255
            };
        }

        protected override void AddedToScene()
        {
            base.AddedToScene();
            // Placed at z-order 0, behind any children given a higher order.
            AddChild(background, 0);
        }
    }
}

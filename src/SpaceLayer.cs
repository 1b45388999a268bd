/*
 * Sets up the space stage's layer: it picks the music key and builds the scaled background and a
 * boss collision handler. The background is attached at z-order 0 only when the layer enters a
 * scene.
 */
using CocosSharp;

namespace WingsSavior
{
    internal class SpaceLayer : CCLayer
    {
        public CCSprite background;
        public Common.Layers.CollisionsBosses boss;

        public SpaceLayer(Common.Layers.HudPlayerInfo layer)
        {
            MainActivity.myMusicString = "playing_5";
            background = new CCSprite("Space/background.webp", null)
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 3),
                PositionY = 0,
                AnchorPoint = CCPoint.AnchorLowerLeft,
                Opacity = 255,
                ScaleX = MainActivity.ConvertScreenSize(1.65f, "width"),
                ScaleY =MainActivity.ConvertScreenSize(1.4f, "height")
            };

            // SpaceScene calls this object's BossActivity on each running frame.
            boss = new Common.Layers.CollisionsBosses();
        }

        protected override void AddedToScene()
        {
            base.AddedToScene();
            AddChild(background, 0);
        }
    }
}

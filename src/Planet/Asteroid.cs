/*
 * An asteroid enemy that carries only visuals and a starting vida of 70; Activity and Activity2
 * are both empty, so it never fires or updates itself per frame.
 */
using CocosSharp;
using WingsSavior.Common;
using WingsSavior.Common.Layers;

namespace WingsSavior.Planet
{
    public class Asteroid : Enemigo
	{
        private CCSprite asteroid;

        /// <summary>
        /// The base gets an empty image name and opacity 150. The visible asteroid child and the
        /// hidden spriteToque both load from Planet/Asteroides, and spriteToque sits at the
        /// asteroid's position, scaled a little larger (1.05 against 0.8).
        /// </summary>
        public Asteroid(string sprite, string spriteTouch) : base("")
		{
            Opacity = 150;
            vida = 70;

            asteroid = new CCSprite("Planet/Asteroides/" + sprite)
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX,
                PositionY = PositionY,
                ScaleX = 0.8f,
                ScaleY = 0.8f,
                Opacity = 255,
            };
            AddChild(asteroid, 2);

            spriteToque = new CCSprite("Planet/Asteroides/" + spriteTouch)
            {
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = asteroid.PositionX,
                PositionY = asteroid.PositionY,
                ScaleX = 1.05f,
                ScaleY = 1.05f,
                Opacity = 0,
            };
            AddChild(spriteToque, 2);
        }

        public override void Activity(float frameTimeInSeconds, BulletsEnemy bullets)
        {
            
        }

        public override void Activity2(float frameTimeInSeconds, BulletsEnemy bullets, float posX, float posY, float destinationX, float destinationY)
        {

        }
    }
}

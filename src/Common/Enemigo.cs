/*
 * Base enemy sprite with hit points starting at 6, a destroyed flag and an extra sprite; both
 * virtual per-frame hooks are empty here.
 */
using CocosSharp;
using WingsSavior.Common.Layers;

namespace WingsSavior.Common
{
    public class Enemigo : CCSprite
    {
        public float vida = 6;

        public bool isDestroyed;

        public CCSprite spriteToque;

        public Enemigo(string fileName) : base(fileName)
        {
        }


        public virtual void Activity(float frameTimeInSeconds, BulletsEnemy bullets)
        {

        }

        /// <summary>
        /// Also takes a position and a destination, which this base version ignores.
        /// </summary>
        public virtual void Activity2(float frameTimeInSeconds, BulletsEnemy bullets, float posX, float posY, float destinationX, float destinationY)
        {

        }
    }
}

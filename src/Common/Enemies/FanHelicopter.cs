/*
 * Builds a spinning helicopter enemy out of layered child sprites that fires one aimed shot once
 * it is in range. The node's own texture is hidden. The visible body, rotor and shadow are
 * children stacked by z-order: shadow at 1, body and rotor at 2, touch sprite at 3. Each frame the
 * caller drives Activity2, which forwards to BulletLogic while canFire is set. BulletLogic adds up
 * frame time, fires through AddBulletEnemy, then clears canFire, and it also prunes bullets below
 * y 0 from the list it was given.
 */
using CocosSharp;
using WingsSavior.Common;
using WingsSavior.Common.Layers;

namespace WingsSavior.City
{
    public class FanHelicopter : Enemigo
    {
        public CCSprite helicopterSprite;
        public CCSprite heliceSprite;
        public CCSprite SombraEnemigoSprite;
        public CCSprite heliceSombraSprite;
        public bool canFire = true;
        public string typeBullet;
        public float tiempoBullet = 0;
        public float bulletFrequency;

        public FanHelicopter() : base("City/fan_helicopter")
        {
            typeBullet = "bullet_helicopter";
            bulletFrequency = 2f;

            // The base sprite is made transparent, so what shows on screen comes from the children
            // added below, and each of them sets its own opacity.
            Opacity = 0;
            vida = 100;
            helicopterSprite = new CCSprite("City/fan_helicopter")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX,
                PositionY = PositionY,
                ScaleX = 1f,
                ScaleY = 1f,
                Opacity = 255
            };
            AddChild(helicopterSprite, 2);
            // Spin comes from repeating a tiny RotateBy step forever. The rotor's step of 15
            // against the body's 1 makes it turn fifteen times as fast over the same 0.01 s.
            Animations.SequenceAnimationSprite(helicopterSprite, 0, true, Animations.RotateBy(0.01f, 1f));
            heliceSprite = new CCSprite("City/fan_helicopter_helice")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX,
                PositionY = PositionY,
                ScaleX = 1f,
                ScaleY = 1f,
                Opacity = 255
            };
            AddChild(heliceSprite, 2);
            Animations.SequenceAnimationSprite(heliceSprite, 0, true, Animations.RotateBy(0.01f, 15f));
            // The shadow sits 280 right and 120 down at half scale and opacity 100. At z 1 it is
            // drawn beneath the body and rotor.
            SombraEnemigoSprite = new CCSprite("City/fan_helicopter_sombra")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX + 280,
                PositionY = PositionY - 120,
                ScaleX = 0.5f,
                ScaleY = 0.5f,
                Opacity = 100
            };

            AddChild(SombraEnemigoSprite, 1);
            Animations.SequenceAnimationSprite(SombraEnemigoSprite, 0, true, Animations.RotateBy(0.01f, 1f));
            // spriteToque is invisible (opacity 0), twice the body's scale and topmost at z 3.
            spriteToque = new CCSprite("City/fan_helicopter_toque")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX,
                PositionY = PositionY,
                ScaleX = 2f,
                ScaleY = 2f,
                Opacity = 0
            };
            AddChild(spriteToque, 3);
        }

        void AddBulletEnemy(BulletsEnemy bullets, string bulletType, float destinationX, float destinationY)
        {
            // Bullets leave from this node's current position with speed argument 6.5. The
            // destination comes from the caller through Activity2.
            bullets.AddBullet(bulletType, PositionX, PositionY, destinationX, destinationY,6.5f);
        }

        void BulletLogic(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
        {
            tiempoBullet += frameTimeInSeconds;

            // Fires only once the accumulated time strictly exceeds bulletFrequency. With 0.5 s
            // frames the timer reads 2.0 after four frames, 2 − 2 = 0 is not below 0, so the shot
            // comes on the fifth frame. Clearing canFire stops Activity2 from calling here, and
            // nothing in this class sets it back.
            if (bulletFrequency - tiempoBullet < 0 && PositionX < MainActivity.GiveMePercentage(MainActivity.screenTop, 70) && isDestroyed == false && canFire == true)
            {
                AddBulletEnemy(bullets, typeBullet,destinationX, destinationY);
                tiempoBullet = 0;
                canFire = false;
            }

            // Walking backwards means removing an entry does not shift the indexes still to be
            // visited.
            for (int i = bullets.balas.Count - 1; i > -1; i--)
            {
                CCSprite bala = bullets.balas[i];
                if (bala.PositionY < 0)
                {
                    bala.RemoveFromParent(true);
                    bullets.balas.Remove(bala);
                }
            }
        }

        public override void Activity(float frameTimeInSeconds, BulletsEnemy bullets)
        {
        }

        public override void Activity2(float frameTimeInSeconds, BulletsEnemy bullets, float posX, float posY, float destinationX, float destinationY)
        {
            // The caller's posX, posY and destinationY go unused. The shot aims at destinationX
            // with a fixed y of -100.
            if (canFire) BulletLogic(frameTimeInSeconds, bullets, destinationX,-100);
        }
    }
}

/*
 * Builds a helicopter enemy from caller-named textures that fires timed volleys of paired bullets
 * while it sits inside a vertical band of the screen. The constructor layers these children: body,
 * rotor, two shadows, an invisible touch sprite and two flash sprites. Each passed name is wrapped
 * as City/…webp. Activity is the per-frame entry, and while canFire is set it calls BulletLogic.
 * BulletLogic advances tiempoBullet, hands a volley to AddBulletEnemy when it is due, and removes
 * fallen bullets. AddBulletEnemy schedules the shots as actions on effectTrain, so bullets appear
 * over the next fractions of a second rather than inside the call.
 */
using CocosSharp;
using WingsSavior.Common;
using WingsSavior.Common.Layers;

namespace WingsSavior.City
{
    public class Helicopter : Enemigo
    {
        public CCSprite helicopterSprite;
        public CCSprite heliceSprite;
        public CCSprite SombraEnemigoSprite;
        public CCSprite heliceSombraSprite;
        public CCSprite effectTrain;
        public CCSprite effectTrain2;
        public bool canFire = true;
        public string typeBullet;
        public float tiempoBullet = 0;
        public float bulletFrequency;

        public Helicopter(string sprite, string sombra, string helice, string heliceSombra) : base("City/helicopter.webp")
        {
            typeBullet = "bullet_helicopter";
            bulletFrequency = 2f;

            Opacity = 0;
            vida = 120;
            // The body is anchored at its lower-left corner. The rotor offset (90, 165) and the
            // touch offset (35, 40) are therefore measured from that corner, not from a centre.
            helicopterSprite = new CCSprite("City/" + sprite + ".webp")
            {
                AnchorPoint = CCPoint.AnchorLowerLeft,
                PositionX = PositionX,
                PositionY = PositionY,
                ScaleX = 1f,
                ScaleY = 1f,
                Opacity = 255
            };
            AddChild(helicopterSprite, 2);
            heliceSprite = new CCSprite("City/" + helice + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX + 90,
                PositionY = PositionY + 165,
                ScaleX = 1f,
                ScaleY = 1f
            };
            AddChild(heliceSprite, 2);
            // The rotor spins by repeating a small RotateBy step. The rotor shadow gets the same
            // 10-degree step, so the two turn together.
            Animations.SequenceAnimationSprite(heliceSprite, 0, true, Animations.RotateBy(0.01f, 10f));
            SombraEnemigoSprite = new CCSprite("City/" + sombra + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                PositionX = PositionX + 280,
                PositionY = PositionY - 120,
                ScaleX = 0.5f,
                ScaleY = 0.5f,
                Opacity = 100
            };
            AddChild(SombraEnemigoSprite, 1);
            // Both shadows get a one-off TintTo black over 0.1 s on top of their reduced opacity.
            // They sit at z 1, under the body.
            Animations.SequenceAnimationSprite(SombraEnemigoSprite, 1, false, Animations.TintTo(0.1f, 0, 0, 0));
            heliceSombraSprite = new CCSprite("City/" + heliceSombra + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX + 280,
                PositionY = PositionY - 40,
                ScaleX = 0.6f,
                ScaleY = 0.6f,
                Opacity = 130
            };
            AddChild(heliceSombraSprite, 1);
            Animations.SequenceAnimationSprite(heliceSombraSprite, 1, false, Animations.TintTo(0.1f, 0, 0, 0));
            Animations.SequenceAnimationSprite(heliceSombraSprite, 0, true, Animations.RotateBy(0.01f, 10f));
            spriteToque = new CCSprite("City/helicopter_toque.webp")
            {
                AnchorPoint = CCPoint.AnchorLowerLeft,
                PositionX = PositionX + 35,
                PositionY = PositionY + 40,
                ScaleX = 3.8f,
                ScaleY = 3.8f,
                Opacity = 0
            };
            AddChild(spriteToque, 2);

            // Both flash sprites start at scale 0, so they stay invisible until AddBulletEnemy
            // pulses them. They sit 135 apart horizontally at z 3, above the body.
            effectTrain = new CCSprite("Mountains/bullet_torreta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX + 20,
                PositionY = PositionY + 60,
                ScaleX = 0f,
                ScaleY = 0f,
                Opacity = 255
            };
            AddChild(effectTrain, 3);

            effectTrain2 = new CCSprite("Mountains/bullet_torreta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX + 155,
                PositionY = PositionY + 60,
                ScaleX = 0f,
                ScaleY = 0f,
                Opacity = 255
            };
            AddChild(effectTrain2, 3);
        }

        void AddBulletEnemy(BulletsEnemy bullets, string bulletType, float posX, float posY)
        {
            // The flash size comes from ConvertScreenSize, so it follows the screen width rather
            // than a fixed scale.
            float zoomInZoomOut = MainActivity.ConvertScreenSize(2f,"width");
            // Each run adds two bullets 60 apart, 30 to either side of the given x and 40 below
            // the given y. Each is aimed at (0, 0) with speed argument 7.
            CCCallFunc shootCall = new CCCallFunc(() =>
            {
                bullets.AddBullet(bulletType, posX - 30, posY - 40, 0f, 0f, 7f);
                bullets.AddBullet(bulletType, posX + 30, posY - 40, 0f, 0f, 7f);
            });
            // Three waits of 0.1 s each trigger the pair call, so one volley yields six bullets.
            // The lambda captured posX and posY when the volley began, so later pairs leave from
            // that spot even if the helicopter has moved since.
            Animations.SequenceAnimationSprite(effectTrain, 1, false,Animations.WaitAction(0.1f), shootCall, Animations.WaitAction(0.1f), shootCall,
                Animations.WaitAction(0.1f), shootCall);
            // Each flash grows to the converted size and shrinks back to 0 three times, 0.1 s per
            // step. Ending at scale 0 hides it again between volleys.
            Animations.SequenceAnimationSprite(effectTrain, 1, false,
				Animations.ZoomTo(0.1f, zoomInZoomOut,zoomInZoomOut,"1.1"), Animations.ZoomTo(0.1f, 0, 0, "1.1"),
                Animations.ZoomTo(0.1f, zoomInZoomOut, zoomInZoomOut, "1.1"), Animations.ZoomTo(0.1f, 0, 0, "1.1"),
                Animations.ZoomTo(0.1f, zoomInZoomOut, zoomInZoomOut, "1.1"), Animations.ZoomTo(0.1f, 0, 0, "1.1"));
            Animations.SequenceAnimationSprite(effectTrain2, 1, false,
                Animations.ZoomTo(0.1f, zoomInZoomOut, zoomInZoomOut, "1.1"), Animations.ZoomTo(0.1f, 0, 0, "1.1"),
                Animations.ZoomTo(0.1f, zoomInZoomOut, zoomInZoomOut, "1.1"), Animations.ZoomTo(0.1f, 0, 0, "1.1"),
                Animations.ZoomTo(0.1f, zoomInZoomOut, zoomInZoomOut, "1.1"), Animations.ZoomTo(0.1f, 0, 0, "1.1"));

        }

        void BulletLogic(float frameTimeInSeconds, BulletsEnemy bullets)
        {
            tiempoBullet += frameTimeInSeconds;

            // A volley needs the timer strictly above bulletFrequency and PositionY strictly
            // between the 42 and 77 values GiveMePercentage derives from screenTop. Time keeps
            // adding up outside the band, so a helicopter that enters the band after a long wait
            // fires at once.
            if (bulletFrequency - tiempoBullet < 0 && PositionY < MainActivity.GiveMePercentage(MainActivity.screenTop, 77) && PositionY > MainActivity.GiveMePercentage(MainActivity.screenTop, 42) && isDestroyed == false)
            {
                AddBulletEnemy(bullets, typeBullet, PositionX, PositionY);
                tiempoBullet = 0;
            }

            // Reverse iteration lets entries be removed without skipping the one that slides into
            // the freed slot.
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
            // canFire is never changed inside this class, so this gate only has effect when other
            // code clears it.
            if (canFire) BulletLogic(frameTimeInSeconds, bullets);
        }
    }
}

/*
 * Assembles an enemy whose body and shadow each loop frames from their own sprite sheet. The
 * shadow is offset down-left and drawn beneath the body. The class defines no Activity override
 * and no bullet logic, so it adds no per-frame behaviour of its own beyond those looping
 * animations.
 */
using CocosSharp;
using WingsSavior.Common;

namespace WingsSavior.Beach
{
    public class Kamikaze : Enemigo
    {
        public CCSprite kamikazeSprite;
        private CCSpriteSheet spriteSheetKamikaze;
        public CCSprite SombraEnemigoSprite;

        private CCSpriteSheet spriteSheetKamikazeSombra;
        public CCSprite kamikazeSpriteSombra;
        public CCSprite SombraEnemigoSpriteSombra;

        public Kamikaze() : base("Beach/rotate_touch")
        {
            Opacity = 0;
            AnchorPoint = CCPoint.AnchorMiddle;
            vida = 50;

            // Setting frame 0 up front gives the sprite an image before the repeating animation
            // starts advancing it. Indexing Frames[0] requires the sheet to hold at least one
            // frame.
            spriteSheetKamikaze = new CCSpriteSheet("Beach/kamikaze.plist");
            kamikazeSprite = new CCSprite()
            {
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX,
                PositionY = PositionY,
                ScaleX = 1.4f,
                ScaleY = 1.4f,
                Opacity = 255,
                SpriteFrame = spriteSheetKamikaze.Frames[0]
            };
            AddChild(kamikazeSprite, 2);
            // CCAnimate steps through every frame of the sheet at 0.07 s each. CCRepeatForever
            // restarts it endlessly, until the action is stopped.
            CCRepeatForever myRepeat = new CCRepeatForever(new CCAnimate(new CCAnimation(spriteSheetKamikaze.Frames, 0.07f)));
            kamikazeSprite.RunActions(myRepeat);

            spriteSheetKamikazeSombra = new CCSpriteSheet("Beach/kamikaze_sombra.plist");
            // The shadow uses the body's 1.4 scale and 0.07 s frame delay and sits 60 left and 60
            // down at z 1.
            kamikazeSpriteSombra = new CCSprite()
            {
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX - 60,
                PositionY = PositionY - 60,
                ScaleX = 1.4f,
                ScaleY = 1.4f,
                Opacity = 255,
                SpriteFrame = spriteSheetKamikazeSombra.Frames[0]
            };
            AddChild(kamikazeSpriteSombra, 1);
            CCRepeatForever myRepeat2 = new CCRepeatForever(new CCAnimate(new CCAnimation(spriteSheetKamikazeSombra.Frames, 0.07f)));
            kamikazeSpriteSombra.RunActions(myRepeat2);

            // The touch sprite is invisible and scaled to 1.8, against the body's 1.4.
            spriteToque = new CCSprite("Beach/rotate_touch")
            {
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX,
                PositionY = PositionY,
                ScaleX = 1.8f,
                ScaleY = 1.8f,
                Opacity = 0
            };
            AddChild(spriteToque, 2);
        }
        public void PlayKamikazeSound()
        {
            
        }
    }
}

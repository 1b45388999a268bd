using CocosSharp;
using WingsSavior.Common;


namespace WingsSavior.City
{
    /// <summary>
    /// Enemy with only flashing lights and no firing.
    /// </summary>
    public class Police : Enemigo
    {
        public CCSprite redLight;
        public CCSprite blueLight;

        public Police() : base("City/police_car.webp")
        {
            redLight = new CCSprite("City/red_light")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddleLeft,
                PositionX = PositionX + 530,
                PositionY = PositionY + 360,
                ScaleX = 2.5f,
                ScaleY = 2.5f
            };
            AddChild(redLight, 0);
            // Red fades in 0.25 s, out 0.25 s, then waits 0.25 s: a 0.75 s loop. Blue waits first,
            // so red peaks at 0.25 s and blue at 0.5 s, and the lights alternate.
            Animations.SequenceAnimationSprite(redLight, 0, true, Animations.OpacityTo(0.25f, 255, "1.1"), Animations.OpacityTo(0.25f, 0, "1.1"),
                Animations.WaitAction(0.25f));
            blueLight = new CCSprite("City/blue_light")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddleLeft,
                PositionX = PositionX + 530,
                PositionY = PositionY + 135,
                ScaleX = 2.5f,
                ScaleY = 2.5f
            };
            AddChild(blueLight, 0);
            Animations.SequenceAnimationSprite(blueLight, 0, true, Animations.WaitAction(0.25f), Animations.OpacityTo(0.25f, 255, "1.1"),
                Animations.OpacityTo(0.25f, 0, "1.1"));
        }
    }
}

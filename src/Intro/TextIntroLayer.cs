/*
 * Creates five localised intro text images on a node derived from Animations and adds them once it
 * enters a scene. All five are centred horizontally and start hidden at opacity 0.
 */
using CocosSharp;
using Android.Content;
using Android.OS;
using Android;
using WingsSavior.Common;
using WingsSavior.Menu;

namespace WingsSavior.Intro
{
    internal class TextIntroLayer : Animations
    {
        // Sprites
        public CCSprite texto1;
        public CCSprite texto2;
        public CCSprite texto3;
        public CCSprite texto4;
        public CCSprite texto5;

        public TextIntroLayer()
        {
            // Each file name is the page number, then MainActivity.language, then .webp. With
            // language "_es" this becomes Intro/texto1_es.webp, so each language needs all five
            // files present.
            texto1 = new CCSprite("Intro/texto1" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 26),
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(0.9f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.9f, "height"),
                Opacity = 0
            };

            // Shares texto1's position at 26% of screenTop. texto3 and texto4 share 36%, and
            // texto5 sits alone at 46%. Within each pair, only opacity decides which text shows.
            texto2 = new CCSprite("Intro/texto2" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 26),
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(0.9f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.9f, "height"),
                Opacity = 0
            };

            texto3 = new CCSprite("Intro/texto3" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 36),
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(0.9f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.9f, "height"),
                Opacity = 0
            };

            texto4 = new CCSprite("Intro/texto4" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 36),
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(0.9f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.9f, "height"),
                Opacity = 0
            };

            texto5 = new CCSprite("Intro/texto5" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 46),
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(0.9f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.9f, "height"),
                Opacity = 0
            };
        }

        /// <summary>
        /// Added in numeric order at z 0 after base.AddedToScene, so a later text draws over an
        /// earlier one if both are shown. Since every text starts at opacity 0, nothing appears
        /// until other code raises it.
        /// </summary>
        protected override void AddedToScene()
        {
            base.AddedToScene();

            AddChild(texto1, 0);
            AddChild(texto2, 0);
            AddChild(texto3, 0);
            AddChild(texto4, 0);
            AddChild(texto5, 0);
        }
    }
}

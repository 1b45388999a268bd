/*
 * Plays the opening splash screen. The constructor loads two sounds into a two-stream SoundPool
 * and builds sprites that start off screen or invisible. AddedToScene attaches them and starts
 * timed sequences that slide three title pieces into a row at 66% of screen height and fade the
 * presents text in. Both sounds fire from CCCallFunc steps inside the presents sequence, keeping
 * them in step with the visual timeline.
 */
using System;
using Android.Media;
using CocosSharp;
using WingsSavior.Common;
using WingsSavior.Menu;

namespace WingsSavior.PantallaSeleccion
{
    class TextEmpresaLayer : Animations
    {
        public SoundPool mySoundPoolEmpresa;
        public CCSprite background;
        public CCSprite kit;
        public CCSprite four;
        public CCSprite joy;
        public CCSprite presents;
        public int empresaSound;
        public int presentsSound;



        public TextEmpresaLayer()
        {
            // SoundPool.Load returns an id at once but loads asynchronously, and playing an id
            // before it has loaded may give no sound; the first play here comes after a 1.2 s
            // wait.
            mySoundPoolEmpresa = new SoundPool.Builder().SetMaxStreams(2).Build();
            empresaSound = mySoundPoolEmpresa.Load(Android.App.Application.Context, Resource.Raw.gamers, 2);
            presentsSound = mySoundPoolEmpresa.Load(Android.App.Application.Context, Resource.Raw.presents_dela, 2);


            // Each scale is the base times one plus the screen factor, e.g. base 0.9 with factor
            // 0.5 gives 0.9 + 0.45 = 1.35.
            background = new CCSprite("PantallaEmpresa/background.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = 0,
                PositionY = 0,
                AnchorPoint = Constants.lLeft,
                ScaleX = (0.9f) + ((MainActivity.screenXFactor) * (0.9f)),
                ScaleY = (0.9f) + ((MainActivity.screenYFactor) * (0.9f))
            };
            // kit starts 10% of the width left of the screen, joy at 111% of the width and four at
            // 116% of the height, so each slides in from off screen.
            kit = new CCSprite("PantallaEmpresa/kit.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 10f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 66f),
                AnchorPoint = Constants.mMiddle,
                ScaleX = (1.2f) + ((MainActivity.screenXFactor) * (1.2f)),
                ScaleY = (1.2f) + ((MainActivity.screenYFactor) * (1.2f))
            };
            four = new CCSprite("PantallaEmpresa/for.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 49f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 116f),
                AnchorPoint = Constants.mMiddle,
                ScaleX = (1.2f) + ((MainActivity.screenXFactor) * (1.2f)),
                ScaleY = (1.2f) + ((MainActivity.screenYFactor) * (1.2f))
            };
            joy = new CCSprite("PantallaEmpresa/joy.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 111),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 66),
                AnchorPoint = Constants.mMiddle,
                ScaleX = (1.2f) + ((MainActivity.screenXFactor) * (1.2f)),
                ScaleY = (1.2f) + ((MainActivity.screenYFactor) * (1.2f))
            };
            presents = new CCSprite("PantallaEmpresa/presents"+MainActivity.language+".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 37f),
                AnchorPoint = Constants.mMiddle,
                ScaleX = (1.3f) + ((MainActivity.screenXFactor) * (1.3f)),
                ScaleY = (1.3f) + ((MainActivity.screenYFactor) * (1.3f)),
                Opacity = 0
            };
        }

        protected override void AddedToScene()
        {
            base.AddedToScene();

            // Addition order sets drawing order at equal z, so background is underneath and
            // presents on top.
            AddChild(background);
            AddChild(kit);
            AddChild(four);
            AddChild(joy);
            AddChild(presents);
           

            CCCallFunc soundCallPresents = new CCCallFunc(() =>
            {
                TextMenuLayer.PlayMySound(mySoundPoolEmpresa, presentsSound, 0.4f, 0.4f);
            });
            CCCallFunc soundCallEmpresa = new CCCallFunc(() =>
            {
                TextMenuLayer.PlayMySound(mySoundPoolEmpresa, empresaSound, 3f, 3f);
            });
            // Timeline from scene entry: the company sound plays at 1.2 s, four drops to 66%
            // height from 1.2 to 1.9 s, and kit and joy slide to 29% and 68% width from 1.5 to 1.8
            // s. At 1.9 s the presents sound plays as the text fades in over 0.5 s.
            SequenceAnimationSprite(presents, 1, false, WaitAction(1.2f), soundCallEmpresa, WaitAction(0.7f), soundCallPresents);
            SequenceAnimationSprite(four, 1, false, WaitAction(1.2f), MoveTo(0.7f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 49f)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 66f)), "3.2"));
            SequenceAnimationSprite(kit, 1, false, WaitAction(1.5f), MoveTo(0.3f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 29f)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 66f)), "1.2"));
            SequenceAnimationSprite(joy, 1, false, WaitAction(1.5f), MoveTo(0.3f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 68f)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 66f)), "1.2"));
            // presents gets two sequences: the one above carries only the sound calls, and this
            // one its fade.
            SequenceAnimationSprite(presents, 1, false, WaitAction(1.9f), OpacityTo(0.5f, 255, "1.1"));
        }

    }


}

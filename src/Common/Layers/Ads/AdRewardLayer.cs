/*
 * Shows a reward message with an OK button and a close button over the end-of-stage screen. The
 * constructor builds all three sprites at scale 0, so they stay invisible after AddedToScene puts
 * them on the layer. ShowMessage zooms them in after a delay, and HideMessage zooms them back to
 * 0. Every image path except the close button's ends with MainActivity.language.
 */
using CocosSharp;

namespace WingsSavior.Common.Layers
{
    public class AdRewardLayer : Animations
    {
        private CCSprite message;
        public CCSprite buttonOk;
        public CCSprite buttonClose;

        public AdRewardLayer()
        {
            // Positions are percentages of the screen extents: the message sits at 50% width and
            // 51% height, the OK button below it at 39%, and the close button up and to the right
            // at 82% and 70%.
            message = new CCSprite("AdReward/message" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 51),
                AnchorPoint = Constants.mMiddle,
                ScaleX = 0,
                ScaleY = 0,
                Opacity = 255
            };

            buttonOk = new CCSprite("AdReward/okButton" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 39),
                AnchorPoint = Constants.mMiddle,
                ScaleX = 0,
                ScaleY = 0,
                Opacity = 255
            };

            buttonClose = new CCSprite("AdReward/noButton.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 82),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 70),
                AnchorPoint = Constants.mMiddle,
                ScaleX = 0,
                ScaleY = 0,
                Opacity = 255
            };
        }

        // basically this show the sprites
        public void ShowMessage(StageEnd endLetters, int stage)
        {
            
            // This callback runs only after the 2 s wait on the message ends. It first hides the
            // end-stage text, then, for stages below 6, zooms in the message and, 0.2 s later, the
            // two buttons.
            CCCallFunc call = new CCCallFunc(() => {
                endLetters.HideInformationEndStage();
                if(stage < 6) {
                    SequenceAnimationSprite(message, 1, false, ZoomTo(0.2f, MainActivity.ConvertScreenSize(1.5f, "width"), MainActivity.ConvertScreenSize(1.5f, "height"), "1.1"));
                    SequenceAnimationSprite(buttonOk, 1, false, WaitAction(0.2f), ZoomTo(0.2f, MainActivity.ConvertScreenSize(1.5f, "width"), MainActivity.ConvertScreenSize(1.5f, "height"), "1.1"));
                    SequenceAnimationSprite(buttonClose, 1, false, WaitAction(0.2f), ZoomTo(0.2f, MainActivity.ConvertScreenSize(1.5f, "width"), MainActivity.ConvertScreenSize(1.5f, "height"), "1.1"));
                }
            } );
            // Starts the 2 s wait on the message sprite with the callback at its end. Nothing
            // shows before then because every scale is still 0.
            SequenceAnimationSprite(message, 1, false, WaitAction(2.0f), call);

        }

        public void HideMessage(int stage)
        {
            // Hides for stages below 7, which also covers stage 6, where ShowMessage zooms nothing
            // in. The message starts shrinking 0.2 s after the buttons.
            if (stage < 7)
            {
                SequenceAnimationSprite(message, 1, false, WaitAction(0.2f), ZoomTo(0.2f, 0, 0, "1.1"));
                SequenceAnimationSprite(buttonOk, 1, false, ZoomTo(0.2f, 0, 0, "1.1"));
                SequenceAnimationSprite(buttonClose, 1, false, ZoomTo(0.2f, 0, 0, "1.1"));
            }
        }

        protected override void AddedToScene()
        {
            base.AddedToScene();
            AddChild(message, 1);
            AddChild(buttonOk, 1);
            AddChild(buttonClose, 1);
        }


    }

}

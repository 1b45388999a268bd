/*
 * Shows the opening text layer and marks the run as coming from here. After the presents sprite's
 * sequence (a four-second wait, one pass), it pushes a new MenuScene.
 */
namespace WingsSavior
{
    using Android;
    using Android.App;
    using Android.Content;
    using Android.Media;
    using Android.Runtime;
    using CocosSharp;
    using WingsSavior.Common;
    using WingsSavior.Menu;
    using WingsSavior.PantallaSeleccion;

    internal class EmpresaScene : CCScene
    {
        public TextEmpresaLayer textLayer;

        public EmpresaScene(CCGameView gameview) : base(gameview)
        {
            textLayer = new TextEmpresaLayer();

            AddLayer(textLayer);

            // MenuScene reads this static flag to decide whether to start the menu music.
            MainActivity.comingFromEmpresa = true;

            CCCallFunc GoToMenuScene = new CCCallFunc(() =>
            {
                Director.PushScene(new MenuScene(gameview));
            });

            Animations.SequenceAnimationSprite(textLayer.presents, 1, false,
                WingsSavior.Common.Animations.WaitAction(4f),
                GoToMenuScene
                );
        }
    }
}

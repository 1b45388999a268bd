/*
 * Holds shared static values for the game: vertical line and horizontal column positions, short
 * aliases for CocosSharp anchor points, a level flag, a background speed, a HUD font file name and
 * slots for Android media players. Every member is static, so all code reads or changes one shared
 * copy; readonly fields are fixed once the type initializes, while the others can be reassigned at
 * run time.
 */
using CocosSharp;
using Android.Content;
using Android.Content.Res;
using Android.Widget;
using Android.Views;

namespace WingsSavior.Common
{
    public class Constants
    {
        public Constants()
        {

        }

        /// <summary>
        /// Bottom lines rise from 40 by steps of 60, then 40: 40, 100, 160, 200.
        /// </summary>
        public static readonly int linBot1 = 40;
        public static readonly int linBot2 = 100;
        public static readonly int linBot3 = 160;
        public static readonly int linBot4 = 200;

        public static readonly int linCenter = 620;

        /// <summary>
        /// Top lines mirror the bottom ones, falling from 1240 by 60 to 1060; linCenter, at 620, is
        /// half of 1240.
        /// </summary>
        public static readonly int linTop1 = 1240;
        public static readonly int linTop2 = 1180;
        public static readonly int linTop3 = 1120;
        public static readonly int linTop4 = 1060;

        /// <summary>
        /// Left columns grow by 60 from 0; right columns shrink by 60 from 720, and colCenter, at
        /// 360, is half of 720.
        /// </summary>
        public static readonly int colLeft1 = 0;
        public static readonly int colLeft2 = 60;
        public static readonly int colLeft3 = 120;

        public static readonly int colCenter = 360;

        public static readonly int colRight1 = 720;
        public static readonly int colRight2 = 660;
        public static readonly int colRight3 = 600;

        public static readonly CCPoint mTop = CCPoint.AnchorMiddleTop;
        public static readonly CCPoint mMiddle = CCPoint.AnchorMiddle;
        public static readonly CCPoint mBottom = CCPoint.AnchorMiddleBottom;
        public static readonly CCPoint mRight = CCPoint.AnchorMiddleRight;
        public static readonly CCPoint mLeft = CCPoint.AnchorMiddleLeft;

        public static readonly CCPoint lLeft = CCPoint.AnchorLowerLeft;
        public static readonly CCPoint lright = CCPoint.AnchorLowerRight;

        public static readonly CCPoint uleft = CCPoint.AnchorUpperLeft;
        public static readonly CCPoint uRight = CCPoint.AnchorUpperRight;

        /// <summary>
        /// Shared and mutable; it starts false and nothing in this type resets it.
        /// </summary>
        public static bool isLevelReached = false;


        public static float velocidadBackground = 50;

        public static string fuenteHUD = "Merienda-Bold.ttf";





        /// <summary>
        /// Every player slot starts null, so code must assign one before using it or check for
        /// null.
        /// </summary>
        public static Android.Media.MediaPlayer suenaBackground = null;
        public static Android.Media.MediaPlayer suenaBackgroundMenu = null;
        public static Android.Media.MediaPlayer suenaBackgroundIntro = null;
        public static Android.Media.MediaPlayer suenaBackgroundSeleccion = null;
        public static Android.Media.MediaPlayer suenaBackgroundRecords = null;
        public static Android.Media.MediaPlayer suenaBackgroundHowToPlay = null;
        public static Android.Media.MediaPlayer suenaBackgroundMap = null;
        public static Android.Media.MediaPlayer suenaBackgroundBoss = null;
        public static Android.Media.MediaPlayer suenaBackgroundEnd = null;


        public static Android.Media.MediaPlayer checkMusic = null;


        public static Android.Media.MediaPlayer suenaBackgroundPlanet = null;
    }
}

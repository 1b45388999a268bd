/*
 * Holds per-colour ship settings. The constructor loads a death sound and a hit sound for the
 * given type into its own SoundPool, and AddPlayerType sets the fire rate, bullet size, damage and
 * speed here, plus the bullet type and rank-star positions on a PlayerCommon. Only "red_player",
 * "yellow_player" and "blue_player" are handled. PlayerCharacteristics plays hitPlayer and
 * muertePlayer through this pool and reads tipoPlayer to choose how many touches a respawned ship
 * gets.
 */
using System;
using System.Collections.Generic;
using CocosSharp;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Media;
//TYPES OF PLAYERS

namespace WingsSavior.Common.Layers.Player
{
    public class PlayerTypes
    {
        public SoundPool mySoundPool;
        public string efectoFireString, turbinaString;
        public float bulletFrequency, tamanoBalaX, tamanoBalaY, danoEnemigo;
        public int bulletSpeed;
        public string tipoPlayer;
        /// <summary>
        /// These are sound IDs valid only with this instance's mySoundPool; the constructor sets
        /// them.
        /// </summary>
        public int muertePlayer, hitPlayer;
		    
        public PlayerTypes(string tipoPlayer)
        {
            this.tipoPlayer = tipoPlayer;

            mySoundPool = new SoundPool.Builder().SetMaxStreams(30).Build();
            // Any other type string makes this switch expression throw SwitchExpressionException,
            // so construction fails for unknown types.
            muertePlayer = tipoPlayer switch
            {
                "blue_player" => mySoundPool.Load(Android.App.Application.Context, Resource.Drawable.muertePlaLiquid, 2),
                "yellow_player" => mySoundPool.Load(Android.App.Application.Context, Resource.Drawable.muertePlaCrack, 2),
                "red_player" => mySoundPool.Load(Android.App.Application.Context, Resource.Drawable.muertePlaIce, 2)
            };

            hitPlayer = tipoPlayer switch
            {
                "blue_player" => mySoundPool.Load(Android.App.Application.Context, Resource.Drawable.impactoLiquid, 2),
                "yellow_player" => mySoundPool.Load(Android.App.Application.Context, Resource.Drawable.impactoCrack, 2),
                "red_player" => mySoundPool.Load(Android.App.Application.Context, Resource.Drawable.impactoIce, 2)
            };
        }

        /// <summary>
        /// Switches on its own tipoPlayer argument, not the field, so the two can differ. An
        /// unknown value matches no case: only bulletSpeed is set, and the other fields keep their
        /// previous values.
        /// </summary>
        public void AddPlayerType(string tipoPlayer, PlayerCommon playerCommon)
        {
            // Set before the switch so every type gets 1% of screenTop; the red case assigns the
            // same value again.
            bulletSpeed = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 1f));
            switch (tipoPlayer)
            {
                case "red_player":
                    playerCommon.typeBullet = "red_bullet";
                    // Three x,y pairs, one per rank star, with x taken from screenRight and y from
                    // screenTop.
                    playerCommon.rankStarsPositions = new List<float>()
                    {
                        MainActivity.GiveMePercentage(MainActivity.screenRight, 53.75f),
                        MainActivity.GiveMePercentage(MainActivity.screenTop, 5.63f),
                        MainActivity.GiveMePercentage(MainActivity.screenRight, 46.52f),
                        MainActivity.GiveMePercentage(MainActivity.screenTop, 5.63f),
                        MainActivity.GiveMePercentage(MainActivity.screenRight, 50.27f),
                        MainActivity.GiveMePercentage(MainActivity.screenTop, 8.24f)
                    };
                    // Only the red case sets efectoFireString and turbinaString; for yellow and
                    // blue they keep their previous values, which are null on a new instance.
                    efectoFireString = "Player/RedPlayer/efecto_fire_basic_level.plist";
                    turbinaString = "Player/RedPlayer/turbina";

                    bulletFrequency = 0.22f;
                    tamanoBalaX = MainActivity.ConvertScreenSize(0.6f, "width");
                    tamanoBalaY = MainActivity.ConvertScreenSize(0.6f, "height");
                    bulletSpeed = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 1f));
                    danoEnemigo = 18;
                    break;
                case "yellow_player":
                    playerCommon.typeBullet = "yellow_bullet";
                    playerCommon.rankStarsPositions = new List<float>()
                    {
                        MainActivity.GiveMePercentage(MainActivity.screenRight, 53.75f),
                        MainActivity.GiveMePercentage(MainActivity.screenTop, 6.69f),
                        MainActivity.GiveMePercentage(MainActivity.screenRight, 46.52f),
                        MainActivity.GiveMePercentage(MainActivity.screenTop, 6.69f),
                        MainActivity.GiveMePercentage(MainActivity.screenRight, 50.27f),
                        MainActivity.GiveMePercentage(MainActivity.screenTop, 8.24f)
                    };
                    
                    bulletFrequency = 0.22f;
                    tamanoBalaX = MainActivity.ConvertScreenSize(0.95f, "width");
                    tamanoBalaY = MainActivity.ConvertScreenSize(1.95f, "height");
                    danoEnemigo = 13;

                    break;
                case "blue_player":
                    playerCommon.typeBullet = "blue_bullet";
                    playerCommon.rankStarsPositions = new List<float>()
                    {
                        MainActivity.GiveMePercentage(MainActivity.screenRight, 55f),
                        MainActivity.GiveMePercentage(MainActivity.screenTop, 8.3f),
                        MainActivity.GiveMePercentage(MainActivity.screenRight, 45f),
                        MainActivity.GiveMePercentage(MainActivity.screenTop, 8.3f),
                        MainActivity.GiveMePercentage(MainActivity.screenRight, 50f),
                        MainActivity.GiveMePercentage(MainActivity.screenTop, 9f)
                    };
                    // danoEnemigo is assigned twice in this case; the later value of 10 is the one
                    // that remains.
                    danoEnemigo = 1;
                    tamanoBalaX = MainActivity.ConvertScreenSize(0.5f, "width");
                    tamanoBalaY = MainActivity.ConvertScreenSize(0.5f, "height");
                    bulletFrequency = 0.2f;
                    danoEnemigo = 10;
                    break;
            }
        }
    }
}

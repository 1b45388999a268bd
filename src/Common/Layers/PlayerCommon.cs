/*
 * Holds the player's shared effect sprites: a level-up banner, a rank-up banner with a star, a
 * hand and a rotating push indicator, plus up to three rank stars that follow a layer. The
 * constructor adds the two banners to the given layer at once but only creates the hand and
 * indicator sprites, which AddCommonSprites later puts on a layer. The animation methods play
 * sounds from this class's own SoundPool and reset their sprites at the end, so they can run
 * again. Rank stars are appended to rankStars and placed each time ProcessRankStars runs, using
 * pairs of offsets from rankStarsPositions.
 */
using System.Linq;
using CocosSharp;
using WingsSavior.Common.Layers;
using System.Collections.Generic;
using WingsSavior.Menu;
using Android.Media;

namespace WingsSavior.Common.Layers
{
    public class PlayerCommon : Animations
    {
        /// <summary>
        /// A single action that turns the exterior indicator 360 degrees over one second; the
        /// constructor repeats it forever.
        /// </summary>
        private CCRotateBy rotateIndicator = new CCRotateBy(1, 360);
        private CCSprite levelUp;
        private CCSprite rankUp;
        private CCSprite rankUpStar;
        public SoundPool mySoundPool2;
        public List<CCSprite> rankStars = new List<CCSprite>();
        /// <summary>
        /// Flat x,y offsets per star: entries 0-1 for the first star, 2-3 for the second, 4-5 for
        /// the third. It is not created here and must hold two entries for every existing star
        /// before ProcessRankStars runs.
        /// </summary>
        public List<float> rankStarsPositions;
        /// <summary>
        /// When true, ProcessRankStars hides each star by setting its opacity to 0 instead of
        /// removing it.
        /// </summary>
        public bool isHiddenStars;
        public CCSprite indicatorInteriorSprite;
        public CCSprite indicatorExteriorSprite;
        public CCSprite mano;
        public string typeBullet;
        public int levelUpSound;
        public int rankingUpSound;

        /// <summary>
        /// The sound IDs are loaded before the banners are built. Sprite offsets are computed from
        /// the layer's position once, at construction.
        /// </summary>
        public PlayerCommon(CCLayer layer)
        {
            mySoundPool2 = new SoundPool
            .Builder()
            .SetMaxStreams(10)
            .Build();
            levelUpSound = mySoundPool2.Load(Android.App.Application.Context, Resource.Raw.power_up, 2);
            rankingUpSound = mySoundPool2.Load(Android.App.Application.Context, Resource.Raw.rank_up, 2);
            LevelUp(layer);
            RankUp(layer);
            mano = AddSprite(mano, "Player/mano", .8f, .8f, layer.PositionX + 440, layer.PositionY - 100, 255, CCPoint.AnchorMiddle);
            indicatorInteriorSprite = AddSprite(indicatorInteriorSprite, "Player/push_indicator_int", .3f, .3f, layer.PositionX + 362, layer.PositionY - 60, 255, CCPoint.AnchorMiddle);
            indicatorExteriorSprite = AddSprite(indicatorExteriorSprite, "Player/push_indicator_ext", .4f, .4f, layer.PositionX + 362, layer.PositionY - 60, 255, CCPoint.AnchorMiddle);
            indicatorExteriorSprite.RepeatForever(rotateIndicator);
        }

        /// <summary>
        /// The sprite parameter is replaced at once, so the value passed in is ignored and callers
        /// must keep the returned sprite.
        /// </summary>
        public CCSprite AddSprite(CCSprite sprite, string location, float scaleX, float scaleY, float posX, float posY, byte opacity, CCPoint anchor)
        {
            sprite = new CCSprite(location);
            sprite.ScaleX = scaleX;
            sprite.ScaleY = scaleY;
            sprite.PositionX = posX;
            sprite.PositionY = posY;
            sprite.Opacity = opacity;
            sprite.AnchorPoint = anchor;
            sprite.BlendFunc = CCBlendFunc.NonPremultiplied;
            return sprite;
        }
        /// <summary>
        /// The banner is created at scale 0, so although fully opaque it cannot be seen until
        /// levelUpAnimation zooms it. Its position comes from this node's own position, not the
        /// layer's.
        /// </summary>
        public void LevelUp(CCLayer layer)
        {
            levelUp = new CCSprite("Player/level_up" + MainActivity.language + ".webp")
            {
                AnchorPoint = Constants.mMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = PositionX + 440,
                PositionY = PositionY + 170,
                ScaleX = 0,
                ScaleY = 0,
                Opacity = 255
            };
            layer.AddChild(levelUp, 8);
        }

        /// <summary>
        /// Plays the level-up sound, zooms the banner in over 0.2s and pauses that sound stream
        /// 0.4s later. A second sequence fades the banner after 1.5s and then restores scale 0 and
        /// full opacity, so the next call starts from the same hidden state.
        /// </summary>
        public void levelUpAnimation()
        {
            int levelUpStream = TextMenuLayer.PlayMySound(mySoundPool2, levelUpSound, 2, 2);
            var callback1 = new CCCallFunc(() =>
            {
                levelUp.Scale = 0;
                levelUp.Opacity = 255;
            });
            var callback2 = new CCCallFunc(() =>
            {
                mySoundPool2.Pause(levelUpStream);
            });
            SequenceAnimationSprite(levelUp, 1, false, ZoomTo(.2f, 1.4f, 1.2f, "1.1"), WaitAction(.4f), callback2);
            SequenceAnimationSprite(levelUp, 1, false, WaitAction(1.5f), OpacityTo(.4f, 0, "1.1"), callback1);
        }

        /// <summary>
        /// Both sprites start transparent at fixed coordinates; RankUpAnimation moves them away,
        /// and its last callback puts them back at these coordinates.
        /// </summary>
        public void RankUp(CCLayer layer)
        {
            //Rank Up TExt
            rankUp = new CCSprite("Player/rank_up" + MainActivity.language + ".webp")
            {
                AnchorPoint = Constants.mMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = 0,
                PositionY = 360,
                Scale = 2,
                ScaleY = 2,
                Opacity = 0
            };
            layer.AddChild(rankUp, 8);

            //Rank Up Star
            rankUpStar = new CCSprite("Player/rank_up_star")
            {
                AnchorPoint = Constants.mMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = 70,
                PositionY = 305,
                ScaleX = 1.5f,
                ScaleY = 1.5f,
                Opacity = 0
            };
            layer.AddChild(rankUpStar, 8);
        }

        /// <summary>
        /// Runs as one timeline on rankUp. The banner fades in and slides right, holds for 1.5s,
        /// then fades out while the star drops to y 0 and shrinks to zero; after another 1.5s the
        /// start positions and transparency are restored. The inner sequences are started from
        /// callbacks so each phase begins at its own point in that timeline.
        /// </summary>
        private void RankUpAnimation()
        {
            TextMenuLayer.PlayMySound(mySoundPool2, rankingUpSound, .7f, .7f);
            var callback1 = new CCCallFunc(() =>
            {
                SequenceAnimationSprite(rankUp, 1, false, OpacityTo(.5f, 255, "1.1"));
                SequenceAnimationSprite(rankUpStar, 1, false, OpacityTo(.5f, 255, "1.1"));
                SequenceAnimationSprite(rankUp, 1, false, MoveTo(.5f, 360, 360, "5.2"));
                SequenceAnimationSprite(rankUpStar, 1, false, MoveTo(.5f, 430, 305, "5.2"));
            });
            var callback2 = new CCCallFunc(() =>
            {
                SequenceAnimationSprite(rankUp, 1, false, OpacityTo(.5f, 0, "1.1"));
                SequenceAnimationSprite(rankUpStar, 1, false, OpacityTo(1, 0, "1.1"));
                SequenceAnimationSprite(rankUpStar, 1, false, MoveTo(1, 360, 0, "1.1"));
                SequenceAnimationSprite(rankUpStar, 1, false, ZoomTo(1, 0, 0, "1.1"));
            });
            var callback3 = new CCCallFunc(() =>
            {
                rankUp.PositionX = 0;
                rankUp.PositionY = 360;
                rankUp.Scale = 2;
                rankUp.ScaleY = 2;
                rankUp.Opacity = 0;
                rankUpStar.PositionX = 70;
                rankUpStar.PositionY = 305;
                rankUpStar.ScaleX = 2.2f;
                rankUpStar.ScaleY = 2.2f;
                rankUpStar.Opacity = 0;
            });
            SequenceAnimationSprite(rankUp, 1, false, callback1, WaitAction(1.5f), callback2, WaitAction(1.5f), callback3);
        }

        /// <summary>
        /// Adds one, two or three stars at the same point; any other count adds none. All of them
        /// share posX and posY until ProcessRankStars spreads them out.
        /// </summary>
        public void AddInitialRankStars(CCLayer layer, float posX, float posY, int starsCount)
        {

            if (starsCount == 1)
            {
                RankStarSprite(layer, posX, posY);
            }
            else if (starsCount == 2)
            {
                for (var r = 0; r < 2; r++)
                {
                    RankStarSprite(layer, posX, posY);
                }
            }
            else if (starsCount == 3)
            {
                for (var r = 0; r < 3; r++)
                {
                    RankStarSprite(layer, posX, posY);
                }
            }
        }

        /// <summary>
        /// Each star starts transparent at scale 0.3 and becomes visible after 2.5s. A second
        /// sequence, also with the repeat flag set, zooms it to 0.3 screen-scaled and then narrows
        /// its width to 0.
        /// </summary>
        public void RankStarSprite(CCLayer layer, float posX, float posY)
        {
            var sprite = new CCSprite("Hud/InfoPlayer/rank_star")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                Scale = .3f,
                PositionX = posX,
                PositionY = posY,
                AnchorPoint = Constants.mMiddle,
                Opacity = 0
            };
            layer.AddChild(sprite, 6);
            rankStars.Add(sprite);

            SequenceAnimationSprite(sprite, 1, true, WaitAction(2.5f), OpacityTo(.5f, 255, "1.1"));
            SequenceAnimationSprite(sprite, 1, true, ZoomTo(.5f, MainActivity.ConvertScreenSize(.3f, "width"),
                MainActivity.ConvertScreenSize(.3f, "height"), "1.1"), ZoomTo(.5f, 0,
                MainActivity.ConvertScreenSize(.3f, "height"), "1.1"));
        }

        /// <summary>
        /// Awards a star only when rank is exactly 70, 50 or 30 and fewer than three stars exist.
        /// For example, rank 50 with one star plays the rank-up animation and adds a second star,
        /// while a rank that jumps from 51 to 49 awards nothing.
        /// </summary>
        public void AddRankStar(CCLayer layer, float posX, float posY, HudPlayerInfo playerInfo)
        {
            if (rankStars.Count < 3 && new List<int> { 70, 50, 30 }.Contains(playerInfo.rank))
            {
                RankUpAnimation();
                RankStarSprite(layer, posX, posY);
            }
        }

        /// <summary>
        /// IndexOf finds each star's slot: star 0 takes offsets 0-1, star 1 takes 2-3 and star 2
        /// takes 4-5, all relative to the layer's current position. Stars past the third are left
        /// where they are.
        /// </summary>
        public void ProcessRankStars(CCLayer layer)
        {
            foreach (var star in rankStars)
            {
                if (isHiddenStars)
                {
                    star.Opacity = 0;
                }
                else
                {
                    star.Opacity = 255;
                }
                if (rankStars.IndexOf(star) == 0)
                {
                    star.PositionX = layer.PositionX + rankStarsPositions[0];
                    star.PositionY = layer.PositionY + rankStarsPositions[1];
                }
                else if (rankStars.IndexOf(star) == 1)
                {
                    star.PositionX = layer.PositionX + rankStarsPositions[2];
                    star.PositionY = layer.PositionY + rankStarsPositions[3];
                }
                else if (rankStars.IndexOf(star) == 2)
                {
                    star.PositionX = layer.PositionX + rankStarsPositions[4];
                    star.PositionY = layer.PositionY + rankStarsPositions[5];
                }
            }
        }

        /// <summary>
        /// Puts the hand and both indicator sprites on the given layer at z-order 1. They are the
        /// same sprite objects the constructor created, not new copies.
        /// </summary>
        public void AddCommonSprites(CCLayer layer)
        {
            layer.AddChild(indicatorInteriorSprite, 1);
            layer.AddChild(indicatorExteriorSprite, 1);
            layer.AddChild(mano, 1);
        }
    }
}

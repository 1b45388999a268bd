/*
 * Holds one pose of an animated figure: the plist path of its sprite sheet, the loaded sheet and
 * the sprite that shows it. Sheet and sprite start null, and PlayerMovement fills them in.
 */
using System;
using CocosSharp;

namespace WingsSavior.Common.Layers
{
    public class Movement
    {
        private CCSprite sprite;
        private CCSpriteSheet spriteSheet;
        private string spriteString;

        public Movement(CCSprite sprite, CCSpriteSheet spriteSheet, string spriteString)
        {
            this.sprite = sprite;
            this.spriteSheet = spriteSheet;
            this.spriteString = spriteString;
        }

        public CCSprite Sprite { get => sprite; set => sprite = value; }
        public CCSpriteSheet SpriteSheet { get => spriteSheet; set => spriteSheet = value; }
        public String SpriteString { get => spriteString; set => spriteString = value; }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using CocosSharp;

namespace WingsSavior.Common
{
    public class Animations : CCLayer
    {
        public Animations()
        {

        }


        public static CCFiniteTimeAction WaitAction(float duration)
        {
            return new CCDelayTime(duration);
        }
        public static CCFiniteTimeAction MoveTo(float duration, int posX, int posY, string type)
        {
            var callAction = new CCMoveTo(duration, new CCPoint(posX, posY));
            return ChooseAnimation(callAction, type);
        }
        public static CCFiniteTimeAction MovePixels(float duration, int posX, int posY, string type = "")
        {
            var callAction = new CCMoveBy(duration, new CCPoint(posX, posY));
            return ChooseAnimation(callAction, type);
        }
        public static CCFiniteTimeAction ZoomTo(float duration, float scaleX, float scaleY, string type = "")
        {
            var callAction = new CCScaleTo(duration, scaleX, scaleY);
            return ChooseAnimation(callAction, type);
        }
        public static CCFiniteTimeAction ZoomBy(float duration, float scaleX, float scaleY, string type)
        {
            var callAction = new CCScaleBy(duration, scaleX, scaleY);
            return ChooseAnimation(callAction, type);
        }
        public static CCFiniteTimeAction Blink(float duration, uint numOfBlinks, string type)
        {
            var callAction = new CCBlink(duration, numOfBlinks);
            return ChooseAnimation(callAction, type);
        }
        public static CCFiniteTimeAction OpacityTo(float duration, byte opacity, string type = "")
        {
            var callAction = new CCFadeTo(duration, opacity);
            return ChooseAnimation(callAction, type);
        }
        public static CCFiniteTimeAction TintTo(float duration, byte red, byte green, byte blue, string type = "")
        {
            var callAction = new CCTintTo(duration, red, green, blue);
            return ChooseAnimation(callAction, type);
        }
        public static CCFiniteTimeAction TintBy(float duration, byte red, byte green, byte blue, string type)
        {
            var callAction = new CCTintBy(duration, red, green, blue);
            return ChooseAnimation(callAction, type);
        }
        public static CCFiniteTimeAction ProgressTo(float duration, float percentage, string type)
        {
            var callAction = new CCProgressTo(duration, percentage);
            return ChooseAnimation(callAction, type);
        }
        public static CCFiniteTimeAction ProgressToFrom(float duration, float percentageFrom, float percentageTo, string type)
        {
            var callAction = new CCProgressFromTo(duration, percentageFrom, percentageTo);
            return ChooseAnimation(callAction, type);
        }
        public static CCFiniteTimeAction RotateTo(float duration, float angle, string type)
        {
            var callAction = new CCRotateTo(duration, angle);
            return ChooseAnimation(callAction, type);
        }
        public static CCFiniteTimeAction RotateBy(float duration, float angle, string type = "")
        {
            var callAction = new CCRotateBy(duration, angle);
            return ChooseAnimation(callAction, type);
        }
        public static CCFiniteTimeAction JumpTo(float duration, int posX, int posY, float height, uint jumps, string type)
        {
            var callAction = new CCJumpTo(duration, new CCPoint(posX, posY), height, jumps);
            return ChooseAnimation(callAction, type);

        }
        public static CCFiniteTimeAction JumpParabolic(float duration, int posX, int posY, float height, uint jumps, string type)
        {
            var callAction = new CCJumpBy(duration, new CCPoint(posX, posY), height, jumps);
            return ChooseAnimation(callAction, type);

        }
        public static CCFiniteTimeAction SkewTo(float duration, float skewXY, string type)
        {
            var callAction = new CCSkewTo(duration, skewXY);
            return ChooseAnimation(callAction, type);

        }
        public static CCFiniteTimeAction SkewBy(float duration, float skewXY, string type)
        {
            var callAction = new CCSkewBy(duration, skewXY);
            return ChooseAnimation(callAction, type);
        }



        public static void MultipleAnimations(CCSprite sprite, params CCFiniteTimeAction[] actions)
        {
            // CCSpawn starts every action at once, so the group lasts as long as its longest
            // action. Wrapping it in a one-step sequence and a repeat of 1 still runs it exactly
            // once.
            var imSequence = new CCSequence(new CCSpawn(actions));
            CCFiniteTimeAction imAction = null;
            imAction = new CCRepeat(imSequence, 1);
            sprite.RunActions(imAction);
        }
        /// <summary>
        /// When repeatForever is true, times is ignored. Otherwise the whole sequence plays times
        /// times in a row.
        /// </summary>
        public static void SequenceAnimationSprite(CCSprite objeto, uint times, bool repeatForever, params CCFiniteTimeAction[] actions)
        {
            var imSequence = new CCSequence(actions);
            CCFiniteTimeAction imAction = null;
            if (repeatForever)
            {
                imAction = new CCRepeatForever(imSequence);
            }
            else
            {
                imAction = new CCRepeat(imSequence, times);
            }
            objeto.RunActions(imAction);
        }
        public static void SequenceAnimationLabel(CCLabel objeto, uint times, bool repeatForever, params CCFiniteTimeAction[] actions)
        {
            var imSequence = new CCSequence(actions);
            CCFiniteTimeAction imAction = null;
            if (repeatForever)
            {
                imAction = new CCRepeatForever(imSequence);
            }
            else
            {
                imAction = new CCRepeat(imSequence, times);
            }
            objeto.RunActions(imAction);
        }
        public static void SequenceAnimationLayer(CCLayer objeto, uint times, bool repeatForever, params CCFiniteTimeAction[] actions)
        {
            var imSequence = new CCSequence(actions);
            CCFiniteTimeAction imAction = null;
            if (repeatForever)
            {
                imAction = new CCRepeatForever(imSequence);
            }
            else
            {
                imAction = new CCRepeat(imSequence, times);
            }
            objeto.RunActions(imAction);
        }



        /// <summary>
        /// Codes are "family.variant": 1 sine, 2 exponential, 3 elastic, 4 bounce, 5 back; .1 in,
        /// .2 out, .3 in-out. Any other string, including "" and null, falls to default, so the
        /// action is always eased.
        /// </summary>
        public static CCFiniteTimeAction ChooseAnimation(CCFiniteTimeAction easing, string type)
        {
            CCFiniteTimeAction finalEasing;
            switch (type)
            {
                case "1.1":
                    finalEasing = new CCEaseSineIn(easing);
                    break;
                case "1.2":
                    finalEasing = new CCEaseSineOut(easing);
                    break;
                case "1.3":
                    finalEasing = new CCEaseSineInOut(easing);
                    break;
                case "2.1":
                    finalEasing = new CCEaseExponentialIn(easing);
                    break;
                case "2.2":
                    finalEasing = new CCEaseExponentialOut(easing);
                    break;
                case "2.3":
                    finalEasing = new CCEaseExponentialInOut(easing);
                    break;
                case "3.1":
                    finalEasing = new CCEaseElasticIn(easing);
                    break;
                case "3.2":
                    finalEasing = new CCEaseElasticOut(easing);
                    break;
                case "3.3":
                    finalEasing = new CCEaseElasticInOut(easing);
                    break;
                case "4.1":
                    finalEasing = new CCEaseBounceIn(easing);
                    break;
                case "4.2":
                    finalEasing = new CCEaseBounceOut(easing);
                    break;
                case "4.3":
                    finalEasing = new CCEaseBounceInOut(easing);
                    break;
                case "5.1":
                    finalEasing = new CCEaseBackIn(easing);
                    break;
                case "5.2":
                    finalEasing = new CCEaseBackOut(easing);
                    break;
                case "5.3":
                    finalEasing = new CCEaseBackInOut(easing);
                    break;
                default:
                    // Rate 0.1 is the fallback easing for every unknown code.
                    finalEasing = new CCEaseInOut(easing, 0.1f);
                    break;
            }
            return finalEasing;
        }
        /// <summary>
        /// Plays the sheet's frames once, with no repeat or removal, so the sprite stays on the
        /// layer afterwards.
        /// </summary>
        public static void AnimaSpriteAndStop(CCLayer layer, CCSprite sprite, CCSpriteSheet sheet, float tamano, float posx, float posy, CCPoint anchor,
            float speed, int layerPosition)
        {
            sprite.Scale = tamano;
            sprite.PositionX = posx;
            sprite.PositionY = posy;
            sprite.AnchorPoint = anchor;
            sprite.BlendFunc = CCBlendFunc.NonPremultiplied;
            // The first frame is set before AddChild so the sprite never draws without a frame. An
            // empty sheet throws here.
            sprite.SpriteFrame = sheet.Frames[0];
            layer.AddChild(sprite, layerPosition);

            //Start the animation
            var animation = new CCAnimation(sheet.Frames, speed);
            var animate = new CCAnimate(animation);
            sprite.RunAction(animate);
        }

        /// <summary>
        /// Creates its own sprite, which the caller never gets a reference to. Removal is scheduled
        /// only through the timed callback below.
        /// </summary>
        public static void AnimaSprite(
            CCLayer layer, CCSpriteSheet sheet,
            float tamano, float posx, float posy, CCPoint anchor,
            float speed, float disapparitionTime, int layerPosition)
        {
            var sprite = new CCSprite();
            sprite.Scale = tamano;
            sprite.PositionX = posx;
            sprite.PositionY = posy;
            sprite.AnchorPoint = anchor;
            sprite.BlendFunc = CCBlendFunc.NonPremultiplied;
            sprite.SpriteFrame = sheet.Frames[0];
            layer.AddChild(sprite, layerPosition);

            //Start the animation
            var animation = new CCAnimation(sheet.Frames, speed);
            var animate = new CCAnimate(animation);
            // The frame loop and the timed removal run as separate actions on the same sprite, so
            // the loop keeps cycling until removal.
            var repeat = new CCRepeatForever(animate);
            sprite.RunAction(repeat);


            var end = new CCCallFunc(() =>
            {
                sprite.RemoveFromParent();

            });
            // The wait-then-remove pair is wrapped in repeat-forever, with times ignored. The
            // first removal happens after disapparitionTime seconds.
            SequenceAnimationSprite(sprite, 1, true, WaitAction(disapparitionTime), end);
        }
        /// <summary>
        /// Same as AnimaSprite but with a sprite the caller supplies. That sprite must not already
        /// have a parent, since it is added to layer here.
        /// </summary>
        public static void AnimaExistingSprite(
            CCLayer layer, CCSprite sprite, CCSpriteSheet sheet,
            float tamano, float posx, float posy, CCPoint anchor,
            float speed, float disapparitionTime, int layerPosition)
        {
            sprite.Scale = tamano;
            sprite.PositionX = posx;
            sprite.PositionY = posy;
            sprite.AnchorPoint = anchor;
            sprite.BlendFunc = CCBlendFunc.NonPremultiplied;
            sprite.SpriteFrame = sheet.Frames[0];
            layer.AddChild(sprite, layerPosition);

            //Start the animation
            var animation = new CCAnimation(sheet.Frames, speed);
            var animate = new CCAnimate(animation);
            var repeat = new CCRepeatForever(animate);
            sprite.RunAction(repeat);


            var end = new CCCallFunc(() =>
            {
                sprite.RemoveFromParent();

            });
            SequenceAnimationSprite(sprite, 1, true, WaitAction(disapparitionTime), end);
        }



        /// <summary>
        /// Builds one sprite per character from the image "path/character", so every character in
        /// value needs a matching asset. Each sprite is appended to listaCharacters, which is
        /// shared by all the removal callbacks.
        /// </summary>
        public static void AddSpriteNumberOrLetters(CCLayer layer, List<CCSprite> listaCharacters, string path, float locX, float locY, float sizeX,
            float sizeY, int separation, float waitAnimation, float disapparitionTime, string value, byte transparency,
            string type, int layerPos, CCPoint anchor, bool toRight, float sizeXzoom = 0, float sizeYzoom = 0)
        {
            int screenSeparation = 0;
            float waitTime = 0;

            if (toRight)
            {
                // Offset and delay grow before each sprite is placed, so the first character
                // already sits one separation from locX and waits one waitAnimation. Example: locX
                // 100, separation 30, waitAnimation 0.2, "42": '4' at 130 after 0.2s, '2' at 160
                // after 0.4s.
                foreach (char character in value)
                {
                    screenSeparation += separation;
                    waitTime += waitAnimation;
                    var newCharacter = new CCSprite($"{path}/{character}");
                    newCharacter.BlendFunc = CCBlendFunc.NonPremultiplied;
                    newCharacter.PositionX = (locX + screenSeparation);
                    newCharacter.PositionY = locY;
                    newCharacter.AnchorPoint = anchor;
                    newCharacter.ScaleX = sizeX;
                    newCharacter.ScaleY = sizeY;
                    newCharacter.Opacity = transparency;
                    layer.AddChild(newCharacter, layerPos);
                    listaCharacters.Add(newCharacter);



                    // Unknown types leave the characters static and in the list. Nothing removes
                    // them except a later removeSpriteCharacters.
                    switch (type)
                    {
                        case "zoom":
                            // sizeXzoom and sizeYzoom default to 0, so without them "zoom" and
                            // "zoomUp" shrink the characters instead of enlarging them.
                            ZoomLetters(newCharacter, waitTime, listaCharacters, disapparitionTime, sizeXzoom, sizeYzoom);
                            break;
                        case "zoomUp":
                            ZoomAndUpLetters(newCharacter, waitTime, listaCharacters, disapparitionTime, sizeXzoom, sizeYzoom);
                            break;
                        case "zoomKeep":
                            ZoomAndUpKeep(newCharacter, waitTime, sizeX, sizeY);
                            break;
                        case "test":
                            var makeVisible = new CCCallFunc(() =>
                            {
                                newCharacter.Opacity = 255;
                            });
                            var end = new CCCallFunc(() =>
                            {
                                // Clears the whole shared list, not just this character. The first
                                // character to reach this point removes all the others too.
                                removeSpriteCharacters(listaCharacters);
                            });
                            SequenceAnimationSprite(
                            newCharacter, 1, false,
                            WaitAction(3.5f),
                            makeVisible,
                            WaitAction(waitTime), //wait function
                            ZoomTo(0.2f, 1.5f, 1.5f, "1.1"),
                            WaitAction(0.8f),
                            ZoomTo(0.1f, 0, 0, "1.1"),
                            WaitAction(1f),
                            end);
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                // Characters are taken last to first but still placed at increasing offsets. With
                // a negative separation the text reads correctly and ends near locX: "42",
                // separation -30, locX 100 gives '2' at 70 and '4' at 40.
                foreach (char character in value.Reverse())
                {
                    screenSeparation += separation;
                    waitTime += waitAnimation;
                    var newCharacter = new CCSprite($"{path}/{character}");
                    newCharacter.BlendFunc = CCBlendFunc.NonPremultiplied;
                    newCharacter.PositionX = (locX + screenSeparation);
                    newCharacter.PositionY = locY;
                    newCharacter.AnchorPoint = anchor;
                    newCharacter.ScaleX = sizeX;
                    newCharacter.ScaleY = sizeY;
                    newCharacter.Opacity = transparency;
                    layer.AddChild(newCharacter, layerPos);
                    listaCharacters.Add(newCharacter);



                    switch (type)
                    {
                        case "zoom":
                            ZoomLetters(newCharacter, waitTime, listaCharacters, disapparitionTime, sizeXzoom, sizeYzoom);
                            break;
                        case "zoomUp":
                            ZoomAndUpLetters(newCharacter, waitTime, listaCharacters, disapparitionTime, sizeXzoom, sizeYzoom);
                            break;
                        case "zoomKeep":
                            ZoomAndUpKeep(newCharacter, waitTime, sizeX, sizeY);
                            break;
                        case "test":
                            var makeVisible = new CCCallFunc(() =>
                            {
                                newCharacter.Opacity = 255;
                            });

                            var end = new CCCallFunc(() =>
                            {
                                removeSpriteCharacters(listaCharacters);
                            });
                            SequenceAnimationSprite(
                            newCharacter, 1, false,
                            WaitAction(3.5f),
                            makeVisible,
                            WaitAction(waitTime), //wait function
                            ZoomTo(0.2f, 1.5f, 1.5f, "1.1"),
                            WaitAction(0.8f),
                            ZoomTo(0.1f, 0, 0, "1.1"),
                            WaitAction(1f),
                            end);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// opacity defaults to 0, so the sprite is invisible until its animation raises the
        /// opacity. It is added to list whatever type is given.
        /// </summary>
        public static void AnimaSpriteInList(CCLayer layer, string path, float tamano, float posx, float posy, CCPoint anchor, string type,
            int layerPosition, List<CCSprite> list, byte opacity = 0)
        {
            var sprite = new CCSprite(path);
            sprite.BlendFunc = CCBlendFunc.NonPremultiplied;
            sprite.AnchorPoint = anchor;
            sprite.PositionX = posx;
            sprite.PositionY = posy;
            sprite.Scale = tamano;
            sprite.Opacity = opacity;

            layer.AddChild(sprite, layerPosition);



            switch (type)
            {
                case "horizontalCoin":
                    TurnCoinHorizontal(sprite);
                    break;
                case "zoomAndDisappear":
                    ZoomOutAndDisappear(sprite, 0.5f, 0.5f, 0.5f, 0.4f);
                    break;
                default:
                    break;
            }
            list.Add(sprite);
        }
        /// <summary>
        /// Loops forever: wait, grow to the target scale, then snap to scale 0 at full opacity. One
        /// cycle takes waitTime + zoomSpeed, e.g. 0.5 + 0.4 = 0.9s. Only the first pass uses the
        /// sprite's starting opacity.
        /// </summary>
        private static void ZoomOutAndDisappear(CCSprite sprite, float waitTime, float scaleX, float scaleY, float zoomSpeed)
        {
            var end = new CCCallFunc(() =>
            {
                sprite.ScaleX = 0;
                sprite.ScaleY = 0;
                sprite.Opacity = 255;
            });

            SequenceAnimationSprite(
                sprite, 1, true,
                WaitAction(waitTime), //wait function
                ZoomTo(zoomSpeed, scaleX, scaleY, "1.1"),
                end);
        }
        /// <summary>
        /// Two independent actions run together: a single fade-in after 0.3s, and an endless 1s
        /// cycle. The cycle flattens X to 0 and back to 0.4 while Y stays at 0.4.
        /// </summary>
        private static void TurnCoinHorizontal(CCSprite sprite)
        {
            SequenceAnimationSprite(
                sprite, 1, false,
                WaitAction(0.3f),
                OpacityTo(0.5f, 255, "1.3"));

            SequenceAnimationSprite(
                sprite, 1, true,
                ZoomTo(0.5f, 0, 0.4f, "1.3"),
                ZoomTo(0.5f, 0.4f, 0.4f, "1.3"));
        }
        /// <summary>
        /// The sprite is removed from both the layer and the list after waitTime + 0.2 +
        /// disapparitionTime + 0.1 + 0.5 seconds.
        /// </summary>
        private static void ZoomLetters(CCSprite sprite, float waitTime, List<CCSprite> listaCharacters, float disapparitionTime, float scaleX, float scaleY)
        {

            var end = new CCCallFunc(() =>
            {
                sprite.RemoveFromParent();
                listaCharacters.Remove(sprite);
            });
            SequenceAnimationSprite(
                sprite, 1, false,
                WaitAction(waitTime), //wait function
                ZoomTo(0.2f, scaleX, scaleY, "1.1"),
                WaitAction(disapparitionTime),
                ZoomTo(0.1f, 0, 0, "1.1"),
                WaitAction(0.5f),
                end);
        }
        private static void ZoomAndUpLetters(CCSprite sprite, float waitTime, List<CCSprite> listaCharacters, float disapparitionTime,
            float sizeXzoom, float sizeYzoom)
        {
            var end = new CCCallFunc(() =>
            {
                sprite.RemoveFromParent();
                listaCharacters.Remove(sprite);
            });
            SequenceAnimationSprite(
                sprite, 1, false,
                WaitAction(waitTime), //wait function
                ZoomTo(0.2f, sizeXzoom, sizeYzoom, "1.1"),
                WaitAction(disapparitionTime),
                ZoomTo(0.1f, 0, 0, "1.1"),
                WaitAction(0.1f),
                end);

            // The 100-pixel rise is a separate action, so it runs alongside the zoom sequence
            // rather than after it.
            SequenceAnimationSprite(
                sprite, 1, false, MovePixels(1.5f, 0, 100, "1.1"));
        }
        /// <summary>
        /// Scales to the sprite's own starting size and is never removed. The characters stay in
        /// the list until the caller clears it.
        /// </summary>
        private static void ZoomAndUpKeep(CCSprite sprite, float waitTime, float sizeX, float sizeY)
        {
            SequenceAnimationSprite(
                sprite, 1, false,
                WaitAction(waitTime), //wait function
                ZoomTo(0.2f, sizeX, sizeY, "1.1"));
        }




        public static void removeSpriteCharacters(List<CCSprite> lista)
        {
            // Walking from the end keeps the indices that remain to be visited valid while items
            // are removed. An empty list does nothing.
            for (int i = lista.Count - 1; i > -1; i--)
            {
                var removedSprite = lista[i];
                removedSprite.RemoveFromParent();
                lista.Remove(removedSprite);
            }
        }

    }
}

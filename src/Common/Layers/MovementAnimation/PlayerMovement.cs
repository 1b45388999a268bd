/*
 * Builds and drives the player's figures on a layer: the main character and, for tipoPlayer
 * "yellow_player", extra friend figures, each drawn as a normal sprite and a fainter shadow. Each
 * figure is a group of three Movement entries (a static pose, then two lateral poses) kept in
 * listNormal and listSombras. The constructor stores the plist paths, creates the sprites and
 * already adds the friend sprites to the layer, while AddMovementSprites adds the main figure's.
 * On each update ControlAnimation compares the layer's X with its last value, starts a lateral
 * animation once per direction, and after 0.25 s idle shows the static poses.
 */
using System;
using CocosSharp;
using System.Collections.Generic;
using System.Linq;


namespace WingsSavior.Common.Layers
{
    public class PlayerMovement
    {
       
        /// <summary>
        /// These flags switch the friend figures on and off: sombra1check gates group 1,
        /// sombra2check gates group 2, and sombra3check gates groups 3 and 4, in both lists.
        /// </summary>
        public bool sombra1check, sombra2check, sombra3check;
        public bool animationFriend1, animationFriend2, animationFriend3;

        /// <summary>
        /// Each inner list is one figure with three entries: [0] the static pose, [1] the pose from
        /// the izquierda path and [2] the pose from the derecha path. Group 0 is the main player.
        /// For yellow_player, listNormal holds 4 groups (two friend_sup, one friend_inf) and
        /// listSombras holds the main shadow plus 5 friend_sombra groups.
        /// </summary>
        public List<List<Movement>> listSombras = new List<List<Movement>>();
        public List<List<Movement>> listNormal = new List<List<Movement>>();

        private float _myPos;
        /// <summary>
        /// When true, ControlAnimation starts no lateral animation, but the idle switch to the
        /// static poses still happens.
        /// </summary>
        public bool impideAnimacionPlayer;
        /// <summary>
        /// Counts idle seconds, summed per update. It is cleared only once it passes 0.25 s, so
        /// time left over from an earlier idle spell counts toward the next one.
        /// </summary>
        public float tiempoStatic;
        
        public float MyPos {
            get
            {
                return _myPos;
            }
            set
            {
                // Assigning the same value marks the player as still and leaves the stored value
                // unchanged; any other value marks movement and is stored. ControlAnimation
                // assigns layer.PositionX on every call, so estoyInmovil means the layer has not
                // moved since the previous call. On the first call the position is compared with
                // 0.
                if (_myPos == value)
                {
                    estoyInmovil = true;
                }
                else
                {
                    estoyInmovil = false;
                    _myPos = value;
                }
            }
        }

       
        public bool estoyInmovil { get; set; }

        public float oldPos { get; set; }
        /// <summary>
        /// playerIzqCheck and playerDerCheck allow one animation start per direction: starting one
        /// side clears its own flag and sets the other, and the idle switch sets both again.
        /// playerStatic tells the idle switch whether the static pose still has to be restored.
        /// </summary>
        public bool playerStatic = true;
        public bool playerIzqCheck = true;
        public bool playerDerCheck = true;

        /// <summary>
        /// Set from outside, and only its sign is read: a negative value starts lateral entry [2],
        /// a positive value entry [1].
        /// </summary>
        public float direccion
        {
            get; set;
        }

        public PlayerMovement(CCLayer layer, String player, String player_derecha, String player_izquierda, String sombra_player, String player_izquierda_sombra, String player_derecha_sombra, String tipoPlayer)
        {
            // SpritesDeclaration must run first because SpritesAssignation reads the plist paths
            // it stores.
            estoyInmovil = true;
            SpritesDeclaration(player, player_derecha, player_izquierda, sombra_player, player_derecha_sombra, player_izquierda_sombra, tipoPlayer);
            SpritesAssignation(layer, tipoPlayer);
        }

        /// <summary>
        /// Returns [normal groups to animate, shadow groups to animate]: [1, 1] when the list holds
        /// only the main figure, otherwise [4, 5]. Every caller passes listNormal, so for
        /// yellow_player (4 normal groups) this covers normal groups 0 to 3 and shadow groups 0 to
        /// 4.
        /// </summary>
        public List<int> PlayerDetection(List<List<Movement>> list)
        { //detects the type of player which was selects on the game
            int normal = 4, sombra = 5;
            if (list.Count == 1) {
                normal = normal-3;
                sombra = sombra - 4;
            }
            List<int> res = new List<int>();
            res.Add(normal); res.Add(sombra);
            return res;
        }

        public void ControlAnimation(float frameTimeInSeconds, CCLayer layer)
        { //detects the direction of the movement and let up the animations.
            float timeFader = 0.25f;
            MyPos = layer.PositionX;

            // For example, direccion = -1 while moving with playerIzqCheck true starts
            // MovementAnimation(2) once. Later updates skip this branch until the right-hand
            // branch or the idle switch sets playerIzqCheck again.
            if (direccion < 0 && playerIzqCheck && !estoyInmovil && !impideAnimacionPlayer)
            {
                playerIzqCheck = false;
                playerDerCheck = true;
                playerStatic = true;
                MovementAnimation(2);
            }
            else if (direccion > 0 && playerDerCheck && !estoyInmovil && !impideAnimacionPlayer)
            {
                playerIzqCheck = true;
                playerDerCheck = false;
                playerStatic = true;
                MovementAnimation(1);
            }

            if (estoyInmovil)
            {
                tiempoStatic += frameTimeInSeconds;
                // Becomes true once tiempoStatic exceeds 0.25 s; at 1/60 s per update that takes
                // about 16 idle updates (16 × 0.0167 ≈ 0.267).
                if (timeFader - tiempoStatic < 0)
                {
                    tiempoStatic = 0;
                    // The lateral poses are hidden every time the threshold is passed, but the
                    // static pose is restored only once per stop, guarded by playerStatic.
                    ChangeOpacityLateral(listNormal, PlayerDetection(listNormal)[0], 0);
                    ChangeOpacityLateral(listSombras, PlayerDetection(listNormal)[1], 0);
                    if (playerStatic)
                    {
                        playerStatic = false;
                        playerIzqCheck = true;
                        playerDerCheck = true;
                        ChangeOpacityStatic(listNormal, PlayerDetection(listNormal)[0], 255);
                        // Shadows use opacity 100 and normal sprites 255, the same split that
                        // AnimaSprite uses.
                        ChangeOpacityStatic(listSombras, PlayerDetection(listNormal)[1], 100);
                    }
                }
            }
        }

        private void AnimaSprite(bool isSombra, int numberSprite, int direction,bool isMainSprite)
        { //animates the sprites which have the specific animation (movement and static)
            List<List<Movement>> list;
            if (isSombra)
            {
                list = listSombras;
            }
            else
            {
                list = listNormal;
            }

            // Direction 2 shows and animates entry [2] and hides [1]; any other value does the
            // reverse. The main figure is always shown, while a friend is shown only when its
            // sombraNcheck flag is set and is otherwise set to 0.
            if (direction == 2)
            {
                if (isMainSprite)
                {
                    list[numberSprite][2].Sprite.Opacity = (byte)(isSombra ? 100 : 255);
                }
                else
                {
                    if (numberSprite == 1)
                    {
                        list[numberSprite][2].Sprite.Opacity = (byte)(sombra1check ? (isSombra ? 100 : 255) : 0);
                    }
                    if (numberSprite == 2)
                    {
                        list[numberSprite][2].Sprite.Opacity = (byte)(sombra2check ? (isSombra ? 100 : 255) : 0);
                    }
                    if (numberSprite == 3)
                    {
                        list[numberSprite][2].Sprite.Opacity = (byte)(sombra3check ? (isSombra ? 100 : 255) : 0);
                    }
                    if (numberSprite == 4)
                    {
                        list[numberSprite][2].Sprite.Opacity = (byte)(sombra3check ? (isSombra ? 100 : 255) : 0);
                    }
                }
                list[numberSprite][1].Sprite.Opacity = 0;
                // Plays the sheet's frames once at 0.15 s per frame, so 4 frames take 0.6 s.
                CCAnimate animate = new CCAnimate(new CCAnimation(list[numberSprite][2].SpriteSheet.Frames, 0.15F));
                list[numberSprite][2].Sprite.RunAction(animate);
            }
            else
            {
                if (isMainSprite)
                {
                    list[numberSprite][1].Sprite.Opacity = (byte)(isSombra ? 100 : 255);
                }
                else
                {
                    if (numberSprite == 1)
                    {
                        list[numberSprite][1].Sprite.Opacity = (byte)(sombra1check ? (isSombra ? 100 : 255) : 0);
                    }
                    if (numberSprite == 2)
                    {
                        list[numberSprite][1].Sprite.Opacity = (byte)(sombra2check ? (isSombra ? 100 : 255) : 0);
                    }
                    if (numberSprite == 3)
                    {
                        list[numberSprite][1].Sprite.Opacity = (byte)(sombra3check ? (isSombra ? 100 : 255) : 0);
                    }
                    if (numberSprite == 4)
                    {
                        list[numberSprite][1].Sprite.Opacity = (byte)(sombra3check ? (isSombra ? 100 : 255) : 0);
                    }
                }
                list[numberSprite][2].Sprite.Opacity = 0;
                CCAnimate animate = new CCAnimate(new CCAnimation(list[numberSprite][1].SpriteSheet.Frames, 0.15F));
                list[numberSprite][1].Sprite.RunAction(animate);
            }
            // The static pose is hidden in both branches, so only the lateral pose shows.
            list[numberSprite][0].Sprite.Opacity = 0;
        }

        private void MovementAnimation(int type)
        { //imprive the number of parameters at the time of calling "Animation sprite" method.

            // Animates the normal groups first, then the shadow groups, treating group 0 of each
            // as the main figure. The counts come from PlayerDetection, e.g. [4, 5] for
            // yellow_player.
            foreach (int value1 in Enumerable.Range(0, PlayerDetection(listNormal)[0]))
            {
                if (value1 == 0)
                {
                    AnimaSprite(false, value1, type,true);
                }
                else
                {
                    AnimaSprite(false, value1, type,false);
                }
            }
            foreach (int value2 in Enumerable.Range(0, PlayerDetection(listNormal)[1]))
            {
                if (value2 == 0)
                {
                    AnimaSprite(true, value2, type,true);
                }
                else
                {
                    AnimaSprite(true, value2, type,false);
                }
            }
            

        }

        private void ChangeOpacityLateral(List<List<Movement>> list, int hasta, byte opacity)
        {

            // Sets both lateral entries of groups 0 to hasta-1. A friend gets the given opacity
            // only when its sombraNcheck flag is set, otherwise 0. ControlAnimation passes 0,
            // which hides them all.
            foreach (int count in Enumerable.Range(0, hasta))
            {
                if (count == 0)
                {
                    list[count][2].Sprite.Opacity = opacity;
                    list[count][1].Sprite.Opacity = opacity;
                }
                else
                {
                    if (count == 1)
                    {
                        list[count][2].Sprite.Opacity = (byte)(sombra1check ? opacity : 0);
                        list[count][1].Sprite.Opacity = (byte)(sombra1check ? opacity : 0);
                    }
                    if (count == 2)
                    {
                        list[count][2].Sprite.Opacity = (byte)(sombra2check ? opacity : 0);
                        list[count][1].Sprite.Opacity = (byte)(sombra2check ? opacity : 0);
                    }
                    if (count == 3)
                    {
                        list[count][2].Sprite.Opacity = (byte)(sombra3check ? opacity : 0);
                        list[count][1].Sprite.Opacity = (byte)(sombra3check ? opacity : 0);
                    }
                    if (count == 4)
                    {
                        list[count][2].Sprite.Opacity = (byte)(sombra3check ? opacity : 0);
                        list[count][1].Sprite.Opacity = (byte)(sombra3check ? opacity : 0);
                    }
                }
            }

        }

        private void ChangeOpacityStatic(List<List<Movement>> list, int hasta, byte opacity)
        {
            


            // Uses the same flag gating as ChangeOpacityLateral, applied to the static entry [0].
            foreach (int count in Enumerable.Range(0, hasta))
            {
                if (count == 0)
                {
                    list[count][0].Sprite.Opacity = opacity;
                }
                else
                {
                    if (count == 1)
                    {
                        list[count][0].Sprite.Opacity = (byte)(sombra1check ? opacity : 0);
                    }
                    if (count == 2)
                    {
                        list[count][0].Sprite.Opacity = (byte)(sombra2check ? opacity : 0);
                    }
                    if (count == 3)
                    {
                        list[count][0].Sprite.Opacity = (byte)(sombra3check ? opacity : 0);
                    }
                    if (count == 4)
                    {
                        list[count][0].Sprite.Opacity = (byte)(sombra3check ? opacity : 0);
                    }
                   
                }
            }
        }

        private void SpritesDeclaration(String player, String player_derecha, String player_izquierda, String sombra_player, String player_derecha_sombra, String player_izquierda_sombra, String tipoPlayer)
        {
           
                // The main figure is added first so it is index 0 in both lists. Its entries
                // follow the static, izquierda, derecha order that AnimaSprite and the opacity
                // methods index by.
                listNormal.Add(new List<Movement>()
                {
                    new Movement(null, null, "Player/" + player + ".plist"),
                    new Movement(null, null,  "Player/" + player_izquierda + ".plist"),
                    new Movement(null, null,  "Player/" + player_derecha + ".plist")
                });

            if(tipoPlayer == "yellow_player")
            {
                // Range(1, 2) yields two values, so two friend_sup groups are added (indices 1 and
                // 2), then friend_inf at index 3.
                foreach (int value in Enumerable.Range(1, 2))
                {
                    DeclareSprites(listNormal, "friend_sup", "friend_sup_izq", "friend_sup_der");
                }
                DeclareSprites(listNormal, "friend_inf", "friend_inf_izq", "friend_inf_der");
            }


            listSombras.Add(new List<Movement>()
                {
                    new Movement(null, null,  "Player/" + sombra_player + ".plist"),
                    new Movement(null, null,  "Player/" + player_izquierda_sombra + ".plist"),
                    new Movement(null, null,  "Player/" + player_derecha_sombra+ ".plist")
                });


            if (tipoPlayer == "yellow_player")
            {
                // Range(1, 5) yields five values, so listSombras gets shadow groups 1 to 5, all
                // with the same friend_sombra paths.
                foreach (int value in Enumerable.Range(1, 5))
                {
                    DeclareSprites(listSombras, "friend_sombra", "friend_izquierda_sombra", "friend_derecha_sombra");
                }
            }
        }
        private void DeclareSprites(List<List<Movement>> list, String normal, String izq, String der)
        {
            // Friend paths sit under Player/YellowPlayer/, while the main figure's paths sit
            // directly under Player/.
            list.Add(new List<Movement>()
                {
                    new Movement(null, null, "Player/YellowPlayer/" + normal + ".plist"),
                    new Movement(null, null,  "Player/YellowPlayer/" + izq + ".plist"),
                    new Movement(null, null,  "Player/YellowPlayer/" + der + ".plist"),
                });
        }

        private void SpritesAssignation(CCLayer layer, String tipoPlayer)
        {
            // The main static sprite sits 360 to the right of the layer origin. Its shadow is at
            // 0.75 scale, 450 to the right and 90 up, at opacity 150.
            float size = 1;
            float size2 = 1;
            // Normal variables declaired
            this.listNormal[0][0].Sprite = AddSprite(listNormal[0][0].Sprite , listNormal[0][0].SpriteString, size2, size, layer.PositionX + 360, layer.PositionY, 255, CCPoint.AnchorMiddleBottom);
            // Sombra variables declaired
            this.listSombras[0][0].Sprite = AddSprite(listSombras[0][0].Sprite , listSombras[0][0].SpriteString, 0.75f, 0.75f, layer.PositionX + 450, layer.PositionY + 90, 150, CCPoint.AnchorMiddleBottom);

            if (tipoPlayer == "yellow_player")
            {
                // Range(1, 3) covers groups 1 to 3 of each list. AddAdditionalYellowSprites then
                // assigns new sprites to these same [n][0] entries through PlaceFriend, so the
                // sprites, positions and opacities set here are replaced.
                foreach (int value1 in Enumerable.Range(1, 3))
                {
                    // Normal variables declaired
                    listNormal[value1][0].Sprite = AddSprite(listNormal[value1][0].Sprite, listNormal[value1][0].SpriteString, 1, 1, layer.PositionX + 250, layer.PositionY + 20, 0, CCPoint.AnchorMiddleBottom);
                }

                foreach (int value2 in Enumerable.Range(1, 3))
                {
                    // Sombra variables declaired
                    listSombras[value2][0].Sprite = AddSprite(listSombras[value2][0].Sprite, listSombras[value2][0].SpriteString, 0.5f, 0.5f, layer.PositionX + 470, layer.PositionY + 90, 150, CCPoint.AnchorMiddleBottom);
                }
                AddAdditionalYellowSprites(layer);
            }
            // The lateral entries of group 0 are built for every player type, after the friends.
            AddLateralMovement(layer);
        }

        public void AddMovementSprites(CCLayer layer)
        { //Add sprites on the screen

            // Only group 0 is added here, because PlaceFriend already added the friend sprites in
            // the constructor. The lateral entries sit at z 2, above the static one at z 1.
            layer.AddChild(listSombras[0][0].Sprite, 1);
            layer.AddChild(listSombras[0][2].Sprite, 2);
            layer.AddChild(listSombras[0][1].Sprite, 2);

            layer.AddChild(listNormal[0][0].Sprite, 1);
            layer.AddChild(listNormal[0][2].Sprite, 2);
            layer.AddChild(listNormal[0][1].Sprite, 2);

            // The shadow's lateral poses start hidden and its static pose faint. The normal
            // sprites keep the opacity they were created with.
            listSombras[0][2].Sprite.Opacity = 0;
            listSombras[0][1].Sprite.Opacity = 0;
            listSombras[0][0].Sprite.Opacity = 100;
        }
        private void SetMovementSprites(float scaleX, float scaleY, float posX, float posY, Movement mov)
        {
            // Loads the sheet from the stored plist path and shows its first frame, so the sheet
            // needs at least one frame. Opacity is left to the caller.
            mov.SpriteSheet = new CCSpriteSheet(mov.SpriteString);
            mov.Sprite = new CCSprite();
            mov.Sprite.ScaleX = scaleX;
            mov.Sprite.ScaleY = scaleY;
            mov.Sprite.PositionX = posX;
            mov.Sprite.PositionY = posY;
            mov.Sprite.AnchorPoint = CCPoint.AnchorMiddleBottom;
            mov.Sprite.BlendFunc = CCBlendFunc.NonPremultiplied;
            mov.Sprite.SpriteFrame = mov.SpriteSheet.Frames[0];
        }

        private CCSprite AddSprite(CCSprite sprite, String location, float scaleX, float scaleY, float posX, float posY, byte opacity, CCPoint anchor)
        {
   
            // The sprite argument is replaced by a new sprite loaded from location, so callers
            // must store the returned sprite.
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

        private void AddAdditionalYellowSprites(CCLayer layer)
        { //specific animation for represents the sprites movement of the game.
            //friends up
            
            PlaceFriend(layer, 1, 0.5f, 0.5f, 280, 80, true);
            PlaceFriend(layer, 2, 0.5f, 0.5f, 500, 80, true);
            //friends down
            PlaceFriend(layer, 3, 0.7f, 0.7f, 260, 0, true);
            // Shadow group 4 is placed here while normal friends stop at group 3, matching
            // listNormal's 4 groups. Shadow group 5 gets no sprites.
            PlaceFriend(layer, 4, 0.7f, 0.7f, 560, 0, true);

            // Normal variables declaired
            PlaceFriend(layer, 1, 1, 1, 250, 20, false);
            PlaceFriend(layer, 2, 1, 1, 470, 20, false);
            // The friend_inf group is drawn larger (1.1) and 50 below the layer's Y.
            PlaceFriend(layer, 3, 1.1f, 1.1f, 360, -50, false);
        }

        private void PlaceFriend(CCLayer layer, int numberSprite, float scaleX, float scaleY, int posX, int posY, bool isSombra)
        { // this works for add all the extra sprites at a time that the user wants.

            List<List<Movement>> list;
            if (isSombra)
            {
                list = listSombras;
            }
            else
            {
                list = listNormal;
            }
            
            // All three poses of a friend are stacked at the same point and start hidden.
            // AnimaSprite and ChangeOpacityStatic reveal them later, gated by the sombraNcheck
            // flags.
            SetMovementSprites(scaleX, scaleY, layer.PositionX + posX, layer.PositionY + posY, list[numberSprite][2]);
            SetMovementSprites(scaleX, scaleY, layer.PositionX + posX, layer.PositionY + posY, list[numberSprite][1]);
            SetMovementSprites(scaleX, scaleY, layer.PositionX + posX, layer.PositionY + posY, list[numberSprite][0]);
            list[numberSprite][1].Sprite.Opacity = 0;
            list[numberSprite][2].Sprite.Opacity = 0;
            list[numberSprite][0].Sprite.Opacity = 0;


            // The sprites are added to the layer here, which is why AddMovementSprites adds only
            // group 0.
            layer.AddChild(list[numberSprite][2].Sprite, 2);
            layer.AddChild(list[numberSprite][1].Sprite, 2);
            layer.AddChild(list[numberSprite][0].Sprite, 2);
        }

        /// <summary>
        /// Builds the main figure's lateral entries from their sheets. The normal ones share the
        /// static sprite's spot, 360 right of the layer. The shadow ones sit at 80 + 360 = 440
        /// right and 90 up, 10 left of the static shadow at 450.
        /// </summary>
        private void AddLateralMovement(CCLayer layer)
        {
            // Normal variables declaired
            SetMovementSprites(1, 1, layer.PositionX + 360, layer.PositionY, listNormal[0][2]);
            SetMovementSprites(1, 1, layer.PositionX + 360, layer.PositionY, listNormal[0][1]);
            // Sombra variables declaired
            SetMovementSprites(0.75f, 0.75f, layer.PositionX + 80 + 360, layer.PositionY + 90, listSombras[0][2]);
            SetMovementSprites(0.75f, 0.75f, layer.PositionX + 80 + 360, layer.PositionY + 90, listSombras[0][1]);
        }
    }
}

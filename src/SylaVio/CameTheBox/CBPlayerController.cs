/*
 * Applies the game rules to the player: moves within the field onto free cells, kills with crash
 * sounds and revives while resurrections remain.
 */
using System;
using UnityEngine;

namespace SylaVio.CameTheBox
{
    public class CBPlayerController  {

        CBMap map;
        CBPlayer player;
        CBSoundManager soundManager;

        public CBPlayerController (CBPlayer player, CBMap map,CBSoundManager soundManager) {
            this.soundManager = soundManager;
            this.player = player;
            this.map = map;
        }

        public void Resurrect()
        {
            if (player.GetState() != CBPlayer.PlayerState.dead)
            {
                return;
            }

            if (!player.IsPossibleResurrect()) {
                return;
            }

            // One resurrection is spent before the state changes to alive, and only for a dead
            // player with resurrections left.
            player.SetRessurectValue(true);
            player.SetState(CBPlayer.PlayerState.alive);
        }

        public void Kill()
        {
            if (player.GetState() == CBPlayer.PlayerState.dead)
            {
                return;
            }
            player.SetState(CBPlayer.PlayerState.dead);
            // Both effects play together each time the player dies; calling Kill on a dead player
            // plays nothing.
            soundManager.PlaySoundFx(CBSoundManager.SoundAssetType.BrockenBottle);
            soundManager.PlaySoundFx(CBSoundManager.SoundAssetType.CarCrash);
        }

        public void ChangeDirection(CBDirection _direction)
        {
            if (_direction != CBDirection.undefined)
            {
                player.SetDirection(_direction);
            }

        }

        public Boolean Move(CBDirection _direction)
        {

            MapPosition position = player.GetPosition();
            CBDirection direction = player.GetDirection();
            if (_direction != CBDirection.undefined)
            {
                // The requested direction is applied even if the move below is blocked, so the
                // player can turn without moving; undefined keeps the current facing.
                direction = _direction;
                player.SetDirection(_direction);
            }

            switch (direction)
            {
                // There is no upper row limit here; the map check below refuses rows that do not
                // exist yet.
                case CBDirection.top:
                    position.y++;
                    break;

                case CBDirection.bottom:
                    position.y--;
                    if (position.y < 0)
                    {
                        return false;
                    }
                    break;

                case CBDirection.left:
                    position.x--;
                    if (position.x < 0)
                    {
                        return false;
                    }
                    break;

                case CBDirection.right:
                    position.x++;
                    // With fieldWidth at 9, columns run from 0 to 8, so a step right from column 8
                    // is refused.
                    if (position.x >= CBConstants.fieldWidth)
                    {
                        return false;
                    }
                    break;
            }

            // A cell is free only when its row is in the map and no object on that row has this
            // column.
            if (map.IsCellEmpty(position))
            {
                player.SetPosition(position);
                return true;
            }
                
            return false;
        }

        


    }
}

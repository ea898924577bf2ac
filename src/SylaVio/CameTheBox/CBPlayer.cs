/*
 * The player's map object, adding an alive or dead state and a limited number of resurrections. A
 * dead player ignores position changes. State changes are published through the UniRx
 * ReactiveProperty and passed to the optional PlayerStateListener.
 */
using System;
using UnityEngine;
using UniRx;

namespace SylaVio.CameTheBox
{

    public class CBPlayer : CBMovableMapObject {

        /// <summary>
        /// Total resurrections allowed; availableResurrectTimes counts down from the same value as
        /// they are used.
        /// </summary>
        private int possibleResurrectTimes = 3;
        private int availableResurrectTimes = 3;
        public ReactiveProperty<PlayerState> stateProperty;
        PlayerStateListener listener;

        public CBPlayer(MapPosition position, float duration, object listener) : base(position, duration, listener)
        {
            this.stateProperty = new ReactiveProperty<PlayerState>(PlayerState.alive);
            PlayerStateListener stateListener = listener as PlayerStateListener;
            if (stateListener != null)
            {
                this.listener = stateListener;
            }

        }

        public int GetPossibleResurrectTimes() {
            return possibleResurrectTimes;
        }

        public int GetAvailableResurrectTimes() {
            // The 1-based number of the next resurrection: 3 - 3 + 1 = 1 before any are used, and
            // 3 - 2 + 1 = 2 after one.
            return possibleResurrectTimes - availableResurrectTimes + 1;
        }

        public Boolean IsPossibleResurrect ()  {
            return availableResurrectTimes > 0;
        }

        public void SetRessurectValue (Boolean value) {
            // Each call uses up one resurrection; IsPossibleResurrect becomes false after the
            // third.
            availableResurrectTimes--;
        }

        public PlayerState GetState ()
        {
            return stateProperty.Value;
        }

        public override void  SetPosition(MapPosition position)
        {
            if (GetState() == PlayerState.alive)
            {
                base.SetPosition(position);
            }
        }

        public void SetState(PlayerState state) {
            if (stateProperty.Value == state)
            {
                return;
            }
            stateProperty.Value = state;
            if (listener != null) {
                listener.OnStateChanged(state);
            }
        }

        public enum PlayerState {
            alive,
            dead
        }
    }
}

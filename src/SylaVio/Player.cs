/*
 * Holds the player's current pose, starting at TopRight, and answers which side of the screen that
 * pose is on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaVio
{
    public class Player : ScriptableObject
    {
        private PlayerPose pose = PlayerPose.TopRight;

        #region MonoBehaviour implementation

        private void Start() {
            pose = PlayerPose.TopRight;
        }

        #endregion


        #region Pose

        public void SetPose(PlayerPose pose)
        {
            if(this.pose == pose) {
                return;
            }

            this.pose = pose;
        }

        public PlayerPose GetPose()
        {
            return this.pose;
        }

        /// <summary>
        /// Right and left each cover two poses, top and bottom, so these checks ignore height.
        /// </summary>
        public bool isRightPosition()
        {
            return pose == PlayerPose.TopRight || pose == PlayerPose.BottomRight;
        }

        public bool isLeftPosition()
        {
            return pose == PlayerPose.TopLeft || pose == PlayerPose.BottomLeft;
        }

        #endregion
    }
}

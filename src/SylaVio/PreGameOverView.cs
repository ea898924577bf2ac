/*
 * Shows how many resurrections are available out of the possible total, read from a resurrect
 * delegate on a linked object, and refreshes the text on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaVio
{
    public class PreGameOverView : MonoBehaviour
    {
        public GameObject ressurectDelegateGO;
        public Text timesLabel;

        private SylaVio.CameTheBox.CBRessurectDelegate ressurectDelegate;

        private void Start()
        {
            if (this.ressurectDelegateGO == null) {
                throw new UnityException("Ressurect delegate object is null");       
            }

            this.ressurectDelegate = this.ressurectDelegateGO.GetComponent(typeof(SylaVio.CameTheBox.CBRessurectDelegate)) as SylaVio.CameTheBox.CBRessurectDelegate;
            if (this.ressurectDelegate == null) {
                throw new UnityException("Ressurect delegate is invalid");
            }

            this.DisplayText();
        }

        void OnEnable()
        {
            // On the first enable, OnEnable runs before Start while the delegate is still unset,
            // so DisplayText returns early and Start fills the label.
            this.DisplayText();
        }

        void DisplayText()
        {
            if (this.ressurectDelegate == null) {
                return;
            }

            int availableResurrect = this.ressurectDelegate.GetAvailableResurrectTimes();
            int possibleResurrect = this.ressurectDelegate.GetPossibleResurrectTimes();

            // For example, 1 available out of 3 possible renders as "1 из 3".
            this.timesLabel.text = string.Format("{0} из {1}", availableResurrect, possibleResurrect);
        }
    }
}

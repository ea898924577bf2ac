/*
 * Tags a GameObject with the GameMenuItemType whose selection shows it.
 */
using UnityEngine;

public class MenuDialogItem : MonoBehaviour {

    public GameMenuItemType itemType;

}

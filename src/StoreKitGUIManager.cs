/*
 * Empty GUI component that adds nothing to Prime31.MonoBehaviourGUI.
 */
using UnityEngine;
using Prime31;


public class StoreKitGUIManager : Prime31.MonoBehaviourGUI
{
}

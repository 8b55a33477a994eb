/*
 * Enumerates three purchase categories, implicitly numbered 0 to 2.
 */
using UnityEngine;

public enum BuyType{
    E_SHOP,
    E_BOOSTER,
    E_REBIRTH

}

/*
 * Two shop kinds. Buck is set to 1, so Gold is 2 and no member has value 0.
 */
using UnityEngine;

public enum ShopType
{
    Buck = 1,
    Gold,
}

/*
 * Names sound clips with implicit values in declaration order, so BGM is 0 and VIP is 25.
 */
using UnityEngine;

public enum CLIP_NAME
{
    BGM,
    ADD,
    BUBBLE,
    CASH_0,
    CASH_1,
    CASH_2,
    CASH_3,
    CASH_4,
    CASH_5,
    COIN_0,
    COIN_1,
    COIN_2,
    COIN_3,
    COIN_4,
    COIN_5,
    CUSTOMER,
    GOLD,
    INSTALL_COMPLETE,
    LEVELUP,
    MARKETING,
    POPUP,
    SECTION_UPGRADE,
    STAR,
    TAP,
    TOUCH,
    VIP
}

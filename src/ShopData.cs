/*
 * Holds a number, an id and a shop quantity as plain ints.
 */
using UnityEngine;

public struct ShopData
{
    public int no;
    public int id;
    public int shop_quantity;
}

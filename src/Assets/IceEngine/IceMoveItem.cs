using UnityEngine;

// One row of an IceItemContainer in a linked list: First is the list's head, Next the following row.
public class IceMoveItem
{
    public IceMoveItem First;
    public IceMoveItem Next;
    public Transform Trans;
}

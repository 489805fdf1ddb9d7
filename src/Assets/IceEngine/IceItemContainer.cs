/*
 * Positions the children of a list layer, such as the rank rows, and rebuilds a singly linked list
 * of IceMoveItem wrappers over them on each Reposition call.
 */
using System.Collections.Generic;
using UnityEngine;

// Lays its children out in a column, one ItemSize apart, and links them as IceMoveItems.
public class IceItemContainer : MonoBehaviour, IItemLayer
{
    public Vector2 itemSize = new Vector2(400, 60);

    readonly List<Transform> activeItems = new List<Transform>();
    IceMoveItem head;

    Transform ITransform.transform { get { return transform; } }
    public List<Transform> ActiveItems { get { return activeItems; } }
    public Vector2 ItemSize { get { return itemSize; } set { itemSize = value; } }
    public IceMoveItem MoveItem { get { return head; } }

    public void Reposition()
    {
        Transform trans = transform;
        activeItems.Clear();
        head = null;
        IceMoveItem last = null;
        for (int i = 0; i < trans.childCount; i++)
        {
            Transform child = trans.GetChild(i);
            // Row i goes i row heights down: with a height of 60, Item3 sits at y = -180; inactive
            // children keep their slot and their list item too.
            child.localPosition = new Vector3(0, -i * itemSize.y, 0);
            if (child.gameObject.active) activeItems.Add(child);
            var item = new IceMoveItem { Trans = child };
            if (last == null) head = item;
            else last.Next = item;
            item.First = head;
            last = item;
        }
    }
}

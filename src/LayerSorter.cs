/*
 * Keeps open widgets in a stack and draws each newly pushed one above the rest, based on its place
 * in the stack.
 */
using System.Collections.Generic;
using UnityEngine;

public static class LayerSorter
{
    static List<GameObject> _stack = new List<GameObject>();

    public static void Push(Component widget)
    {
        // Destroyed widgets compare equal to null in Unity, so they are dropped before the count
        // is taken.
        _stack.RemoveAll(open => open == null);
        _stack.Add(widget.gameObject);
        // With two widgets already open, the third gets 100 + 3 * 10 = 130.
        widget.GetComponent<Canvas>().sortingOrder = 100 + _stack.Count * 10;
    }

    public static void Pop(Component widget)
    {
        Pop(widget.gameObject);
    }

    public static void Pop(GameObject widget)
    {
        _stack.Remove(widget);
    }
}

/*
 * Checks its canvas's sorting layer and order every frame and raises OnSortChanged with both only
 * when either differs from the last values seen.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Canvas))]
public class SortingOrderUpdator : MonoBehaviour
{
    public event Action<string, int> OnSortChanged;

    Canvas _canvas;
    string _layer;
    int _order;

    void Awake()
    {
        _canvas = GetComponent<Canvas>();
    }

    void Update()
    {
        // _layer starts null, so the first Update reports the starting sorting whenever the layer
        // name is not null.
        if (_canvas.sortingLayerName == _layer && _canvas.sortingOrder == _order) { return; }
        _layer = _canvas.sortingLayerName;
        _order = _canvas.sortingOrder;
        if (OnSortChanged != null) { OnSortChanged(_layer, _order); }
    }
}

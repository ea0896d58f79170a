/*
 * Runs a slot spin: Spin marks it running and enables the stop button state, then a coroutine
 * waits up to 2 seconds or until Stop, writes the given reels into the cells, hides the stop
 * button and calls onStopped.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DataPersistence;

public class Slots : MonoBehaviour
{
    public Text[] cells;
    public int rows = 3;

    public bool Spinning { get; private set; }

    bool _stopping;

    public void Spin(JsonData reels, Action onStopped)
    {
        Spinning = true;
        // Cleared here so that a Stop from an earlier spin does not cut this one short.
        _stopping = false;
        LocalData.canStop = StopButtonState.Enabled;
        StartCoroutine(Run(reels, onStopped));
    }

    public void Stop()
    {
        _stopping = true;
    }

    IEnumerator Run(JsonData reels, Action onStopped)
    {
        float time = 0;
        while (time < 2 && !_stopping)
        {
            time += Time.deltaTime;
            yield return null;
        }
        for (int i = 0; i < cells.Length; i++)
        {
            // Cells run reel by reel: with rows = 3, cell 4 shows reels[1][1] and cell 7 shows
            // reels[2][1].
            cells[i].text = reels[i / rows][i % rows].ToString();
        }
        Spinning = false;
        LocalData.canStop = StopButtonState.Hidden;
        onStopped();
    }

    public void RenderLineWin(JsonData positions)
    {
        for (int i = 0; i < positions.Count; i++)
        {
            // Each position is a [reel, row] pair mapped back to a cell, so [2, 0] with rows = 3
            // marks cell 6.
            Text cell = cells[(int)positions[i][0] * rows + (int)positions[i][1]];
            cell.text = "*" + cell.text + "*";
        }
    }
}

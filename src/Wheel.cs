/*
 * Lays the choices out evenly around a board by cloning a template, then spins the board so a
 * chosen index lands at a target angle. Rotate tracks where item 0 ends up, so the next spin
 * starts from that angle. Subclasses can change how each item is drawn through RenderItem.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Wheel : MonoBehaviour
{
    public GameObject sample;
    public List<Int64> choices;
    public Transform board;
    public float indexNTargetDegree = 90;
    /// <summary>
    /// The current angle of item 0; each Rotate updates it.
    /// </summary>
    float index0Degree = 90;
    // Use this for initialization
    protected virtual void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        board.rotation = new Quaternion(0, 0, 0, 0);
        for (int i = 0; i < choices.Count; i++)
        {
            GameObject clone = Instantiate(sample, sample.transform.position, Quaternion.identity);
            clone.transform.SetParent(board);
            clone.transform.localScale = new Vector3(1f, 1f, 1f);
            // Items are spaced evenly, e.g. 8 choices put item i at 45·i degrees.
            clone.transform.Rotate(0f, 0f, 360f * i / choices.Count);
            RenderItem(i, clone);
        }
        // The template is hidden once its clones exist, so it does not show as an extra item.
        sample.SetActive(false);
    }

    public Tween Rotate(int indexN)
    {
        // With 8 choices, index0Degree 90, target 90 and indexN 2, this is 90 + 90 = 180. The spin
        // is then 90 + 1800 − 180 = 1710 degrees relative, and index0Degree becomes 0.
        float index0TargetAngle = index0Degree + 360f * indexN / choices.Count;
        float rotateAngle = indexNTargetDegree + 360 * 5 - index0TargetAngle;
        index0Degree = indexNTargetDegree - (360f * indexN / choices.Count);
        return board.DORotate(new Vector3(0, 0, rotateAngle), 6, RotateMode.Fast)
            .SetEase(Ease.InOutExpo)
            .SetRelative();
    }

    protected virtual void RenderItem(int index, GameObject clone)
    {
        // Each clone needs a Text component; the choice is shown as its number.
        Text text = clone.GetComponent<Text>();
        text.text = choices[index].ToString();
    }
}

/*
 * Holds one tiling item's chosen glue with its amount, box count and cost, and lets the box count
 * be stepped by hand.
 */
using System;
using UnityEngine;

[Serializable]
public class BudgetGlue
{
    public Glue glue = new Glue();
    public float countGlue;
    public int countBoxes;
    public float cost;

    public void DecreaseCount()
    {
        countBoxes -= 1;
        if (countBoxes < 0)
            countBoxes = 0;
        cost = glue.price * countBoxes;
    }

    public void IncreaseCount()
    {
        countBoxes += 1;
        cost = glue.price * countBoxes;
    }
}

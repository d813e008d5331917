/*
 * Describes one glue product: whether it suits ceramic or granite tiles and the largest tile for
 * each, per-area use, box weight, box price and picture.
 */
using System;
using UnityEngine;

[Serializable]
public class Glue
{
    public string article = string.Empty;
    public bool allowGranite = false;
    public bool allowCeramic = false;
    public float expense;
    public float weight;
    public float price;
    public Vector2 maxSizeGranite = Vector2.zero;
    public Vector2 maxSizeCeramic = Vector2.zero;

    public Texture2D image;
    public string imageUri = string.Empty;
}

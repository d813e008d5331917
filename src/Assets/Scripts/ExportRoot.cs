/*
 * Holds Unity scene references (column and row roots, text meshes, cameras, budget backgrounds and
 * labels, and display planes) with no logic of its own. Unity serializes every public field, so
 * values come from the inspector or from other scripts, and any field left unassigned stays null.
 */
using UnityEngine;

/// <summary>
/// Renaming a field drops its saved assignment in existing scenes and prefabs, so a renamed field
/// must be reassigned.
/// </summary>
public class ExportRoot : MonoBehaviour {
    /// <summary>
    /// Column roots, paired by name only with the column label transforms below.
    /// </summary>
    public Transform indexRoot;
    public Transform nameRoot;
    public Transform collectionIndexRoot;
    public Transform unitsRoot;
    public Transform countWithoutReserveRoot;
    public Transform countReserveRoot;
    public Transform countWithReserveRoot;
    public Transform priceRoot;
    public Transform costRoot;
    public Transform costWithDiscountRoot;
    public Transform rowsRoot;

    /// <summary>
    /// Nothing here links a text mesh to its camera or plane; the pairing rests only on matching
    /// names.
    /// </summary>
    public TextMesh pageIndex_textMesh;
    public TextMesh collectionName_textMesh;
    public TextMesh itemName_textMesh;
    public TextMesh tableSizes_textMesh;
    public TextMesh advertisement_textMesh;
    public TextMesh remark_textMesh;
    public TextMesh remarkExtra_textMesh;
    public TextMesh totalCost_textMesh;
    public TextMesh totalCostWithDiscount_textMesh;

    public Camera camera_remark;
    public Camera camera_remarkExtra;
    public Camera camera_budget;
    public Camera camera_logo;
    public Camera camera_pageIndex;
    public Camera camera_collectionName;
    public Camera camera_itemName;
    public Camera camera_tableSizes;
    public Camera camera_advertisement;

    public Transform budget_back_total;
    public Transform budget_back_also;
    public Transform budget_root;
    public Transform budget_back_top;
    /// <summary>
    /// These two are plain Transform fields like the rest; this class never instantiates them.
    /// </summary>
    public Transform budget_back_middle_dark_prefab;
    public Transform budget_back_middle_light_prefab;
    public Transform budgetLabel_total;
    public Transform budgetLabel_also;
    public Transform budgetLabel_indexColumn;
    public Transform budgetLabel_nameColumn;
    public Transform budgetLabel_collectionIndexColumn;
    public Transform budgetLabel_unitsColumn;
    public Transform budgetLabel_priceColumn;
    public Transform budgetLabel_countWithoutReserveColumn;
    public Transform budgetLabel_countReserveColumn;
    public Transform budgetLabel_countWithReserveColumn;
    public Transform budgetLabel_costColumn;
    public Transform budgetLabel_costWithDiscountColumn;

    public Transform logo_plane;
    public Transform logo_backplane;
    public Transform advertisement_plane;
    public Transform remark_plane;
    public Transform remarkExtra_plane;
    public Transform tableSizes_plane;
    public Transform pageIndex_plane;
    public Transform collectionName_plane;
    public Transform itemName_plane;
}

/*
 * Loads the glue catalogue, then picks and prices a glue for each tiling item in the budget. The
 * start coroutine sends the list request and then downloads pictures for the listed glues.
 * GetGluesForTic classes an item as ceramic or granite and keeps the glues that allow that kind
 * and size. Selecting a glue sets the item's GlueSelected flag, which both the calculation and the
 * budget listing require.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HtmlAgilityPack;

public class GlueManager : MonoBehaviour
{
    public Links links;
    public GlueBasis CurrentGlueBasis;
    public List<Glue> Glues = new List<Glue>();

    public IEnumerator ProcessStart_Coroutine()
    {
        yield return StartCoroutine(GetGluesFromServer());
    }

    IEnumerator GetGluesFromServer()
    {
        Debug.Log("GetGluesFromServer");
        WWWForm form = new WWWForm();
        form.AddField("reason", "getListOfGlues");

        // The image loop below starts only after the request coroutine has finished, and walks
        // Glues as it stands then.
        yield return StartCoroutine(links.requester.SendRequest(form, "getListOfGlues"));

        foreach (Glue glue in Glues)
            if (glue.article.StartsWith("Тест "))
                continue;
            else
                if (!string.IsNullOrEmpty(glue.imageUri))
                {
                    WWW wwwImage = new WWW(glue.imageUri);
                    yield return wwwImage;

                    if (string.IsNullOrEmpty(wwwImage.error))
                    {
                        // The texture starts at zero size because LoadImageIntoTexture resizes it
                        // to the downloaded image; a failed download is only logged and leaves the
                        // image field unchanged.
                        glue.image = new Texture2D(0, 0, TextureFormat.RGB24, false);
                        wwwImage.LoadImageIntoTexture(glue.image);
                    }
                    else
                        Debug.Log(wwwImage.error);
                }
    }


    public List<Glue> GetGluesForTic(UsedTic usedTic)
    {
        TileInCollection tic = usedTic.tic;
        List<Glue> glues = new List<Glue>();

        //определение типа плитки для клея
        TicTypeForGlue ticTypeForGlue = TicTypeForGlue.Ceramic;
        // Floor items count as granite, decor and border items are decided below by their tiles,
        // and every other type stays ceramic.
        if (tic.ticType == TicType.Floor)
            ticTypeForGlue = TicTypeForGlue.Granite;
        if (tic.ticType == TicType.Decor || tic.ticType == TicType.Border)
        {
            int countCeramic = 0;
            int countGranite = 0;

        
            foreach (Tile tile in usedTic.tiles)
            {
                TicTypeForGlue t = tile.tileWall.GetTicTypeForGlue();

                if (t == TicTypeForGlue.Ceramic)
                    countCeramic += 1;
                else
                    if (t == TicTypeForGlue.Granite)
                        countGranite += 1;
            }

            // Ties go to granite: 3 ceramic and 3 granite tiles, or no tiles at all, give granite.
            if (countCeramic > countGranite)
                ticTypeForGlue = TicTypeForGlue.Ceramic;
            else
                ticTypeForGlue = TicTypeForGlue.Granite;
        }

        foreach (Glue glue in Glues)
        {
            if (ticTypeForGlue == TicTypeForGlue.Ceramic && !glue.allowCeramic)
                continue;
            if (ticTypeForGlue == TicTypeForGlue.Granite && !glue.allowGranite)
                continue;
            // A glue is kept only if the tile size exceeds its limit on neither axis; equal sizes
            // pass, so a 60x60 tile fits a 60x60 limit but a 60x61 tile does not.
            if (ticTypeForGlue == TicTypeForGlue.Ceramic && tic.ticSize.x > glue.maxSizeCeramic.x)
                continue;
            if (ticTypeForGlue == TicTypeForGlue.Ceramic && tic.ticSize.y > glue.maxSizeCeramic.y)
                continue;
            if (ticTypeForGlue == TicTypeForGlue.Granite && tic.ticSize.x > glue.maxSizeGranite.x)
                continue;
            if (ticTypeForGlue == TicTypeForGlue.Granite &&  tic.ticSize.y > glue.maxSizeGranite.y)
                continue;

            glues.Add(glue);
        }

        return glues;
    }

    public void SelectGlueForBudgetTic(UsedTic budgetTic, Glue glue)
    {
        budgetTic.tic.BudgetGlue.glue = glue;
        budgetTic.tic.GlueSelected = true;
        // The flag must be set first, because CalculateGlueForBudgetTic returns early for items
        // without a selected glue.
        CalculateGlueForBudgetTic(budgetTic);
    }

    public void CalculateGlueForAllBudgetTics()
    {
        foreach (UsedTic budgetTic in links.budgeter.budgetTics)
            CalculateGlueForBudgetTic(budgetTic);
    }

    public void CalculateGlueForBudgetTic(UsedTic budgetTic)
    {
        if (!budgetTic.tic.GlueSelected)
            return;

        // Example: area with reserve 10.5 and expense 4 give 42 glue; box weight 25 gives 1.68,
        // rounded up to 2 boxes; price 300 then gives cost 600.
        budgetTic.tic.BudgetGlue.countGlue = budgetTic.areaTiles_withReserve * budgetTic.tic.BudgetGlue.glue.expense;
        budgetTic.tic.BudgetGlue.countBoxes = Mathf.CeilToInt(budgetTic.tic.BudgetGlue.countGlue / budgetTic.tic.BudgetGlue.glue.weight);
        budgetTic.tic.BudgetGlue.cost = budgetTic.tic.BudgetGlue.glue.price * budgetTic.tic.BudgetGlue.countBoxes;
    }

    public List<BudgetGlue> GetAllBudgetGlues()
    {
        List<BudgetGlue> glues = new List<BudgetGlue>();

        foreach (UsedTic budgetTic in links.budgeter.budgetTics)
        {
            if (!budgetTic.tic.GlueSelected)
                continue;

            // The list holds the items' own BudgetGlue objects, so changing counts through it, for
            // example with IncreaseCount, changes the item's budget too.
            glues.Add(budgetTic.tic.BudgetGlue);
        }

        return glues;
    }
}

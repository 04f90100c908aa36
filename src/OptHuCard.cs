/*
 * Stores four-int rows in a list and filters them by their first element. Rows whose first element
 * is -1 form one group: ClearMoPai drops every other row and keeps those, while ClearDaPai drops
 * the -1 rows. GetList returns new arrays holding elements 1–3 of each row whose first element
 * matches the argument, -1 by default.
 */
using System.Collections.Generic;

///二维数组仿照
public class OptHuCard
{
    public List<int[]> Items;
    
    //胡牌之后的选项缓存

    public OptHuCard()
    {
        Items = new List<int[]>();
    }

    public void Clear()
    {
        Items.Clear();
    }

    public void ClearMoPai()
    {
        ClearPai(1);
    }

    public void ClearDaPai()
    {
        ClearPai(-1);
    }

    void ClearPai(int val)
    {
        // Rows are collected first and removed afterwards, since removing while indexing forward
        // would skip the row after each removal.
        List<int[]> delItems = new List<int[]>();
        for (int i = 0; i < Items.Count; i++)
        {
            int[] item = Items[i];
            if (val == 1)
            {
                if (item[0] != -1)
                {
                    delItems.Add(item);
                }
                continue;
            }
            if (item[0] == -1)
            {
                delItems.Add(item);
            }
        }
        foreach (int[] item in delItems)
        {
            Items.Remove(item);
        }
    }

    public void Add(int[] item)
    {
        Items.Add(item);
    }


    public List<int[]> GetList(int nCard = -1)
    {

        List<int[]> ls = new List<int[]>();
        for (int i = 0; i < Items.Count; i++)
        {
            if (Items[i][0] == nCard)
            {
                // Each matching row needs at least four elements or this line throws.
                ls.Add(new int[] { Items[i][1], Items[i][2], Items[i][3] });
            }
        }
        return ls;
    }



    public int Count
    {
        get
        {
            return Items.Count;
        }
    }

}

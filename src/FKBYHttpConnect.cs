/*
 * The fishing game's own reply parsers. BagDataResult reads a bag reply (body: an array of items
 * {id, name, amount, type, kind, desc, price (what one sells back for), comb_id and comb_need (what
 * it combines into and how many that takes)}) and puts each item into BagData.
 */
using System.Collections.Generic;
using UnityEngine;

public class FKBYHttpConnect : HttpConnect
{
    /// <summary>Success gives the list of items, already put into BagData.</summary>
    public HttpResult BagDataResult(WWW www)
    {
        JSONObject body;
        HttpResult result = Parse(www, out body);
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            List<Msg.Item> items = new List<Msg.Item>();
            if (body.list != null)
            {
                foreach (JSONObject itemObj in body.list)
                {
                    if (itemObj.type != JSONObject.Type.OBJECT)
                    {
                        continue;
                    }
                    Msg.Item item = new Msg.Item(itemObj.ToDictionary());
                    item.Price = Number(itemObj["price"]);
                    item.CombId = Number(itemObj["comb_id"]);
                    item.CombNeedStone = Number(itemObj["comb_need"]);
                    BagData.InitItem(item);
                    items.Add(item);
                }
            }
            result.resultObject = items;
        }
        return result;
    }

    /// <summary>A whole number of the reply (0 when absent).</summary>
    private static int Number(JSONObject value)
    {
        return value != null && value.type == JSONObject.Type.NUMBER ? (int)value.n : 0;
    }
}

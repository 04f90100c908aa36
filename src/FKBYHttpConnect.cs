/*
 * The fishing game's own reply parsers. BagDataResult reads a bag reply (body: an array of items
 * {id, name, amount, type, kind, desc}) and puts each item into BagData.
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
                    BagData.InitItem(item);
                    items.Add(item);
                }
            }
            result.resultObject = items;
        }
        return result;
    }
}

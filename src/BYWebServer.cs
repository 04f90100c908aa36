/*
 * Builds fixed JSON objects locally: a user profile and, for a given room type, a list of room
 * entries. Both methods are static and share no state. Each call builds a fresh object, so a
 * caller can change its result without affecting later calls.
 */
using UnityEngine;
using System.Collections.Generic;
using Altelix.Debuger;

public class BYWebServer : MonoBehaviour {
	/// <summary>
	/// Each call returns a new object with the same field values. Numeric fields are added as
	/// numbers and the rest as strings.
	/// </summary>
	public static JSONObject getUserInfo()
    {
		JSONObject userInfo = new JSONObject();
        userInfo.AddField("username", "demo_user");
		userInfo.AddField("gfname", "");
		userInfo.AddField("gold_money", 0);
		userInfo.AddField("mserver", "203.0.113.10:1940");
		userInfo.AddField("level", 5);
		userInfo.AddField("bag_money", 3970946);
		userInfo.AddField("dollar_money", 9000);
		userInfo.AddField("weak", 0);
		userInfo.AddField("happycard", 0);
		userInfo.AddField("agent", -1);
		userInfo.AddField("next_exp", 32000);
		userInfo.AddField("bank_money", 1205000);
		userInfo.AddField("avatar_no", 1);
		userInfo.AddField("wfname", "");
		userInfo.AddField("mport", 1945);
		userInfo.AddField("exp", 30641);
		userInfo.AddField("vip_level", 0);
		userInfo.AddField("avatar_img", "");
		userInfo.AddField("password", "<password-hash>");
		userInfo.AddField("nickname", "demo_player");
		userInfo.AddField("id", 227535);

		return userInfo;
	}

	public static JSONObject getRoomInfo(int roomType) 
	{
		// Name table keyed by room types 13 to 19, rebuilt on every call. The
		// dicRoomName[roomType] lookup inside the loop throws KeyNotFoundException for any other
		// roomType.
		Dictionary<int, string> dicRoomName = new Dictionary<int, string>();
		dicRoomName.Add (13, "练习场");
		dicRoomName.Add (14, "比赛场");
		dicRoomName.Add (15, "火焰风暴");
		dicRoomName.Add (16, "幻象法球");
		dicRoomName.Add (17, "幽冥剧毒");
		dicRoomName.Add (18, "苍穹轰击");
		dicRoomName.Add (19, "闪电之链");

		// Parallel arrays indexed by level. Entry 0 is the practice tier with unit 0, and entries
		// 1 to 6 run from 100000 down to 1.
		string[] szTitleLevel = new string[] { "练习场", "1:10万场", "1:10000", "1:1000", "1:100", "1:10", "1:1" };
		int[] nUnitMoney = new int[] { 0, 100000, 10000, 1000, 100, 10, 1 };
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		// Type 13 runs the loop from 0 to 1, giving only the practice entry. Every other type runs
		// levels 1 to 6, giving six entries and skipping the practice tier. For example, roomType
		// 15 gives unit_money 100000, 10000, 1000, 100, 10 and 1.
		int nEndLevel = roomType == 13 ? 1 : szTitleLevel.Length;
		for (int nLevel = roomType == 13 ? 0 : 1; nLevel < nEndLevel; nLevel ++) 
		{
			JSONObject roomInfo = new JSONObject ();
			roomInfo.AddField ("max_money", 100000);
			roomInfo.AddField ("room_level", 0);
			roomInfo.AddField ("match_id", "");
			roomInfo.AddField ("codever", 1);
			roomInfo.AddField ("create_time", "2016/02/18 19:53:09");
			roomInfo.AddField ("entry_fee", 0);
			roomInfo.AddField ("port", 9012);
			roomInfo.AddField ("online_num", 45);
			roomInfo.AddField ("title", szTitleLevel [nLevel]);
			roomInfo.AddField ("min_money", 10000);
			roomInfo.AddField ("version", 30070);
			// room_id repeats the level's unit money, so the ids within one result are distinct.
			roomInfo.AddField ("room_id", nUnitMoney [nLevel]);
			roomInfo.AddField ("end_time", "2016/02/18 19:53:09");
			roomInfo.AddField ("room_name", dicRoomName[roomType]);
			roomInfo.AddField ("is_active", 1);
			roomInfo.AddField ("unit_money", nUnitMoney [nLevel]);
			roomInfo.AddField ("host", "203.0.113.20");
			roomInfo.AddField ("dbname", "203.0.113.20");
			roomInfo.AddField ("top_money", 1000000000);
			roomInfo.AddField ("remark", "");
			roomInfo.AddField ("close_reason", "");
			roomInfo.AddField ("game_type", 1067);
			roomInfo.AddField ("tag", "0#普通场");
			roomInfo.AddField ("init_money", 0);
			roomInfo.AddField ("max_online", 200);
			// Only title, room_id, unit_money, room_name and room_type differ between entries;
			// every other field is identical.
			roomInfo.AddField ("room_type", roomType);
			roomInfo.AddField ("cmp", 318);

			obj.Add (roomInfo);
		}
		return obj;
	}
}

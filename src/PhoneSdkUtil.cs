using UnityEngine;

public class PhoneSdkUtil{

	static string mToolClass = "com.lx.aphone.APhoneTool";

	public static void addFriendFromSms(string pContent){

		#if UNITY_ANDROID || UNITY_IOS
		try{
		}catch(System.Exception e){
			Debug.Log("addFriendFromSms err:" + e.Message);
		}
		#endif
	}
}

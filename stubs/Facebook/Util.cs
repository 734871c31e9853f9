// Stand-in for the Facebook sample helper class Util: reads of "/me" and "/me/friends" answers and the
// Graph address of a user's picture.
using System.Collections.Generic;
using System.Linq;
using Facebook.MiniJSON;

public static class Util
{
	public static Dictionary<string, string> DeserializeJSONMe(string response)
	{
		var me = Json.Deserialize(response) as Dictionary<string, object> ?? new Dictionary<string, object>();
		return me.ToDictionary(p => p.Key, p => "" + p.Value);
	}

	public static List<object> DeserializeJSONMyFriends(string response)
	{
		var answer = Json.Deserialize(response) as Dictionary<string, object>;
		return answer != null && answer.TryGetValue("data", out object data) && data is List<object> friends ? friends : new List<object>();
	}

	// The game asks for a width and a height, no type.
	public static string GetPictureURL(string facebookID, int? width, int? height, string type) =>
		"/" + facebookID + "/picture?width=" + width + "&height=" + height;
}

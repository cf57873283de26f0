using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The friend requests other players sent to the player. Each request is a player record in
/// FriendManager's layout; accepting one goes through FriendManager.REQ_AddFriend.
/// </summary>
public class OtherFriendManager : MonoBehaviour
{
	public List<FriendData> m_OtherFriendList = new List<FriendData>();

	IEnumerator Send(string select)
	{
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("select", select);
		postData.Add("UserID", Main.st_UserData.m_UserInfo.m_UserID);
		return Main.st_PHPServerLayer.Send(this, postData);
	}

	/// <summary>
	/// Fetches the friend requests; the request window redraws when they arrive.
	/// </summary>
	public IEnumerator GetOtherFriendServerInfo()
	{
		yield return StartCoroutine(Send("getotherfriendlist"));
	}

	/// <summary>
	/// "1": one player record per request.
	/// </summary>
	public string RES_getotherfriendlist(string code, string value)
	{
		switch (code)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
			{
				string[] records = value.Split('&');
				m_OtherFriendList.Clear();
				for (int i = 0; i < records.Length - 1; i++)
				{
					m_OtherFriendList.Add(Main.st_FriendManager.ParseFriendData(records[i].Split('`'), 0));
				}

				if (Main.st_OtherFriendListWindow.m_isVisible)
					Main.st_OtherFriendListWindow.UpdateWindow();
			}
			break;
		}
		return code;
	}

	/// <summary>
	/// Declines every friend request.
	/// </summary>
	public IEnumerator REQ_removeallfriendrequest()
	{
		yield return StartCoroutine(Send("removeallfriendrequest"));
	}

	/// <summary>
	/// "1": no data; the requests are gone.
	/// </summary>
	public string RES_removeallfriendrequest(string code, string value)
	{
		switch (code)
		{
		case "0":
			Main.st_MessageBoxManager.Add_Message(GameMessageType.NorMessage, string.Empty);
			break;
		case "1":
			m_OtherFriendList.Clear();
			if (Main.st_OtherFriendListWindow.m_isVisible)
				Main.st_OtherFriendListWindow.UpdateWindow();
			break;
		}
		return code;
	}
}

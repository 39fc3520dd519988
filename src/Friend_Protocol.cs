/*
 * Applies friend-related responses to the shared NetData singleton. The list models clear a
 * NetData list and refill it from their field, so each call replaces the list rather than
 * appending to it. The other models parse the request text with TinyJSON and read its "userkey"
 * value. They then find the matching entry in the friend list and either remove it or mark it as
 * already a friend.
 */
using System.Collections.Generic;


public class RecommandFriendModel : ProtocolModel
{
	List<NetData.RecommandFriendData> recommand_friend;
	
	public override void ReceiveProcess(string request)
	{
		// Clearing first leaves only this response's recommendations in the list. An empty field
		// leaves the list empty.
		Immortal<NetData>.instance.recommandFriendList.Clear();
		
		for (int i = 0; i < recommand_friend.Count; i++ )
		{
			Immortal<NetData>.instance.recommandFriendList.Add(recommand_friend[i]);
		}
	}
}

public class FriendRequestCancelModel : ProtocolModel
{
	public override void ReceiveProcess(string request)
	{
		TinyJSON.Variant jsonObj = TinyJSON.JSON.Load(request);
		string userkey = (string)jsonObj["userkey"];
		// Find returns the first friend whose userkey matches, or null when none does. Remove then
		// takes out only that first matching entry.
		NetData.FriendData friendData = Immortal<NetData>.instance.friendList.Find(item => item.userkey == userkey);
		Immortal<NetData>.instance.friendList.Remove(friendData);
	}
}

public class FriendAcceptModel : ProtocolModel
{
	public override void ReceiveProcess(string request)
	{
		TinyJSON.Variant jsonObj = TinyJSON.JSON.Load(request);
		string userkey = (string)jsonObj["userkey"];
		NetData.FriendData friendData = Immortal<NetData>.instance.friendList.Find(item => item.userkey == userkey);
		// The entry is changed in place inside friendList, so no re-add is needed.
		friendData.relation_state = (int)UIFriendManagementListCellController.RELATION_STATE.ALREADY;
	}
}
public class FriendDeleteModel : ProtocolModel
{
	public override void ReceiveProcess(string request)
	{
		TinyJSON.Variant jsonObj = TinyJSON.JSON.Load(request);
		string userkey = (string)jsonObj["userkey"];
		NetData.FriendData friendData = Immortal<NetData>.instance.friendList.Find(item => item.userkey == userkey);
		Immortal<NetData>.instance.friendList.Remove(friendData);
	}
}
public class FriendSearchModel : ProtocolModel
{
	List<NetData.RecommandFriendData> find_users;

	public override void ReceiveProcess(string request)
	{
		Immortal<NetData>.instance.SearchFriendList.Clear();

		for(int i=0; i<find_users.Count; ++i)
		{
			// A new object is filled through Set and added, rather than adding the received
			// instance itself.
			NetData.RecommandFriendData addData = new NetData.RecommandFriendData();
			addData.Set(find_users[i]);
			Immortal<NetData>.instance.SearchFriendList.Add(addData);
		}
	}
}

public class FriendTakesModel : ProtocolModel
{
	List<NetData.FriendTakeData> take_friends;

	public override void ReceiveProcess(string request)
	{
		// Same clear-then-refill pattern as the search list, so the received set fully replaces
		// the old one.
		Immortal<NetData>.instance.FriendTakeList.Clear();

		for(int i=0; i<take_friends.Count; ++i)
		{
			NetData.FriendTakeData addData = new NetData.FriendTakeData();
			addData.Set(take_friends[i]);
			Immortal<NetData>.instance.FriendTakeList.Add(addData);
		}
	}
}

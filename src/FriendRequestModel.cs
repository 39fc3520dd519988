/*
 * Turns the user named by the request's "userkey" into a friend entry. The recommended-friend list
 * is searched first, then FriendTakeList. The match is moved from that list into friendList as a
 * fresh FriendData; if neither list holds the key, no list changes.
 */
using System.Collections.Generic;
using TinyJSON;

public class FriendRequestModel : ProtocolModel
{
    public override void ReceiveProcess(string request)
    {
        Variant recevData = JSON.Load(request);
        // The cast requires the request JSON to carry a "userkey" string.
        string userkey = (string)recevData["userkey"];

        //추천친구리스트에서 찾기
        var recommand = Immortal<NetData>.instance.recommandFriendList.Find(
            (NetData.RecommandFriendData item) =>
            {
                return item.userkey == userkey;
            }
        );

        // A key present in both lists is taken from the recommended list only, and its take entry
        // stays where it is.
        if (recommand != null)
        {
            NetData.FriendData friend = new NetData.FriendData();
            friend.userkey = recommand.userkey;
            friend.nickname = recommand.nickname;
            friend.account_exp = recommand.account_exp;
            friend.rep_pc_id = recommand.rep_pc_id;
            friend.relation_state = 0;
            // This is GameTimeSec scaled by 1000 and truncated; for example, 12.345 gives 12345.
            friend.relation_reg_dt = (ulong)(NetData.GameTimeSec * 1000.0);
            friend.guild_gsn = recommand.guild_gsn;
            friend.guild_name = recommand.guild_name;
            friend.last_conn_dt = 1000d;
            friend.last_bring_dt = 1000d;
            friend.last_heart_send_dt = 1000d;

            Immortal<NetData>.instance.friendList.Add(friend);
            Immortal<NetData>.instance.recommandFriendList.Remove( recommand );
        }
        else
        {
            NetData.FriendTakeData takedata = Immortal<NetData>.instance.FriendTakeList.Find(
                (NetData.FriendTakeData item) =>
                {
                    return item.userkey == userkey;
                }
            );
            if (takedata != null)
            {
                // Unlike the recommended branch, guild_gsn and guild_name are not copied here, so
                // they keep FriendData's defaults.
                NetData.FriendData friend = new NetData.FriendData();

                friend.userkey = takedata.userkey;
                friend.nickname = takedata.nickname;
                friend.account_exp = takedata.account_exp;
                friend.rep_pc_id = takedata.rep_pc_id;
                friend.relation_state = 0;
                friend.relation_reg_dt = (ulong)(NetData.GameTimeSec * 1000.0);
                friend.last_conn_dt = 1000d;
                friend.last_bring_dt = 1000d;
                friend.last_heart_send_dt = 1000d;

                Immortal<NetData>.instance.friendList.Add(friend);
                // Removed after the add, so the user ends up in friendList and no longer in the
                // source list.
                Immortal<NetData>.instance.FriendTakeList.Remove( takedata );
            }
        }
    }
}

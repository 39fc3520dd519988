/*
 * Replaces the shared friend list with the received user_friend_infos and writes that list to a
 * per-nickname JSON file. Before the list is replaced, it sets NewFriendRequest when a pending
 * request comes from someone not already in the old list.
 */
using System.Collections.Generic;

public class FriendListModel : ProtocolModel
{
    private List<NetData.FriendData> user_friend_infos = null;
    
    public override void ReceiveProcess(string request)
    {
        // 기본변수 초기화
        Immortal<NetData>.instance.NewFriendRequest = false;
        
            // 나에게 신청한 친구가 있는지 체크
            for( int i = 0; i < user_friend_infos.Count; ++i )
            {
                if ( user_friend_infos[i].relation_state != ( int )FriendmanageState.REQUEST )
                {
                    continue;
                }
                
                // This compares against friendList before the Clear below, so moving the check
                // after the Clear would flag every request as new. For example, old keys A and B
                // plus an incoming request from C set the flag.
                var item = Immortal<NetData>.instance.friendList.Find( ( NetData.FriendData data ) =>
                                                                       {
                                                                        return data.userkey == user_friend_infos[i].userkey;
                                                                       } );
                if ( item == null ) // 내 친구요청 목록에 없는 NEW.
                {
                    Immortal<NetData>.instance.NewFriendRequest = true;
                    break;
                }
            }
        
        Immortal<NetData>.instance.friendList.Clear(); // 삭제된 친구 동기화를 위해 Clear 추가.
        for(int i = 0; i < user_friend_infos.Count; ++i)
        {
            Immortal<NetData>.instance.friendList.Add(user_friend_infos[i]);
        }
        
        // Local data save
        string path = string.Format( "/{0}_{1}", Immortal<NetData>.instance.Nickname, "FriendRequest.json" );
        string contents = TinyJSON.JSON.Dump( user_friend_infos );
        Singleton<JsonLoader>.instance.SaveJsonFile( path, contents );
    }
}

/*
 * Runs real WebSender requests against a FakeGameServer on a local listener and checks both what
 * reached the server and what the reply models wrote into the shared NetData. Send points the
 * action URL at the listener and pumps the player loop until the callback delivers the reply.
 * Tests that read the nickname set it to "Arden" first, because NetData is shared across the
 * engine collection.
 */
using System;
using UnityEngine;
using Xunit;

// WebSender -> NetworkBase -> the reply model -> the caller's callback, against a local listener.
[Collection("engine")]
public class NetworkTests
{

    internal static TinyJSON.Variant Send(FakeGameServer server, Action<NetCallBack> request)
    {
        // The game's server address comes back afterwards, for the tests that play on against the stand-in.
        string gameServer = Auth.ActionUrl;
        // Requests go wherever Auth's action URL points, so it aims at the listener only for this
        // one call.
        Auth.SetActionUrl(server.Url);
        TinyJSON.Variant reply = null;
        request(r => reply = r);
        // Only the callback sets reply, so the loop is pumped, bounded by 300, until it arrives.
        Assert.True(PlayerLoop.RunUntil(() => reply != null, 300));
        Auth.SetActionUrl(gameServer);
        return reply;
    }

    [Fact]
    public void NicknameUpdatePostsItsRouteAndBodyAndTheModelRunsBeforeTheCallback()
    {
        Immortal<NetData>.instance.accountinfo.nickname = "Arden";
        string nameAtCallback = null;
        using (var server = new FakeGameServer(FakeGameServer.Ok()))
        {
            // The wrapper reads Nickname inside the callback, so a value of "Bryn" proves the
            // model updated NetData before the caller ran.
            Send(server, cb => Singleton<WebSender>.instance.P_NICK_UPDATE("Bryn", r => { nameAtCallback = Immortal<NetData>.instance.Nickname; cb(r); }));
            Assert.Equal("/user/nickname/update", server.Requests[0].route);
            Assert.Contains("\"nickname\":\"Bryn\"", server.Requests[0].body);
        }
        Assert.Equal("Bryn", nameAtCallback);
        // TimeSet hands the reply's server time to the game clock.
        Assert.InRange(NetData.GameTimeSec, 1797000000UL, 1797000060UL);
    }

    [Fact]
    public void AnErrorReplySkipsTheModelButReachesTheCaller()
    {
        Immortal<NetData>.instance.accountinfo.nickname = "Arden";
        // The reply has success set to false; the nickname staying "Arden" shows the model was not
        // applied.
        using (var server = new FakeGameServer("{\"success\":false,\"ecode\":\"E_20003\",\"time\":1797000000,\"message\":\"taken\"}"))
        {
            var reply = Send(server, cb => Singleton<WebSender>.instance.P_NICK_UPDATE("Bryn", cb));
            Assert.Equal("E_20003", (string)reply["ecode"]);
        }
        Assert.Equal("Arden", Immortal<NetData>.instance.Nickname);
    }

    [Fact]
    public void XignCodeSeedFillsThePrivateFieldOfItsModel()
    {
        using (var server = new FakeGameServer(FakeGameServer.Ok("\"xigncode_seed\":\"s33d\"")))
            Send(server, cb => Singleton<WebSender>.instance.P_GET_XIGNCODE_SEED(cb));
        Assert.Equal("s33d", Immortal<NetData>.instance.XignCodeSeed);
    }

    [Fact]
    public void AReplyModelDerivedFromAnotherFillsTheBaseModelsPrivateFields()
    {
        using (var server = new FakeGameServer(FakeGameServer.Ok("\"user_build\":{\"building_id\":1002,\"building_level\":4}")))
            Send(server, cb => Singleton<WebSender>.instance.P_BUILD_CWALUPGRADE(1002, cb));
        // The reply set level 4 for building 1002, so reading it back shows the derived model
        // filled its base's fields.
        Assert.Equal(4, (int)Immortal<NetData>.instance.GetBuildData(1002).building_level);
    }
}

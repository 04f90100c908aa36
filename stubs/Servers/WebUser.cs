// Web server stand-in: the personal centre's changes — the referrer (agent) set once, the avatar,
// and the nickname, which costs the player money.
using System.Collections.Generic;

namespace Servers
{
    public static class WebUser
    {
        /// <summary>What a new nickname costs (taken from the bag).</summary>
        public const long NicknameCost = 10000;
        /// <summary>Avatars are numbered 1 to this.</summary>
        public const int AvatarCount = 20;

        /// <summary>Sets the referrer (field "uid", a player's id) once; a refusal names the field.</summary>
        [WebRoute("/unity/userinfo/agent/")]
        static object Agent(WebRequest request)
        {
            User user = request.User;
            if (user == null) return WebServer.NotLoggedIn();
            if (user.AgentId.Length > 0 && user.AgentId != "-1") return WebServer.Fail("不允许改变推荐人");
            User agent = Store.ByUid(request["uid"].Trim());
            if (agent == null || agent.IsGuest) return WebServer.Fail("推荐人设置失败", new Dictionary<string, object> { { "uid", new[] { "推荐人ID不存在" } } });
            if (agent == user) return WebServer.Fail("推荐人设置失败", new Dictionary<string, object> { { "uid", new[] { "不能推荐自己" } } });
            user.AgentId = agent.Uid.ToString();
            return WebServer.Ok();
        }

        /// <summary>The avatar number "aid" (1 to AvatarCount).</summary>
        [WebRoute("/unity/userinfo/avatar/")]
        static object Avatar(WebRequest request)
        {
            if (request.User == null) return WebServer.NotLoggedIn();
            int aid = request.Int("aid");
            if (aid < 1 || aid > AvatarCount) return WebServer.Fail("头像不存在");
            request.User.AvatarNo = aid;
            return WebServer.Ok();
        }

        [WebRoute("/unity/userinfo/nickname/")]
        static object Nickname(WebRequest request)
        {
            User user = request.User;
            if (user == null) return WebServer.NotLoggedIn();
            string nickname = request["nickname"];
            if (nickname.Trim().Length == 0) return WebServer.Fail("昵称不能为空");
            if (nickname.Length > 12) return WebServer.Fail("昵称最多12个字");
            User other = Store.ByNickname(nickname);
            if (other != null) return WebServer.Fail(other == user ? "新昵称与原昵称相同" : "昵称已存在");
            if (user.BagMoney < NicknameCost) return WebServer.Fail("金币不足，修改昵称需要" + NicknameCost + "金币");
            user.BagMoney -= NicknameCost;
            user.Nickname = nickname;
            return WebServer.Ok();
        }
    }
}

/*
 * Keeps members in a process-wide, thread-safe dictionary keyed by member number. A lookup that
 * carries a member number is served from the cache if possible. Otherwise MemberClientService is
 * asked, and whatever it returns is stored under the member number that the result carries.
 * RemoveCacheMember drops an entry so that the next lookup loads it again.
 */
using System.Collections.Concurrent;
using JalviNo.Dinner.SocketMiddleware.Model;
using JalviNo.Dinner.WCT3.ClientService.Services;

namespace JalviNo.Dinner.WCT3.ClientService
{
    /// <summary>
    /// 会员缓存：按会员号保存，未命中时从门店数据库读取
    /// </summary>
    public class MemberCacheMgr
    {
        private static readonly ConcurrentDictionary<string, MemberInfo> members = new ConcurrentDictionary<string, MemberInfo>();

        public static MemberInfo GetMemberInfo(string sxid, string phone, string memberno, string openid, string branchno)
        {
            MemberInfo member;
            // The cache is checked only when a member number is given. Lookups by phone or openid
            // always go to the service.
            if (!string.IsNullOrEmpty(memberno) && members.TryGetValue(memberno, out member))
            {
                return member;
            }
            member = new MemberClientService().GetMember(sxid, phone, memberno, openid);
            if (member != null && !string.IsNullOrEmpty(member.memberNo))
            {
                // The entry is keyed by the returned member number, so a phone lookup also fills
                // the cache for later lookups by member number. The indexer overwrites any older
                // entry.
                members[member.memberNo] = member;
            }
            return member;
        }

        public static void RemoveCacheMember(string memberno)
        {
            MemberInfo removed;
            // Removing a key that is absent just returns false. A null key throws
            // ArgumentNullException.
            members.TryRemove(memberno, out removed);
        }
    }
}

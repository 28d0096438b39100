/*
 * Plain data carriers for users and companies, with no behaviour. The Set variants pair a record
 * with ChangeList, which names the properties a request carries; WinUserPermissions uses this to
 * send only RID and Permissions. The add and password-change shapes hold just the fields those
 * requests need.
 */
using System.Collections.Generic;

namespace Entity
{
    /// <summary>
    /// 用户；Permissions为10位权限字符串(见EntryPoint.GetPermissionsFromRtnString)，IsActive 1为有效
    /// </summary>
    public class UserInfo
    {
        public string RID { get; set; }
        public string UserCode { get; set; }
        public string UserNameCn { get; set; }
        public string CorpRID { get; set; }
        public string CorpKey { get; set; }
        public string Remark { get; set; }
        public int IsActive { get; set; }
        public string Permissions { get; set; }
    }

    /// <summary>
    /// Holds no RID or Permissions, so this object cannot supply either for a new user.
    /// </summary>
    public class UserInfoAdd
    {
        public string UserCode { get; set; }
        public string UserNameCn { get; set; }
        public string CorpRID { get; set; }
        public int IsActive { get; set; }
    }

    public class UserInfoSet : UserInfo
    {
        /// <summary>
        /// Lists property names by their exact C# spelling, as in the "Permissions" entry that
        /// WinUserPermissions sends.
        /// </summary>
        public List<string> ChangeList { get; set; }
    }

    /// <summary>
    /// Carries the current and the new password together for one user code.
    /// </summary>
    public class UserChangePSW
    {
        public string UserCode { get; set; }
        public string LoginPwd { get; set; }
        public string NewLoginPwd { get; set; }
    }

    /// <summary>
    /// 商家；ParentRID指向上级商家
    /// </summary>
    public class CorpItem
    {
        public string RID { get; set; }
        public string ParentRID { get; set; }
        public string CorpKey { get; set; }
        public string CorpNameCn { get; set; }
        public string Remark { get; set; }
    }

    /// <summary>
    /// Has no RID, and adds CorpNameEn, which CorpItem lacks.
    /// </summary>
    public class CorpItemSet
    {
        public string CorpNameCn { get; set; }
        public string CorpNameEn { get; set; }
        public string ParentRID { get; set; }
    }
}

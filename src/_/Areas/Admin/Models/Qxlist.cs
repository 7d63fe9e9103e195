namespace OneMore.Areas.Admin.Models
{
    /// <summary>
    ///  已有权限：c 菜单代码（MenuAC），a 成员代码（ActionCode）
    /// </summary>
    public class Qxlist
    {
        /// <summary>
        /// A grant matches only when both c and a match, ignoring case.
        /// </summary>
        public string c { get; set; }

        public string a { get; set; }
    }
}

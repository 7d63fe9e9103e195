/*
 * One action row of a permission menu: ActionCode is what Qxlist.a must match, alongside name,
 * memo, code string and super flag.
 */
namespace OneMore.Areas.Admin.Models
{
    /// <summary>
    ///  权限菜单明细【成员】
    /// </summary>
    public class ReflectMenuActionModel
    {
        public string ActionCode { get; set; }

        public string ActionName { get; set; }

        public string ActionMemo { get; set; }

        public string ActioniCode { get; set; }

        public bool ActionSuper { get; set; }
    }
}

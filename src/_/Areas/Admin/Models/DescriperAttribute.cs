/*
 * Attribute data for one permission: a display name, a memo, a code string and a Super flag.
 */
using System;


namespace OneMore.Areas.Admin.Models
{
    /// <summary>
    ///  权限描述：标在成员上，由 GlistCAmenus 反射读出成为权限菜单
    /// </summary>
    public class DescriperAttribute : Attribute
    {
        public string Name { get; set; }

        public string Memo { get; set; }

        public string Icode { get; set; }

        public bool Super { get; set; }
    }
}

/*
 * One permission menu: MenuAC is the code that Qxlist.c grants match, MenuMx lists its actions,
 * and MenuLink holds a path.
 */
using System.Collections.Generic;


namespace OneMore.Areas.Admin.Models
{
    /// <summary>
    ///  权限菜单【类】
    /// </summary>
    public class ReflectMenuModel
    {
        public string MenuName { get; set; }

        public string MenuController { get; set; }

        public string MenuAC { get; set; }

        public string MenuLink { get; set; }

        public List<ReflectMenuActionModel> MenuMx { get; set; }
    }
}

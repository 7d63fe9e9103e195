using System.Data.SqlClient;


namespace OneMore.Areas.Admin.Models
{
    /// <summary>
    ///系统自定义权限表【按钮】
    /// </summary>
    [System.ComponentModel.Description("系统自定义权限表【按钮】")]
    public class Sys_permit_button
    {
        /// <summary>
        ///	添加
        /// </summary>
        [Descriper(Name = "添加", Memo = "高级会员，添加服务按钮", Icode = "b01")]
        public float mnall { get; set; }
    }
}
